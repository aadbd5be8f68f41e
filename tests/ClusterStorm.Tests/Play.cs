using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using ClusterStorm;
using Xunit;

// One window at a time: the games share SDL, the content and the storage folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClusterStorm.Tests
{
    // The real Game1, started for a frame with its own storage folder, and played by handing
    // keyboard and mouse states to its own input handlers, as its UpdateInput does with the mouse as controller.
    sealed class Play : IDisposable
    {
        /// <summary>
        /// Public and non-public, so the tests reach Game1's private fields and methods. A wrong
        /// name gives null from GetField and then a NullReferenceException.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public readonly Game1 Game;
        public readonly string SaveFolder;

        // saveFolder: where the application data lies, a new empty one unless given
        public Play(string saveFolder = null)
        {
            SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "ClusterStormTests", Guid.NewGuid().ToString());
            // On Unix .NET takes ApplicationData from XDG_CONFIG_HOME, so this must be set before
            // Game1 creates its StorageDevice.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", SaveFolder);
            // MonoGame shuts its sound down with a disposed game and does not start it again for a later one
            // in the same process: mark it not started, as it is for the first game.
            FieldInfo sound = typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
            sound.SetValue(null, Enum.ToObject(sound.FieldType, 0));
            Game = new Game1();
            Game.RunOneFrame();
        }

        public MyGameData Data => Get<MyGameData>("m_GameData");
        public HighscoreLib.Scoreboard Scoreboard => Get<HighscoreLib.Scoreboard>("MyScoreboard");

        public T Get<T>(string field) => (T)typeof(Game1).GetField(field, Members).GetValue(Game);
        public void Set(string field, object value) => typeof(Game1).GetField(field, Members).SetValue(Game, value);
        public object Call(string method, params object[] args) => typeof(Game1).GetMethod(method, Members).Invoke(Game, args);

        public void Frame(KeyboardState keys, MouseState mouse)
        {
            KeyboardState oldKeys = Get<KeyboardState>("oldState");
            MouseState oldMouse = Get<MouseState>("oldMouse");
            // Mirrors the game's buffer clear: while it is set, input is dropped until Enter and
            // the left button are up in this frame and the last.
            if (Get<bool>("bClearInputBuffers"))
            {
                if (keys.IsKeyUp(Keys.Enter) && oldKeys.IsKeyUp(Keys.Enter) &&
                    mouse.LeftButton == ButtonState.Released && oldMouse.LeftButton == ButtonState.Released)
                    Set("bClearInputBuffers", false);
            }
            else
            {
                if (Data.menu_active != MyGameData.GameScreen.Game)
                    Call("HandleMenuInput", keys, new GamePadState(), mouse);
                // The menu handler may have just set the clear flag. The mouse then waits, so the
                // same click does not act twice.
                if (!Get<bool>("bClearInputBuffers"))
                    Call("UpdateMouse", mouse, keys);
            }
            // Saved last, so the handlers compare this frame with the one before and see presses
            // as edges.
            Set("oldState", keys);
            Set("oldMouse", mouse);
        }

        // the mouse rests where the last frame, the game's own included, saw it
        MouseState Resting => Get<MouseState>("oldMouse");

        public void Idle() => MoveTo(Resting.X, Resting.Y);

        public void Press(Keys key)
        {
            Frame(new KeyboardState(key), Mouse(Resting.X, Resting.Y, ButtonState.Released, ButtonState.Released));
            // Releases the key, so the next Press of the same key is a new press.
            Idle();
        }

        public void MoveTo(int x, int y) => Frame(new KeyboardState(), Mouse(x, y, ButtonState.Released, ButtonState.Released));

        public void Click(bool right = false)
        {
            // A right click leaves the left button up.
            ButtonState left = right ? ButtonState.Released : ButtonState.Pressed;
            Frame(new KeyboardState(), Mouse(Resting.X, Resting.Y, left, right ? ButtonState.Pressed : ButtonState.Released));
            Idle();
        }

        static MouseState Mouse(int x, int y, ButtonState left, ButtonState right)
        {
            // Wheel 0. Middle and both extra buttons are up.
            return new MouseState(x, y, 0, left, ButtonState.Released, right, ButtonState.Released, ButtonState.Released);
        }

        // From the main menu, as a player does: the row by the keys, then Enter
        public void Choose(MyGameData.GameMainMenuItem item)
        {
            while (Data.menu_item > item) Press(Keys.Up);
            while (Data.menu_item < item) Press(Keys.Down);
            Press(Keys.Enter);
            // Press's own idle frame still has Enter down in the previous state. This second one
            // has Enter up in both, so a clear flag set by Enter can drop.
            Idle();
        }

        // The player moves onto the pill that the game has placed
        public void TakePill()
        {
            // Makes the game place the pill first, so m_pill has a position to move to.
            Call("RepopulateObjects");
            Game1.MySpriteData pill = Get<Game1.MySpriteData>("m_pill");
            MoveTo((int)pill.x, (int)pill.y);
            Call("GameCollisionDetectionCheck");
        }

        // An enemy that the game adds runs into the player
        public void Crash()
        {
            // The new enemy is the last one, at index gameenemies - 1.
            Call("AddEnemy", 3);
            Game1.MySpriteData[] enemies = Get<Game1.MySpriteData[]>("m_enemy");
            Game1.MySpriteData player = Get<Game1.MySpriteData>("m_player");
            enemies[Data.gameenemies - 1].x = player.x;
            enemies[Data.gameenemies - 1].y = player.y;
            Call("EnemyCollisionDetection");
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
