/*
 * Plays the real Game1 through the Play harness and checks its fields afterwards. Each test opens
 * a game with its own storage folder. It then drives the game with keyboard and mouse states, or
 * calls its non-public methods by reflection, and reads MyGameData, the scoreboard and the sprite
 * arrays. Choose walks the menu with Up, Down and Enter. TakePill and Crash put a pill or an enemy
 * on the player and run the collision check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ClusterStorm;
using Xunit;
using Item = ClusterStorm.MyGameData.GameMainMenuItem;
using Mode = ClusterStorm.MyGameData.GameMode;
using Screen = ClusterStorm.MyGameData.GameScreen;
using Status = ClusterStorm.MyGameData.GameStatus;

namespace ClusterStorm.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartOpensTheMainMenuWithSparksAndEnemies()
        {
            using (Play play = new Play())
            {
                // Play's constructor has already run one frame; two more run Update and Draw on
                // the menu before anything is checked.
                play.Game.RunOneFrame();
                play.Game.RunOneFrame();

                // Mouse positions in the other tests are in this 480 by 272 space: a locked cursor
                // sent to y 300 reads 271, the last row.
                Assert.Equal(480, play.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(272, play.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(Screen.MainMenu, play.Data.menu_active);
                Assert.Equal(Item.Classic, play.Data.menu_item);
                Assert.InRange(play.Get<List<Particle>>("bgparticles").Count, 1, 250);
                Assert.True(play.Data.gameenemies >= 10);
            }
        }

        [Fact]
        public void ParticleDriftsThroughItsPaletteAndIsDeletedAfterItsLifetime()
        {
            using (Play play = new Play())
            {
                Color[] palette = Particle.Palettes["bluesparks"];
                // Worked trace: the particle starts at (100, 50) with velocity (10, -20). Two
                // half-second updates move it by (10, -20) to (110, 30), and the tint has gone
                // from palette[0] to palette[1]. After a further 1.5 s, 2.5 s in all, the particle
                // is past its 2 s and is marked for deletion.
                Particle p = new Particle(play.Game, "p4", new Vector2(100, 50), new Vector2(10, -20), 2f, "bluesparks");
                Assert.Equal(palette[0], p.tint);

                p.Update(0.5f);
                p.Update(0.5f);
                Assert.Equal(new Vector2(110, 30), p.position);
                Assert.Equal(palette[1], p.tint);
                Assert.False(p.delete);

                p.Update(1.5f);
                Assert.True(p.delete);
            }
        }

        [Fact]
        public void MenuRowFollowsTheKeysAndTheMouseOnlyWhenItMoves()
        {
            using (Play play = new Play())
            {
                play.Press(Keys.Down);
                play.Press(Keys.Down);
                play.Press(Keys.Up);
                // Idle sends the mouse to where it already rests, so the row stays on Arcade even
                // though the cursor still lies where it started.
                play.Idle();
                Assert.Equal(Item.Arcade, play.Data.menu_item);

                // Rows follow the cursor's y: 104 lands on Credits and 200 on Exit.
                play.MoveTo(240, 104);
                Assert.Equal(Item.Credits, play.Data.menu_item);
                play.MoveTo(240, 200);
                Assert.Equal(Item.Exit, play.Data.menu_item);
                // The cursor still rests at y 200, yet Up moves the row from Exit to Credits,
                // because the mouse has not moved since the last frame.
                play.Press(Keys.Up);
                Assert.Equal(Item.Credits, play.Data.menu_item);

                // with a gamepad connected, Up held moves up once more on each new pad packet
                object pad = new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, new Buttons[0]);
                // GamePadState is a struct, so it is boxed first: the reflective write changes the
                // boxed copy, which is then unboxed into the call.
                typeof(GamePadState).GetProperty("PacketNumber").SetValue(pad, 1);
                // This call goes straight to the handler, past Play.Frame, and passes the last
                // mouse state so that the mouse counts as unmoved.
                play.Call("HandleMenuInput", new KeyboardState(Keys.Up), (GamePadState)pad, play.Get<MouseState>("oldMouse"));
                Assert.Equal(Item.Survival, play.Data.menu_item);

                // y 64 is the Classic row, and a left click there starts a Classic game.
                play.MoveTo(240, 64);
                play.Click();
                Assert.Equal(Screen.Game, play.Data.menu_active);
                Assert.Equal(Mode.Classic, play.Data.game_mode);
            }
        }

        [Fact]
        public void CreditsOpenFromTheMenuAndCloseWithEscapeOrRightClick()
        {
            using (Play play = new Play())
            {
                play.Choose(Item.Credits);
                Assert.Equal(Screen.Credits, play.Data.menu_active);
                play.Game.RunOneFrame();
                play.Press(Keys.Escape);
                Assert.Equal(Screen.MainMenu, play.Data.menu_active);

                play.Choose(Item.Credits);
                play.Click(right: true);
                Assert.Equal(Screen.MainMenu, play.Data.menu_active);
            }
        }

        [Fact]
        public void BomberStaysLockedUntilAnArcadeBestOf150()
        {
            using (Play play = new Play())
            {
                // The lock depends on the best score kept under mode 2. At 149, Enter on Bomber
                // leaves the menu open; at 150, the same row starts the game.
                play.Scoreboard.SetHighscore(2, 149);
                play.Choose(Item.Bomber);
                Assert.Equal(Screen.MainMenu, play.Data.menu_active);

                play.Scoreboard.SetHighscore(2, 150);
                play.Press(Keys.Enter);
                Assert.Equal(Screen.Game, play.Data.menu_active);
                Assert.Equal(Mode.Bomber, play.Data.game_mode);
                play.Game.RunOneFrame();
            }
        }

        [Fact]
        public void ClassicScoresPillsEndsOnAnEnemyAndRestartsOrLeaves()
        {
            using (Play play = new Play())
            {
                // Choose ends with an extra Idle. After Press(Enter) and its own Idle, the old
                // keyboard state still holds Enter, and Play.Frame clears bClearInputBuffers only
                // once Enter and the left button are up in both the new and the old state.
                play.Choose(Item.Classic);
                Assert.Equal(Status.Alive, play.Data.gamestatus);
                play.TakePill();
                play.TakePill();
                Assert.Equal(2, play.Data.playerpills);

                play.Crash();
                Assert.Equal(Status.Dead, play.Data.gamestatus);
                // The Classic best under mode 1 equals the 2 pills taken; it beats the empty
                // board's 0, so bBeatHighScore is set.
                Assert.Equal(2, play.Scoreboard.GetHighscore(1));
                Assert.True(play.Game.bBeatHighScore);
                play.Game.RunOneFrame();

                // GAME OVER shakes in changing colours: its middle is not white in every frame
                Color[] middle = new Color[1];
                bool white = true;
                // Draws up to ten frames and reads the pixel at (240, 48) of the back buffer; the
                // loop stops at the first frame where that pixel is not white.
                for (int i = 0; i < 10 && white; i++)
                {
                    play.Call("Draw", new GameTime());
                    play.Game.GraphicsDevice.GetBackBufferData(new Rectangle(240, 48, 1, 1), middle, 0, 1);
                    white = middle[0] == Color.White;
                }
                Assert.False(white);

                // A left click on the Dead screen restarts Classic with the pill count back at 0.
                play.Click();
                Assert.Equal(Status.Alive, play.Data.gamestatus);
                Assert.Equal(0, play.Data.playerpills);
                // Crashing with 0 pills keeps the best at 2 and leaves bBeatHighScore false.
                play.Crash();
                Assert.Equal(2, play.Scoreboard.GetHighscore(1));
                Assert.False(play.Game.bBeatHighScore);

                play.Click(right: true);
                Assert.Equal(Screen.MainMenu, play.Data.menu_active);
            }
        }

        [Fact]
        public void ArcadeHasGrenadesRageContinuesAndScriptedEnemies()
        {
            using (Play play = new Play())
            {
                play.Choose(Item.Arcade);
                play.Click();
                Assert.Equal(1, play.Data.livegrenades);
                Assert.Equal(1, play.Data.game.playergrenades);

                // the grenade goes off: each spark slows down as it flies
                Game1.MySpriteData grenade = play.Get<Game1.MySpriteData[]>("m_grenade")[0];
                // The first grenade's position, size and type are handed to AddBombParticles.
                play.Call("AddBombParticles", (int)grenade.x, (int)grenade.y, grenade.width, grenade.height, grenade.type);
                Game1.MySpriteData[] sparks = play.Get<Game1.MySpriteData[]>("m_particle");
                // sparks is the game's own array, so sparks[0] read after UpdateParticles sees the
                // new velocity.
                float vx = sparks[0].vx, vy = sparks[0].vy;
                play.Call("UpdateParticles", 0f);
                // Each call takes 0.1 off each speed's size, down to no less than 0, even with no
                // elapsed time. For example, |vx| 0.25 becomes 0.15 and |vy| 0.05 becomes 0.
                // Values are compared to 3 decimals.
                Assert.Equal(Math.Max(Math.Abs(vx) - 0.1f, 0f), Math.Abs(sparks[0].vx), 3);
                Assert.Equal(Math.Max(Math.Abs(vy) - 0.1f, 0f), Math.Abs(sparks[0].vy), 3);

                // With one life left, a crash gives Dead, the first click gives Ghost, and the
                // second gives Alive again with the life used up.
                play.Data.playerlives = 1;
                play.Crash();
                Assert.Equal(Status.Dead, play.Data.gamestatus);
                play.Click();
                Assert.Equal(Status.Ghost, play.Data.gamestatus);
                play.Click();
                Assert.Equal(Status.Alive, play.Data.gamestatus);
                Assert.Equal(0, play.Data.playerlives);

                play.Data.rage = 120;
                play.Click(right: true);
                Assert.Equal(2f, play.Data.rageeffect);
                Assert.Equal(0, play.Data.rage);

                // The first call sets the enemy count at the current pills; with playerpills
                // raised to 32, the second call must add exactly four enemies.
                play.Call("RepopulateObjects");
                int enemies = play.Data.gameenemies;
                play.Data.playerpills = 32;
                play.Call("RepopulateObjects");
                Assert.Equal(enemies + 4, play.Data.gameenemies);
            }
        }

        [Fact]
        public void SurvivalHasNoPowerPillsNorGrenades()
        {
            using (Play play = new Play())
            {
                play.Choose(Item.Survival);
                Assert.Equal(Mode.Survival, play.Data.game_mode);
                // In Survival the power pill sprite's status is expected to be -1, a click throws
                // no grenade, and a normal pill still counts.
                Assert.Equal(-1, play.Get<Game1.MySpriteData>("m_powerpill").status);
                play.Click();
                Assert.Equal(0, play.Data.livegrenades);
                play.TakePill();
                Assert.Equal(1, play.Data.playerpills);
            }
        }

        [Fact]
        public void ExitSavesTheHighScoresForTheNextStart()
        {
            string folder;
            using (Play play = new Play())
            {
                // The folder is kept so that the second game reads the file the first one wrote;
                // Play points XDG_CONFIG_HOME at it, and StorageDevice.RootDirectory resolves
                // there.
                folder = play.SaveFolder;
                play.Choose(Item.Classic);
                play.TakePill();
                play.Crash();
                play.Click(right: true);
                // Choosing Exit from the menu is what writes the save.
                play.Choose(Item.Exit);
                Assert.True(play.Scoreboard.GameSaved);
                Assert.True(File.Exists(Path.Combine(folder, "ClusterStorm", "gamedata.bin")));
            }
            using (Play play = new Play(folder))
            {
                // One pill gave a Classic best of 1 under mode 1; nothing was played under mode 2,
                // so it loads as 0.
                Assert.Equal(1, play.Scoreboard.GetHighscore(1));
                Assert.Equal(0, play.Scoreboard.GetHighscore(2));
            }
        }

        [Fact]
        public void SoundCuesOfTheGameEventsPlayAndStop()
        {
            using (Play play = new Play())
            {
                play.Choose(Item.Arcade);
                // Cues 1 to 13 are queued, and once the queue has been played, every slot in
                // m_SoundData is expected to be inactive.
                for (int sound = 1; sound <= 13; sound++)
                    play.Call("AddSound", sound);
                play.Call("PlayGameSoundQueue");
                foreach (Game1.MySoundData slot in play.Get<Game1.MySoundData[]>("m_SoundData"))
                    Assert.False(slot.active);
                play.Call("TurnPowerupSoundOff");
                play.Game.RunOneFrame();
            }
        }

        [Fact]
        public void InPlayEscapeLeavesTabLocksTheMouseTildeTogglesTheFixedStep()
        {
            using (Play play = new Play())
            {
                play.Choose(Item.Classic);
                // In play, Play.Frame passes keys only to UpdateMouse, so Tab, tilde and Escape
                // are handled there.
                play.Press(Keys.Tab);
                Assert.True(play.Get<bool>("bMouseLock"));
                // the locked cursor is put back on the window's last row
                play.MoveTo(240, 300);
                Assert.Equal(271, Mouse.GetState().Y);
                bool fixedStep = play.Game.IsFixedTimeStep;
                play.Press(Keys.OemTilde);
                Assert.NotEqual(fixedStep, play.Game.IsFixedTimeStep);

                play.Press(Keys.Escape);
                Assert.Equal(Screen.MainMenu, play.Data.menu_active);
                Assert.Equal(Status.NotPlaying, play.Data.gamestatus);
            }
        }
    }
}
