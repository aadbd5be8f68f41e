/*
 * Builds one command list per game mode. Each Build method replaces the list with a fresh
 * ArrayList and fills it through AddCmd, which wraps its four arguments in a ScriptCommand and
 * appends it, so list order is exactly call order. Every list opens with Command.GameSetting
 * entries at Spawn 0 that pair a Command key with a value. Arcade and Bomber then append
 * ScriptCmdModSetting and ScriptCmdAddEnemy entries at non-decreasing Spawn values. The keys are
 * the same Command values that MyRuleSet.SetRules reads through ScriptEngine.GetGameSetting.
 */
using System.Collections;

namespace ClusterStorm
{
    public class  ScriptPackage
    {
        // Store the Scripts for each game
        private string _name;
        /// <summary>
        /// AddCmd only appends ScriptCommand objects, but the Script setter can put in any
        /// ArrayList. Because ArrayList is untyped, readers must cast each element back to
        /// ScriptCommand. The list is null until a Build method runs or Script is assigned.
        /// </summary>
        private ArrayList _script;

        #region Properties
        /// <summary>
        /// No Build method sets this; callers assign it themselves.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Script is a pointer to an array of ScriptCommand 
        /// </summary>
        public ArrayList Script
        {
            // Returns the live list, not a copy. Changes made through it alter the same list that
            // AddCmd appends to.
            get { return _script; }
            // Assigning replaces the list that AddCmd writes into. A later Build call discards it
            // again for a new, empty list.
            set { _script = value; }
        }
        #endregion

        /// <summary>
        /// Drops any earlier list. This is the longest script. Its Spawn-0 block sets AllowTurbo,
        /// AllowSlow and AllowRage to 1 and all six Bomb keys to 1, and its timed entries run from
        /// Spawn 32 to Spawn 668.
        /// </summary>
        public void BuildArcadeScript()
        {
            _script = new ArrayList();
            // Each Spawn-0 GameSetting entry pairs a Command key (third argument) with an integer
            // (fourth argument). The same key can appear again later as ScriptCmdModSetting or
            // ScriptCmdAddEnemy.
            AddCmd(0, Command.GameSetting, Command.AllowTurbo, 1);
            AddCmd(0, Command.GameSetting, Command.AllowSlow, 1);
            AddCmd(0, Command.GameSetting, Command.AllowRage, 1);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnStart, 4);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnSlide, 15);
            AddCmd(0, Command.GameSetting, Command.PlayerUpTimer, 125);
            AddCmd(0, Command.GameSetting, Command.EnemySpawn, 1);
            AddCmd(0, Command.GameSetting, Command.BlockersSpawn, 15);
            AddCmd(0, Command.GameSetting, Command.SmartBlockersSpawn, 22);
            // The Gen spawn keys and HiveSpawn start at 0 here. Timed ModSetting entries below
            // give them nonzero values later, for example HiveSpawn at Spawn 120.
            AddCmd(0, Command.GameSetting, Command.GenBlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBabySpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBombSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.HiveSpawn, 0);
            
            AddCmd(0, Command.GameSetting, Command.BombSpawn, 10);

