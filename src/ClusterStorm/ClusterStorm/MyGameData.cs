using System;

namespace ClusterStorm
{
    public class MyGameData
    {
        public enum GameMainMenuItem
        {
            Classic, Arcade, Survival, Bomber, Credits, Exit 
        }
        // Game Modes
        public enum GameMode
        {
            Classic, Arcade, Survival, Bomber, None
        }
        public enum GameScreen
        {
            MainMenu, Credits, Game
        }
        public int menu_num = 0; // Number of the selected menu item
        public GameMainMenuItem menu_item; // Menu item
        // The current screen that should be active 
        // MainMenu, Credits, Game
        public GameScreen menu_active = GameScreen.MainMenu;
        public int collision;
        public GameMode game_mode = GameMode.Classic;
        public int particles;
        public enum GameStatus { NotPlaying, Alive, Dead, Ghost }
        public GameStatus gamestatus = GameStatus.NotPlaying;
        public int playerpills; // How many pill hits the player has taken
        public int playerlives;
        public int gameenemies; // Number of enemies in the game (so far)
        public int lasttick; // Speed loop used to remove some of the jump lag
        public int framerate; // Stores the generated frame rate 
        public int fps; // Stores the generated frame rate 
        public int powerupsoundchannel; // Its a descreet circular buffer
        public int bullets; // Bullets in a game
        public MyRuleSet ruleset;
        public MyGameRules rules, game;
        public int livegrenades;
        public int ragetimer, rage;
        public float rageeffect;
        public int lastragetick;

        public int GetGameMode(GameMode gm)
        {
            switch (gm)
            {
                case GameMode.Classic:
                    return 1;
                case GameMode.Arcade:
                    return 2;
                case GameMode.Survival:
                    return 3;
                case GameMode.Bomber:
                    return 4;
            }
            return 0;
        }

        /// <summary>
        /// Converts MainMenuItem to a GameMode or GameMode.None is not found
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public GameMode MainMenuItemToGameMode(GameMainMenuItem item)
        {
            GameMode gm=GameMode.None;
            switch (item)
            {
                case GameMainMenuItem.Arcade:
                    gm = GameMode.Arcade;
                    break;
                case GameMainMenuItem.Bomber:
                    gm = GameMode.Bomber;
                    break;
                case GameMainMenuItem.Classic:
                    gm = GameMode.Classic;
                    break;
                case GameMainMenuItem.Survival:
                    gm = GameMode.Survival;
                    break;
            }
            return gm;
        }

        // perform reverse a menu position into a main menu item
        public GameMainMenuItem MainMenuGameItem(int pos)
        {
            GameMainMenuItem item = GameMainMenuItem.Exit;
            switch (pos)
            {
                case 0: item = GameMainMenuItem.Classic; break;
                case 1: item = GameMainMenuItem.Arcade; break;
                case 2: item = GameMainMenuItem.Survival; break;
                case 3: item = GameMainMenuItem.Bomber; break;
                case 4: item = GameMainMenuItem.Credits; break;
                case 5: item = GameMainMenuItem.Exit; break;
            }
            return item;
        }

        // Convert the GameMainMenuItem into a menu number, menu positions are 0..n
        public int MainMenuItemPosition(GameMainMenuItem item)
        {
            int pos = 0;
            switch (item)
            {
                case GameMainMenuItem.Classic:
                    pos = 0;
                    break;
                case GameMainMenuItem.Arcade:
                    pos = 1;
                    break;
                case GameMainMenuItem.Survival:
                    pos = 2;
                    break;
                case GameMainMenuItem.Bomber:
                    pos = 3;
                    break;
                case GameMainMenuItem.Credits:
                    pos = 4;
                    break;
                case GameMainMenuItem.Exit:
                    pos = 5;
                    break;
            }
            return pos;
        }
    }
}
