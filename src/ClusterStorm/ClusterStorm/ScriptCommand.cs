/*
 * Holds one scheduled level-script step: when it fires, the command, and two arguments, the first
 * typed as a command value and the second as an integer; properties pass straight to the fields
 * without checks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Runtime.Serialization.Formatters.Binary;

namespace ClusterStorm
{
    public class ScriptCommand
    {
        // when to do it (seconds into level)
        private int _spawn;

        // the command
        private Command _cmd;

        // up to two parameters for commands
        private Command _param1;
        private int _param2;

        /// <summary>
        /// Leaves all fields at their defaults: Spawn and Param2 are zero, and both command fields
        /// hold the enum's zero value.
        /// </summary>
        public ScriptCommand()
        {
        }


        /// <summary>
        /// Stores the arguments as given, without range checks.
        /// </summary>
        public ScriptCommand(int Spawn, Command Cmd, Command Param1, int Param2)
        {
            _spawn = Spawn;
            _cmd = Cmd;
            _param1 = Param1;
            _param2 = Param2;
        }

        public int Spawn
        {
            get { return _spawn; }
            set { _spawn = value; }
        }

        public Command Cmd
        {
            get { return _cmd; }
            set { _cmd = value; }
        }

        public Command Param1
        {
            get { return _param1; }
            set { _param1 = value; }
        }

        public int Param2
        {
            get { return _param2; }
            set { _param2 = value; }
        }

    }
}
