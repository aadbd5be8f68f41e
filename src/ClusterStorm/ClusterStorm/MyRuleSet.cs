/*
 * Turns a game mode into a filled MyGameRules object. SetRules records the mode in currentruleset,
 * copies it into a new MyGameRules, passes it to ScriptEngine.Initilize, then reads eighteen timer
 * and count values back from the engine through GetGameSetting, one Command key per field.
 * InitilizeGameRules only resets currentruleset to GameMode.None.
 */
using System.Collections.ObjectModel;

namespace ClusterStorm
{
    public class MyRuleSet
    {
        public MyGameData.GameMode currentruleset;
        private Collection<MyGameRules> GameRules;

        public MyRuleSet()
        {
            GameRules = new Collection<MyGameRules>();
        }

        /// <summary>
        /// Builds and returns a new MyGameRules on every call. se must not be null, because its
        /// methods are called on every path.
        /// </summary>
        public MyGameRules SetRules(MyGameData.GameMode ruleset, ScriptEngine se)
        {
            MyGameRules rules;
            rules = new MyGameRules();

            // currentruleset is set first, so it still changes if a later engine call throws.
            currentruleset = ruleset;

            // For the four playable modes this only copies the mode into rules.ruleset.
            // GameMode.None matches no case, so rules.ruleset keeps whatever MyGameRules sets when
            // constructed.
            switch (ruleset)
            {
                case MyGameData.GameMode.Classic:
                    rules.ruleset = MyGameData.GameMode.Classic;
                    break;
                    // Definition of Arcade Mode
                case MyGameData.GameMode.Arcade:
                    rules.ruleset = MyGameData.GameMode.Arcade;
                    break;
                    // Definition of Survival Mode
                case MyGameData.GameMode.Survival:
                    rules.ruleset = MyGameData.GameMode.Survival;
                    break;
                    // Definition of Bomber Mode
                case MyGameData.GameMode.Bomber:
                    rules.ruleset = MyGameData.GameMode.Bomber;
                    break;
            }
            // Receives rules.ruleset rather than the argument, and runs before every
            // GetGameSetting read below.
            se.Initilize(rules.ruleset);
            // Only these eighteen keys are copied into the rules. Keys such as AllowTurbo,
            // BonusLifeSpawn or the Bomb keys are not read here.
            rules.powerpilltimer = se.GetGameSetting(Command.PowerupSpawnStart);
            rules.powerpillslide = se.GetGameSetting(Command.PowerupSpawnSlide);
            rules.playergrenades = se.GetGameSetting(Command.GrenadesStart);
            rules.babyspawntimer = se.GetGameSetting(Command.GenBabySpawn);
            rules.blockertimer = se.GetGameSetting(Command.BlockersSpawn);
            rules.enemybombtimer = se.GetGameSetting(Command.GenBombSpawn);
            rules.enemytimer = se.GetGameSetting(Command.EnemySpawn);
            rules.genblockertimer = se.GetGameSetting(Command.GenBlockersSpawn);
            rules.hivetimer = se.GetGameSetting(Command.HiveSpawn);
            rules.smartblockertimer = se.GetGameSetting(Command.SmartBlockersSpawn);
            rules.playeruptimer = se.GetGameSetting(Command.PlayerUpTimer);
            rules.bombtimer = se.GetGameSetting(Command.BombSpawn);
            rules.ragebonustimer = se.GetGameSetting(Command.RageBonusTimer);
            rules.poweruptimer = se.GetGameSetting(Command.PowerupTimer);
            rules.ragemax = se.GetGameSetting(Command.RageMax);
            rules.rageperkill = se.GetGameSetting(Command.RagePerKill);
            rules.freezetimer = se.GetGameSetting(Command.FreezeTimer);
            rules.grenadessupplies = se.GetGameSetting(Command.GrenadesSupplies);
            return rules;
        }

        public void InitilizeGameRules()
        {
            currentruleset = MyGameData.GameMode.None;
        }
    }
}