            // GrenadesSpawn starts at 25 and is changed only once, to 12 at Spawn 155.
            AddCmd(0, Command.GameSetting, Command.GrenadesSpawn, 25);
            AddCmd(0, Command.GameSetting, Command.GrenadesStart, 2);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 3);
            AddCmd(0, Command.GameSetting, Command.GrenadePill, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadeHurt, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadeBonus, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadePillQty, 0);

            AddCmd(0, Command.GameSetting, Command.BonusLifeSpawn, 95);

            // Arcade is the only script that sets all six Bomb keys to 1. Bomber sets only
            // BombRage, and Classic and Survival set none.
            AddCmd(0, Command.GameSetting, Command.BombNuke, 1);
            AddCmd(0, Command.GameSetting, Command.BombFreeze, 1);
            AddCmd(0, Command.GameSetting, Command.BombScatter, 1);
            AddCmd(0, Command.GameSetting, Command.BombCluster, 1);
            AddCmd(0, Command.GameSetting, Command.BombClusterStorm, 1);
            AddCmd(0, Command.GameSetting, Command.BombRage, 1);
            AddCmd(0, Command.GameSetting, Command.RageBonusTimer, 2);
            AddCmd(0, Command.GameSetting, Command.RageMax, 240);
            AddCmd(0, Command.GameSetting, Command.RagePerKill, 5);
            AddCmd(0, Command.GameSetting, Command.FreezeTimer, 360);

            AddCmd(0, Command.GameSetting, Command.PowerupTimer, 5);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 4);



            // Timed entries start here. From this point Spawn values never go down, and several
            // entries can share one Spawn; Spawn 155 has four entries and Spawn 60 and 260 have
            // three each.
            AddCmd(32, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 4);

            // GenBlockersSpawn, 0 at Spawn 0, becomes 26 here and 22 at Spawn 66 through
            // ScriptCmdModSetting.
            AddCmd(40, Command.ScriptCmdModSetting, Command.GenBlockersSpawn, 26);

            // ScriptCmdAddEnemy reuses the setting keys; here SmartBlockersSpawn appears with 1,
            // then with 2 one Spawn later.
            AddCmd(44, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 1);

            AddCmd(45, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 2);

            // GenBombSpawn is modified four times after its starting 0: 13 here, 15 at Spawn 210,
            // 20 at Spawn 260 and 30 at Spawn 300.
            AddCmd(50, Command.ScriptCmdModSetting, Command.GenBombSpawn, 13);

            AddCmd(60, Command.ScriptCmdModSetting, Command.GenBabySpawn, 14);
            // SmartBlockersSpawn goes from its starting 22 to 19 here and to 15 at Spawn 155.
            // BlockersSpawn, on the next entry, goes from 15 to 13 and then to 6 at Spawn 155.
            AddCmd(60, Command.ScriptCmdModSetting, Command.SmartBlockersSpawn, 19);

            AddCmd(60, Command.ScriptCmdModSetting, Command.BlockersSpawn, 13);

            AddCmd(62, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 1);

            AddCmd(66, Command.ScriptCmdModSetting, Command.GenBlockersSpawn, 22);

            AddCmd(72, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 5);

            AddCmd(100, Command.ScriptCmdModSetting, Command.GenBabySpawn, 23);

            // HiveSpawn, 0 at start, is set to 25 here and lowered to 12 at Spawn 240.
            AddCmd(120, Command.ScriptCmdModSetting, Command.HiveSpawn, 25);

            AddCmd(146, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 6);

            AddCmd(155, Command.ScriptCmdModSetting, Command.SmartBlockersSpawn, 15);
            AddCmd(155, Command.ScriptCmdModSetting, Command.BlockersSpawn, 6);

            // Spawn 155 holds two ModSetting and two AddEnemy entries, stored in exactly this
            // order.
            AddCmd(155, Command.ScriptCmdModSetting, Command.GrenadesSpawn, 12);
            AddCmd(155, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);

            AddCmd(156, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(157, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 2);
            AddCmd(159, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 3);
            AddCmd(165, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 1);
            AddCmd(166, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 1);
            AddCmd(167, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 2);
            AddCmd(170, Command.ScriptCmdModSetting, Command.BombSpawn, 12);
            AddCmd(172, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(173, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(175, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(176, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(177, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 3);
            AddCmd(180, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(181, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(190, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 3);
            AddCmd(191, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(192, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 1);
            AddCmd(202, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 2);
            AddCmd(204, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 1);
            // GenBombSpawn's third ModSetting, placed between AddEnemy entries for the same key at
            // Spawn 172 to 181 and Spawn 211 to 212.
            AddCmd(210, Command.ScriptCmdModSetting, Command.GenBombSpawn, 15);
            AddCmd(211, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(212, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(213, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(214, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 3);
            AddCmd(215, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 2);
            AddCmd(216, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 2);
            AddCmd(225, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 2);
            AddCmd(227, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 2);
            AddCmd(237, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(238, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 1);
            AddCmd(239, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 2);
            AddCmd(240, Command.ScriptCmdModSetting, Command.HiveSpawn, 12);
            AddCmd(241, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 2);
            // PlayerUpTimer rises from its starting 125 to 175 here and to 250 at Spawn 600.
            AddCmd(250, Command.ScriptCmdModSetting, Command.PlayerUpTimer, 175);
            AddCmd(260, Command.ScriptCmdModSetting, Command.GenBombSpawn, 20);

            AddCmd(260, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 5);
            AddCmd(260, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);

            AddCmd(280, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(281, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(282, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 2);
            AddCmd(283, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 2);
            AddCmd(284, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(285, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);


            // This is the last change to GenBombSpawn's setting in Arcade; every later
            // GenBombSpawn entry is ScriptCmdAddEnemy.
            AddCmd(300, Command.ScriptCmdModSetting, Command.GenBombSpawn, 30);
            AddCmd(325, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 5);
            AddCmd(327, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(328, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);

            AddCmd(330, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 5);

            AddCmd(375, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 2);
            AddCmd(376, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 3);
            AddCmd(380, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 4);

            AddCmd(390, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 3);

            AddCmd(393, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 3);
            AddCmd(415, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(416, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(417, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 3);

            AddCmd(420, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 6);

            AddCmd(442, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 4);
            AddCmd(445, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 4);
            AddCmd(448, Command.ScriptCmdAddEnemy, Command.SmartBlockersSpawn, 4);
            AddCmd(472, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(473, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 3);
            AddCmd(475, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 3);

            AddCmd(477, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 6);

            AddCmd(490, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 4);
            AddCmd(492, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 2);
            AddCmd(493, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(495, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 4);
            AddCmd(497, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 2);
            AddCmd(510, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 2);
            AddCmd(511, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 2);
            AddCmd(530, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 2);
            AddCmd(532, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 2);


            // From here to the end the entries are almost all ScriptCmdAddEnemy; the one remaining
            // ModSetting is PlayerUpTimer at Spawn 600.
            AddCmd(575, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 6);
            AddCmd(578, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 2);
            AddCmd(580, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 4);
            AddCmd(582, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 2);

            // Final ModSetting in Arcade; PlayerUpTimer stays at 250 for the rest of the list.
            AddCmd(600, Command.ScriptCmdModSetting, Command.PlayerUpTimer, 250);
            AddCmd(610, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 6);
            AddCmd(614, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 3);
            AddCmd(617, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 6);
            AddCmd(630, Command.ScriptCmdAddEnemy, Command.HiveSpawn, 4);
            AddCmd(660, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 5);
            AddCmd(662, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 4);
            AddCmd(663, Command.ScriptCmdAddEnemy, Command.GenBlockersSpawn, 4);
            AddCmd(666, Command.ScriptCmdAddEnemy, Command.BlockersSpawn, 4);
            // Last Arcade entry, at Spawn 668; nothing is appended after it.
            AddCmd(668, Command.ScriptCmdAddEnemy, Command.GenBabySpawn, 4);
        }

        /// <summary>
        /// Drops any earlier list and adds only Spawn-0 GameSetting entries, with no timed ones.
        /// Every value is 0 except PowerupSpawnStart 4, PowerupSpawnSlide 10, PlayerUpTimer -1,
        /// EnemySpawn 1 and PowerupTimer 5.
        /// </summary>
        public void BuildClassicScript()
        {
            _script = new ArrayList();
            // Turbo, slow and rage are all set to 0 here, where Arcade and Bomber set them to 1.
            AddCmd(0, Command.GameSetting, Command.AllowTurbo, 0);
            AddCmd(0, Command.GameSetting, Command.AllowSlow, 0);
            AddCmd(0, Command.GameSetting, Command.AllowRage, 0);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnStart, 4);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnSlide, 10);
            // -1 here and in Survival, where Arcade and Bomber use 125.
            AddCmd(0, Command.GameSetting, Command.PlayerUpTimer, -1);
            AddCmd(0, Command.GameSetting, Command.EnemySpawn, 1);
            AddCmd(0, Command.GameSetting, Command.BlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.SmartBlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBabySpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBombSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.HiveSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.BombSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesStart, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 0);

            AddCmd(0, Command.GameSetting, Command.GrenadePill, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadeHurt, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadeBonus, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadePillQty, 0);

            AddCmd(0, Command.GameSetting, Command.BonusLifeSpawn, 0);

            AddCmd(0, Command.GameSetting, Command.BombNuke, 0);
            AddCmd(0, Command.GameSetting, Command.BombFreeze, 0);
            AddCmd(0, Command.GameSetting, Command.BombScatter, 0);
            AddCmd(0, Command.GameSetting, Command.BombCluster, 0);
            AddCmd(0, Command.GameSetting, Command.BombClusterStorm, 0);
            AddCmd(0, Command.GameSetting, Command.BombRage, 0);
            AddCmd(0, Command.GameSetting, Command.RageBonusTimer, 0);
            AddCmd(0, Command.GameSetting, Command.RageMax, 0);
            AddCmd(0, Command.GameSetting, Command.RagePerKill, 0);
            AddCmd(0, Command.GameSetting, Command.FreezeTimer, 0);

            AddCmd(0, Command.GameSetting, Command.PowerupTimer, 5);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 0);
        }

        /// <summary>
        /// Same keys and values as Classic, except PowerupSpawnStart -1, PowerupSpawnSlide 0 and
        /// PowerupTimer 0. Like Classic, it has no timed entries after the Spawn-0 block.
        /// </summary>
        public void BuildSurvivalScript()
        {
            _script = new ArrayList();
            AddCmd(0, Command.GameSetting, Command.AllowTurbo, 0);
            AddCmd(0, Command.GameSetting, Command.AllowSlow, 0);
            AddCmd(0, Command.GameSetting, Command.AllowRage, 0);
            // -1 here and in Bomber, where Classic and Arcade use 4.
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnStart, -1);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnSlide, 0);
            AddCmd(0, Command.GameSetting, Command.PlayerUpTimer, -1);
            AddCmd(0, Command.GameSetting, Command.EnemySpawn, 1);
            AddCmd(0, Command.GameSetting, Command.BlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.SmartBlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBabySpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBombSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.HiveSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.BombSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesStart, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 0);
            
            AddCmd(0, Command.GameSetting, Command.GrenadePill, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadeHurt, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadeBonus, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadePillQty, 0);

            AddCmd(0, Command.GameSetting, Command.BonusLifeSpawn, 0); 
            
            AddCmd(0, Command.GameSetting, Command.BombNuke, 0);
            AddCmd(0, Command.GameSetting, Command.BombFreeze, 0);
            AddCmd(0, Command.GameSetting, Command.BombScatter, 0);
            AddCmd(0, Command.GameSetting, Command.BombCluster, 0);
            AddCmd(0, Command.GameSetting, Command.BombClusterStorm, 0);
            AddCmd(0, Command.GameSetting, Command.BombRage, 0);
            AddCmd(0, Command.GameSetting, Command.RageBonusTimer, 0);
            AddCmd(0, Command.GameSetting, Command.RageMax, 0);
            AddCmd(0, Command.GameSetting, Command.RagePerKill, 0);
            AddCmd(0, Command.GameSetting, Command.FreezeTimer, 0);

            // PowerupTimer is 0 here and in Bomber, against 5 in Classic and Arcade.
            AddCmd(0, Command.GameSetting, Command.PowerupTimer, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 0);
        }

        /// <summary>
        /// Drops any earlier list. Turbo, slow and rage are allowed as in Arcade, but EnemySpawn is
        /// 0 and only BombRage among the Bomb keys is 1. The grenade keys get nonzero values, and
        /// timed entries run from Spawn 20 to Spawn 135.
        /// </summary>
        public void BuildBomberScript()
        {
            _script = new ArrayList();
            AddCmd(0, Command.GameSetting, Command.AllowTurbo, 1);
            AddCmd(0, Command.GameSetting, Command.AllowSlow, 1);
            AddCmd(0, Command.GameSetting, Command.AllowRage, 1);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnStart, -1);
            AddCmd(0, Command.GameSetting, Command.PowerupSpawnSlide, 0);
            AddCmd(0, Command.GameSetting, Command.PlayerUpTimer, 125);
            // EnemySpawn is 0 only in this script; every other script sets it to 1.
            AddCmd(0, Command.GameSetting, Command.EnemySpawn, 0);
            AddCmd(0, Command.GameSetting, Command.BlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.SmartBlockersSpawn, 1);
            AddCmd(0, Command.GameSetting, Command.GenBlockersSpawn, 0);
            AddCmd(0, Command.GameSetting, Command.GenBabySpawn, 0);
            // Unlike the other scripts, GenBombSpawn, HiveSpawn and SmartBlockersSpawn are already
            // nonzero at Spawn 0.
            AddCmd(0, Command.GameSetting, Command.GenBombSpawn, 10);
            AddCmd(0, Command.GameSetting, Command.HiveSpawn, 24);
            AddCmd(0, Command.GameSetting, Command.BombSpawn, 30);
            AddCmd(0, Command.GameSetting, Command.GrenadesSpawn, 22);
            AddCmd(0, Command.GameSetting, Command.GrenadesStart, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 8);

            // Bomber is the only script with nonzero GrenadePill, GrenadeHurt, GrenadeBonus and
            // GrenadePillQty.
            AddCmd(0, Command.GameSetting, Command.GrenadePill, 1);
            AddCmd(0, Command.GameSetting, Command.GrenadeHurt, 1);
            AddCmd(0, Command.GameSetting, Command.GrenadeBonus, 2);
            AddCmd(0, Command.GameSetting, Command.GrenadePillQty, 2);

            AddCmd(0, Command.GameSetting, Command.BonusLifeSpawn, 80);
            AddCmd(0, Command.GameSetting, Command.BombNuke, 0);
            AddCmd(0, Command.GameSetting, Command.BombFreeze, 0);
            AddCmd(0, Command.GameSetting, Command.BombScatter, 0);
            AddCmd(0, Command.GameSetting, Command.BombCluster, 0);
            AddCmd(0, Command.GameSetting, Command.BombClusterStorm, 0);
            AddCmd(0, Command.GameSetting, Command.BombRage, 1);
            AddCmd(0, Command.GameSetting, Command.RageBonusTimer, 0);
            AddCmd(0, Command.GameSetting, Command.RageMax, 0);
            AddCmd(0, Command.GameSetting, Command.RagePerKill, 0);
            AddCmd(0, Command.GameSetting, Command.FreezeTimer, 0);
            AddCmd(0, Command.GameSetting, Command.PowerupTimer, 0);
            AddCmd(0, Command.GameSetting, Command.GrenadesSupplies, 0);
            // GenBlockersSpawn goes from 0 to 5 here, 23 at Spawn 52 and 21 at Spawn 80.
            AddCmd(20, Command.ScriptCmdModSetting, Command.GenBlockersSpawn, 5);
            AddCmd(32, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 4);
            // GenBombSpawn, starting at 10, becomes 17 here, 25 at Spawn 60 and 23 at Spawn 100.
            AddCmd(35, Command.ScriptCmdModSetting, Command.GenBombSpawn, 17);
            AddCmd(52, Command.ScriptCmdModSetting, Command.GenBlockersSpawn, 23);
            AddCmd(60, Command.ScriptCmdModSetting, Command.GenBombSpawn, 25);
            AddCmd(72, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 5);
            AddCmd(80, Command.ScriptCmdModSetting, Command.GenBlockersSpawn, 21);
            AddCmd(100, Command.ScriptCmdModSetting, Command.GenBombSpawn, 23);
            // GenBabySpawn changes only once in Bomber, from 0 to 8.
            AddCmd(121, Command.ScriptCmdModSetting, Command.GenBabySpawn, 8);
            // Last Bomber entry, at Spawn 135; the timed section is far shorter than Arcade's.
            AddCmd(135, Command.ScriptCmdAddEnemy, Command.GenBombSpawn, 7);
        }

        /// <summary>
        /// Appends one ScriptCommand built from the four arguments to the end of _script, with no
        /// checks. Repeated keys and any Spawn order are stored as given. _script must not be null,
        /// so call a Build method or assign Script first; otherwise _script.Add throws
        /// NullReferenceException.
        /// </summary>
        public void AddCmd(int Spawn, Command Cmd, Command Param1, int Param2)
        {
            ScriptCommand sc=new ScriptCommand(Spawn,Cmd,Param1,Param2);
            _script.Add(sc);
        }
    }
}
