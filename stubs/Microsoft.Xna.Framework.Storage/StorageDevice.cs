// Stand-in for XNA's StorageDevice, which MonoGame does not have: the storage device is this user's
// application-data folder.
using System;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public string RootDirectory
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create); }
        }
    }
}
