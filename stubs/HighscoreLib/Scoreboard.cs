// Stand-in for HighscoreLib, the client of the game's online high-score service, which cannot be had.
// The local part is real: the best score of each game mode, kept in an encrypted file on the storage device.
// The sign-in service and the online score table are not rebuilt: nobody signs in, and nothing is posted.
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Xna.Framework.Storage;

namespace HighscoreLib
{
    public class Crypto
    {
        private byte[] _key;
        private byte[] _iv;

        public void SetKeys(byte[] k1, byte[] k2)
        {
            _key = k1;
            _iv = new byte[16];
            System.Array.Copy(k2, _iv, _iv.Length);
        }

        public byte[] Encrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                return aes.EncryptCbc(data, _iv);
            }
        }

        public byte[] Decrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = _key;
                return aes.DecryptCbc(data, _iv);
            }
        }
    }

    public class Scoreboard
    {
        private Dictionary<int, int> _highscores = new Dictionary<int, int>();

        public Crypto Crypto = new Crypto();
        public bool GameSaved;
        public string UserName = "";
        public string Tag = "";

        public int GetHighscore(int mode)
        {
            int score;
            _highscores.TryGetValue(mode, out score);
            return score;
        }

        public void SetHighscore(int mode, int score)
        {
            _highscores[mode] = score;
        }

        private static string GameDataFile(StorageDevice dev)
        {
            return Path.Combine(dev.RootDirectory, "ClusterStorm", "gamedata.bin");
        }

        public void SaveGameData(StorageDevice dev)
        {
            MemoryStream data = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(data))
            {
                writer.Write(_highscores.Count);
                foreach (KeyValuePair<int, int> highscore in _highscores)
                {
                    writer.Write(highscore.Key);
                    writer.Write(highscore.Value);
                }
                writer.Write(UserName);
                writer.Write(Tag);
            }
            string file = GameDataFile(dev);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, Crypto.Encrypt(data.ToArray()));
            GameSaved = true;
        }

        public void LoadGameData(StorageDevice dev)
        {
            string file = GameDataFile(dev);
            if (!File.Exists(file))
                return;
            using (BinaryReader reader = new BinaryReader(new MemoryStream(Crypto.Decrypt(File.ReadAllBytes(file)))))
            {
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    int mode = reader.ReadInt32();
                    _highscores[mode] = reader.ReadInt32();
                }
                UserName = reader.ReadString();
                Tag = reader.ReadString();
            }
        }

        // The sign-in service is not rebuilt: no form is shown and nobody is signed in.
        public void ShowSignInForm()
        {
        }

        public bool IsSignInFormVisible()
        {
            return false;
        }

        public void AutoSignIn()
        {
        }

        public bool IsSignedIn()
        {
            return false;
        }

        // The online score table is not rebuilt: nothing is posted.
        public int AddScore(int score, int mode)
        {
            return 0;
        }
    }
}
