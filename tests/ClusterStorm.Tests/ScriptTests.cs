/*
 * Checks that MyRuleSet gives each mode the rule values its script sets. It also checks that the
 * arcade script engine hands out each scheduled command exactly once as the score climbs.
 */
using System.Collections.Generic;
using System.Linq;
using ClusterStorm;
using Xunit;
using Mode = ClusterStorm.MyGameData.GameMode;

namespace ClusterStorm.Tests
{
    public class ScriptTests
    {
        [Fact]
        public void EachModeGetsItsRulesFromItsScript()
        {
            MyRuleSet rules = new MyRuleSet();
            ScriptEngine script = new ScriptEngine();

            // Each tuple pins the rule fields set for that mode; fields not listed are not
            // checked.
            MyGameRules classic = rules.SetRules(Mode.Classic, script);
            Assert.Equal((Mode.Classic, 4, 0, -1, 0), (classic.ruleset, classic.powerpilltimer, classic.playergrenades, classic.playeruptimer, classic.bombtimer));

            MyGameRules arcade = rules.SetRules(Mode.Arcade, script);
            Assert.Equal((Mode.Arcade, 4, 2, 125, 10, 240), (arcade.ruleset, arcade.powerpilltimer, arcade.playergrenades, arcade.playeruptimer, arcade.bombtimer, arcade.ragemax));

            MyGameRules survival = rules.SetRules(Mode.Survival, script);
            Assert.Equal((Mode.Survival, -1, 0, -1, 1), (survival.ruleset, survival.powerpilltimer, survival.playergrenades, survival.playeruptimer, survival.enemytimer));

            MyGameRules bomber = rules.SetRules(Mode.Bomber, script);
            Assert.Equal((Mode.Bomber, -1, 0, 30, 24, 10), (bomber.ruleset, bomber.powerpilltimer, bomber.enemytimer, bomber.bombtimer, bomber.hivetimer, bomber.enemybombtimer));
            // SetRules also records the last mode asked for.
            Assert.Equal(Mode.Bomber, rules.currentruleset);
        }

        [Fact]
        public void ArcadeScriptHandsOutEveryCommandOnceAsTheScoreRises()
        {
            ScriptEngine script = new ScriptEngine();
            script.Initilize(Mode.Arcade);
            // A separate package builds the arcade script to give the expected list, and only
            // commands with a positive Spawn score are expected.
            ScriptPackage package = new ScriptPackage();
            package.BuildArcadeScript();
            List<ScriptCommand> expected = package.Script.Cast<ScriptCommand>().Where(c => c.Spawn > 0).ToList();

            List<ScriptCommand> handed = new List<ScriptCommand>();
            // Scores run up to one past the last command's Spawn, which the loop takes as the
            // highest.
            for (int score = 0; score <= expected.Last().Spawn + 1; score++)
            {
                // the game asks every frame, so more than once at each score
                handed.AddRange(script.GetScripts(score).Cast<ScriptCommand>());
                handed.AddRange(script.GetScripts(score).Cast<ScriptCommand>());
            }

            // Sequence equality checks order and count, so a command handed out twice, for example
            // by the repeated call at one score, fails the test.
            Assert.Equal(expected.Select(c => (c.Spawn, c.Cmd, c.Param1, c.Param2)), handed.Select(c => (c.Spawn, c.Cmd, c.Param1, c.Param2)));
        }
    }
}
