/*
 * Groups the tuning values for a game session: the rule mode plus integer timers, limits and
 * supply counts, all as public mutable fields.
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
    /// <summary>
    /// Being a struct, assigning or passing it copies every field, so changing a copy leaves the
    /// source untouched; a default instance has all integers at zero.
    /// </summary>
    public struct MyGameRules
    {
        public MyGameData.GameMode ruleset;
        public int powerpilltimer;
        public int powerpillslide;
        public int playergrenades;
        public int enemytimer;
        public int blockertimer;
        public int smartblockertimer;
        public int genblockertimer;
        public int hivetimer;
        public int enemybombtimer;
        public int babyspawntimer;
        public int playeruptimer;
        public int bombtimer;
        public int ragebonustimer;
        public int poweruptimer;
        public int ragemax;
        public int rageperkill;
        public int freezetimer;
        public int grenadessupplies;
    };
}
