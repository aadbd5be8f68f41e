/*
 * Runs a 480×272 single-screen arcade game on XNA. The player gathers pills for score while
 * enemies, bombs and power-ups appear, in four modes chosen from a main menu. Each Update reads
 * keyboard, mouse or gamepad input, advances effect timers, moves sprites, resolves pickups and
 * hits, plays the sounds queued that frame and respawns pickups. Draw picks the menu, credits or
 * play screen from menu_active. Enemies, bullets, particles and live grenades live in fixed-size
 * MySpriteData arrays; m_GameData holds the length of each array's live prefix, and a dead entry
 * is removed by swapping the last live entry into its slot. OneTimeInitilizeGame must run before
 * the first Update because it creates the audio engine and the arrays, and InitilizeGame resets
 * round state whenever a game starts or restarts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using HighscoreLib;

namespace ClusterStorm
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Constants
        /// <summary>
        /// Capacity of m_enemy. AddEnemy and AddEnemySpawn return without adding anything once
        /// m_GameData.gameenemies reaches this count, so spawn timers and script commands are
        /// silently dropped when the field is full.
        /// </summary>
        private const int MAX_ENEMIES = 80;
        /// <summary>
        /// Number of slots in the sound queue. AddSound takes the first inactive slot, so if all 16
        /// are still waiting to be played in the same frame, the new sound is discarded.
        /// </summary>
        private const int MAX_SOUNDS = 16;
        private const int MAX_PILLS = 5;
        /// <summary>
        /// Capacity of m_particle. The AddParticle family refuses a new entry when the count equals
        /// MAX_PARTICLES - 1 and returns -1, so at most 4999 particles are live at once.
        /// </summary>
        private const int MAX_PARTICLES = 5000;
        /// <summary>
        /// Capacity of m_bullet. AddBullet returns -1 once the count reaches MAX_BULLETS - 1, so a
        /// large explosion near the limit simply fires fewer bullets.
        /// </summary>
        private const int MAX_BULLETS = 200;
        /// <summary>
        /// Capacity of m_grenade. DropLiveGrenade places a grenade only while fewer than six are
        /// ticking, and it does not spend a grenade from the stock when none is placed.
        /// </summary>
        private const int MAX_GRENADES = 6;
        /// <summary>
        /// Sprite ids. Each one is an index into the parallel tables inside SpritePosLookup, which
        /// give its source rectangle in the sprite sheet. They are stored in the type and frame
        /// fields of MySpriteData and compared throughout the update, collision and draw code.
        /// </summary>
        private const int GAME_SPRITE_PLAYER = 0;
        private const int GAME_SPRITE_PLAYERPOWER = 1;
        private const int GAME_SPRITE_PILL = 2;
        private const int GAME_SPRITE_ENEMY = 3;
        private const int GAME_SPRITE_POWERPILL = 4;
        private const int GAME_SPRITE_BLOCKER = 5;
        private const int GAME_SPRITE_BLOCKER_STOPPED = 6;
        private const int GAME_SPRITE_SMARTBLOCKER = 7;
        private const int GAME_SPRITE_SMARTBLOCKER_STOPPED = 8;
        private const int GAME_SPRITE_GENBLOCKER = 9;
        private const int GAME_SPRITE_GENBLOCKER_SPAWN = 10;
        private const int GAME_SPRITE_GENBLOCKER_STOPPED = 11;
        private const int GAME_SPRITE_LIVE_GRENADE = 12;
        private const int GAME_SPRITE_BULLET_GRENADE_SAFE = 13;
        private const int GAME_SPRITE_BULLET_CLUSTER = 14;
        private const int GAME_SPRITE_BULLET_CLUSTERSTORM = 15;
        private const int GAME_SPRITE_BULLET_GRENADE_HURT = 16;
        private const int GAME_SPRITE_BOMB_SCATTER = 17;
        private const int GAME_SPRITE_BOMB_NUKE = 18;
        private const int GAME_SPRITE_BOMB_FREEZE = 19;
        private const int GAME_SPRITE_BOMB_CLUSTER = 20;
        private const int GAME_SPRITE_BOMB_GRENADEPACK = 21;
        private const int GAME_SPRITE_BOMB_CLUSTERSTORM = 22;
        private const int GAME_SPRITE_PLAYERUP = 23;
        private const int GAME_SPRITE_PLAYERGHOST = 24;
        private const int GAME_SPRITE_PARTICLE_ENEMY = 25;
        private const int GAME_SPRITE_PARTICLE_ENEMY1 = 26;
        private const int GAME_SPRITE_PARTICLE_ENEMY2 = 27;
        private const int GAME_SPRITE_PARTICLE_ENEMY3 = 28;
        private const int GAME_SPRITE_PLAYER_LIVES = 29;
        private const int GAME_SPRITE_PLAYER_GRENADES = 30;
        private const int GAME_SPRITE_GRENADE_PARTICLE1 = 31;
        private const int GAME_SPRITE_GRENADE_PARTICLE2 = 32;
        private const int GAME_SPRITE_GRENADE_PARTICLE3 = 33;
        private const int GAME_SPRITE_CLUSTER_PARTICLE1 = 34;
        private const int GAME_SPRITE_CLUSTER_PARTICLE2 = 35;
        private const int GAME_SPRITE_CLUSTER_PARTICLE3 = 36;
        private const int GAME_SPRITE_RED_BAR = 43;
        private const int GAME_SPRITE_YLW_BAR = 44;
        private const int GAME_SPRITE_GRN_BAR = 45;
        private const int GAME_SPRITE_BABY_SPAWN = 46;
        private const int GAME_SPRITE_HIVE = 47;
        private const int GAME_SPRITE_HIVE_SPAWN = 48;
        private const int GAME_SPRITE_BULLET_ENEMYBOMB = 49;
        private const int GAME_SPRITE_ENEMYBOMB = 50;
        private const int GAME_SPRITE_ENEMYBOMB_ARM = 51;
        private const int GAME_SPRITE_ENEMYBOMB_STOPPED = 52;
        private const int GAME_SPRITE_PLAYERRAGE = 53;
        private const int GAME_SPRITE_RAGEPOWERUP = 54;
        private const int GAME_SPRITE_BULLET_RAGE = 55;

        /// <summary>
        /// Sound ids stored in MySoundData.soundnum by AddSound. PlayGameSoundQueue switches on
        /// them to pick the named cue in the sound bank.
        /// </summary>
        private const int GAME_SOUND_PILL = 1;
        private const int GAME_SOUND_CRASH = 2;        
        private const int GAME_SOUND_PLAYERDIE = 3;
        private const int GAME_SOUND_PLAYERPOWERUP = 4;
        private const int GAME_SOUND_EXPLOSION = 5;
        private const int GAME_SOUND_EXPLOSION2 = 6;
        private const int GAME_SOUND_PING = 7;
        private const int GAME_SOUND_SPAWN = 8;
        private const int GAME_SOUND_GRENADEPICKUP = 9;
        private const int GAME_SOUND_PLAYERRAGE = 10;
        private const int GAME_SOUND_RAGEPICKUP = 11;
        private const int GAME_SOUND_GRENADEPICKUP2 = 12;
        private const int GAME_SOUND_PLAYERUP = 13;
        private const int GAME_SOUND_FREEZE = 14;

        /// <summary>
        /// Bomb-kind indices. The bomb pickup itself keeps its kind as a GAME_SPRITE_* id in
        /// m_bomb.type, not as one of these values.
        /// </summary>
        private const int BOMBS = 5;
        private const int BOMB_SCATTER = 0;
        private const int BOMB_CLUSTER = 1;
        private const int BOMB_CLUSTERSTORM = 2;
        private const int BOMB_RAGE = 3;
        private const int BOMB_NUKE = 4;
        private const int BOMB_FREEZE = 5;
        private const int GAME_SPAWN_POWERUP_MIN = 4;
        #endregion Constants

        /// <summary>
        /// Created in the constructor. Its back buffer is set to 480×272, and the same two numbers
        /// appear as literals in every clamp, bounce and centring calculation in this class.
        /// </summary>
        private GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Filled in by StorageDeviceSelectorCallback when the asynchronous selector completes.
        /// OneTimeInitilizeGame runs right after the selector is started, so LoadGameData can be
        /// handed this field before a device has been chosen.
        /// </summary>
        private StorageDevice _dev;

        // This variable contains all the Highscore code
        private Scoreboard MyScoreboard;
        //for the script language
        private ScriptEngine scriptEng;
        /// <summary>
        /// Snapshot values written by EnemyCollisionDetection. 6 and 7 take the enemy count before
        /// the pass and 7 counts down per kill; 1 to 5 record the index, status and position of the
        /// enemy that killed the player.
        /// </summary>
        private float m_debugval1;
        private float m_debugval2;
        private float m_debugval3;
        private float m_debugval4;
        private float m_debugval5;
        private float m_debugval6;
        private float m_debugval7;
        /// <summary>
        /// Result of the last Scoreboard.AddScore call. DrawGameObjects reports the high score as
        /// posted when this is above zero and as failed otherwise.
        /// </summary>
        private int hsresult;

        /// <summary>
        /// Raw cursor coordinates from the last UpdateMouse, before any clamping. While Alive under
        /// mouse control they become the player's top-left corner; on the main menu mouseY picks
        /// the hovered item.
        /// </summary>
        private int mouseX, mouseY;
        /// <summary>
        /// Toggled by releasing Tab. While true, UpdateMouse warps the system cursor back inside
        /// 0–479 × 0–271 whenever it strays outside.
        /// </summary>
        private bool bMouseLock;
        // Save the previous state of the keyboard so we can determine single key presses
        KeyboardState oldState = new KeyboardState();
        // Save the previous state of the mouse so we can determine single button presses
        MouseState oldMouse = new MouseState();

        //track the controller type to control game play
        public enum GameControllers { Mouse, GamePad };
        /// <summary>
        /// Routes input and prompts. UpdateInput sends play input to UpdateMouse for Mouse and to
        /// HandleGameInput for GamePad, and the draw methods choose button images or click text
        /// from it. It starts as Mouse, the first enum value, and changes when a pad is found at
        /// start-up or when a game is started from the pad or the mouse.
        /// </summary>
        GameControllers GameController;

        //struct to hold all sprite data - not very OOP but who cares
        public struct MySpriteData
        {
            /// <summary>
            /// Top-left corner in screen pixels. Drawing converts with Convert.ToInt16, which
            /// rounds to the nearest integer rather than truncating.
            /// </summary>
            public float x;
            public float y;
            /// <summary>
            /// Velocity in pixels per second. Every mover multiplies it by the frame's elapsed
            /// seconds, and enemy movement also multiplies by the freeze DeltaFactor.
            /// </summary>
            public float vx;
            public float vy;
            /// <summary>
            /// Circle-test radius. The non-rectangle branch of each collision method adds it to x
            /// and y to get a centre point, and most spawners set it to width / 2.
            /// </summary>
            public int radius;
            public int width;
            public int height;
            /// <summary>
            /// GAME_SPRITE_* id of what the object is. For enemies it stays fixed while frame
            /// cycles through the stopped, spawning and moving pictures.
            /// </summary>
            public int type;
            /// <summary>
            /// Life state. 0 marks an entry for removal by the Cleanup methods or an empty pickup
            /// slot; 1 is active; 2 marks a dead player or a bomb whose effect is running; -1
            /// disables a pickup for the current mode so RepopulateObjects skips it.
            /// </summary>
            public int status;
            /// <summary>
            /// Sprite id actually drawn and used as the state of the enemy state machine in
            /// UpdateSprites. It can differ from type, for example BLOCKER_STOPPED on a BLOCKER.
            /// </summary>
            public int frame;
            /// <summary>
            /// Seconds left in the current state for enemies, bullets, particles and grenades. For
            /// the pill in Bomber it is the pickup countdown; for the power-up pickups it counts
            /// pills until respawn instead of seconds.
            /// </summary>
            public float timer;
            /// <summary>
            /// Player speed mode read by UpdateSprites: 0 is normal speed, 1 (held B) is half speed
            /// and 2 (held A) is 1.8 times speed.
            /// </summary>
            public int powerup;
            /// <summary>
            /// Seconds left on a timed effect or pickup lifetime, such as the power pill duration,
            /// the bomb's time on the field or its freeze/nuke duration. For baby spawns and
            /// gen-blockers it also works as a stage flag.
            /// </summary>
            public float effect;
        }
        
        //for the highscores
        public struct MyHighScoreData
        {
            public int score;
        }

        //for the sounds
        public struct MySoundData
        {
            /// <summary>
            /// True from AddSound until PlayGameSoundQueue plays the cue and clears it. A powerup
            /// sound stays active while the player is not Alive.
            /// </summary>
            public bool active;
            public int soundnum;
            /// <summary>
            /// Set to 0 by AddSound for every sound id.
            /// </summary>
            public int repeat;
        }

        //all textures
        private Texture2D myFont;
        /// <summary>
        /// Sprite sheet for every game object. SpritePosLookup supplies the source rectangle for a
        /// sprite id, and the rage bar reads hard-coded rectangles from it.
        /// </summary>
        private Texture2D myGameSprites;
        /// <summary>
        /// Controller button images drawn beside gamepad prompts on the credits, death and
        /// game-over screens.
        /// </summary>
        private Texture2D myXboxButtonA, myXboxButtonB, myXboxButtonX, myXboxButtonY, myXboxButtonStart, myXboxButtonBack;
        private Texture2D myBackground;
        private Texture2D myMenuBackground;
        public int maxval;
        /// <summary>
        /// Set by GameOverCheckHighScore when the final score beats the stored best. Together with
        /// bPostedHighScore it drives the high-score messages and the single AddScore call in
        /// DrawGameObjects.
        /// </summary>
        public bool bBeatHighScore;
        public bool bPostedHighScore;
        /// <summary>
        /// Counts game-over frames drawn while a new high score waits to be posted. AddScore runs
        /// only once the count passes 1, so the "POSTING HIGH SCORE..." message has been drawn on
        /// at least one earlier frame.
        /// </summary>
        public int PostedLag;
        /// <summary>
        /// While true, UpdateInput ignores every device until Enter and the left mouse button have
        /// been up for two frames in a row. This keeps a press that opened a form or started a
        /// round from also acting on the next screen.
        /// </summary>
        public bool bClearInputBuffers;
        /// <summary>
        /// Mode names. DrawMenuMainGame draws them as menu rows 0–3, and DrawGameObjects indexes
        /// the list with the mode number minus one for the top-left label.
        /// </summary>
        private string[] GameText = {"CLASSIC", "ARCADE", "SURVIVAL", "BOMBER"};
        /// <summary>
        /// The two non-game menu rows, drawn at menu positions 4 and 5 after the mode names.
        /// </summary>
        private string[] MenuMainGameText = {"CREDITS", "EXIT GAME"};
        /// <summary>
        /// Gamepad state from the previous UpdateInput. Every pad press or release is detected by
        /// comparing it with the current state, and an unchanged PacketNumber skips pad handling
        /// altogether.
        /// </summary>
        GamePadState m_PreviousGamePadState;
        /// <summary>
        /// Shared round and menu state: active screen, mode, status, live counts for each object
        /// array, lives, score, rage, rule set and per-round counters.
        /// </summary>
        private MyGameData m_GameData;
        /// <summary>
        /// Single pickup and player sprites. Their status field decides whether they are drawn,
        /// collide and get respawned by RepopulateObjects.
        /// </summary>
        private MySpriteData m_player;
        private MySpriteData m_pill;
        private MySpriteData m_powerpill;
        private MySpriteData m_bomb;
        private MySpriteData m_grenadepack;
        private MySpriteData m_playerup;
        /// <summary>
        /// Allocated once in OneTimeInitilizeGame at the MAX_* sizes. Only indices below the
        /// matching count in m_GameData are live, and stale data beyond that prefix is ignored.
        /// </summary>
        private MySpriteData[] m_enemy;
        private MySpriteData[] m_particle;
        private MySpriteData[] m_bullet;
        private MySpriteData[] m_grenade;
        /// <summary>
        /// Handle to the last looping cue started with GetCue (powerup or rage), kept so
        /// TurnPowerupSoundOff and TurnOffRage can stop it. Each new looping cue replaces the
        /// reference.
        /// </summary>
        private Cue m_cue;

        /// <summary>
        /// Player velocity in pixels per second set from the left thumbstick by HandleGameInput, up
        /// to ±300. UpdateSprites scales it by the speed mode.
        /// </summary>
        private float m_SpriteHorizSpeed;
        private float m_SpriteVertSpeed;
        /// <summary>
        /// Last raw thumbstick readings, shown by the debug overlay when m_Debug is 1.
        /// </summary>
        private float m_ThumbStickX;
        private float m_ThumbStickY;

        /// <summary>
        /// When 1, CreateParticles adds no new background particles and DrawGameObjects prints
        /// stick, count and mouse values.
        /// </summary>
        private int m_Debug;
        /// <summary>
        /// Seconds counter advanced by Draw once per measured second and reset to 0 by
        /// InitilizeGame.
        /// </summary>
        private int m_gameticks;
        private int m_powerpilltimetick;

        private AudioEngine m_AudioEngine;
        private WaveBank m_WaveBank;
        private SoundBank m_SoundBank;
        private SpriteBatch BackgroundBatch;
        /// <summary>
        /// Batch used for every visible draw, with additive blending. DrawText, DrawColoredText and
        /// DrawMediumText assume it is already between Begin and End. Under additive blending a
        /// Black tint draws nothing, which ShakeText and the freeze banner rely on to make text
        /// flicker out.
        /// </summary>
        private SpriteBatch ForegroundBatch;
        /// <summary>
        /// Last rumble level sent to the pad, so SetGamePadVibration calls GamePad.SetVibration
        /// only when the level changes.
        /// </summary>
        private int m_Vibration;


        /// <summary>
        /// Fixed queue of MAX_SOUNDS pending sounds. AddSound fills it during collision handling
        /// and PlayGameSoundQueue drains it later in the same Update.
        /// </summary>
        MySoundData[] m_SoundData;

        /// <summary>
        /// Single Random instance behind every myrnd call: spawn positions, speeds, particle spray
        /// and text shake.
        /// </summary>
        Random myrndx = new Random();
        /// <summary>
        /// Background spark particles. CreateParticles keeps them topped up to 250 and removes
        /// those whose delete flag is set; Update and every draw screen use them.
        /// </summary>
        List<Particle> bgparticles = new List<Particle>();
        /// <summary>
        /// Particle objects updated in Update and drawn on every screen. The list is cleared when
        /// the menu is entered and whenever a round starts.
        /// </summary>
        List<Particle> particles = new List<Particle>();
        List<Sprite> sprites = new List<Sprite>();

        public int minval = 1000;

        /// <summary>
        /// Builds the scoreboard and script engine, gives the scoreboard its key arrays and sets
        /// the 480×272 back buffer. Content loading and game state set-up wait for Initialize and
        /// LoadContent.
        /// </summary>
        public Game1()
        {
            MyScoreboard = new Scoreboard();
            scriptEng = new ScriptEngine();
            //keys used for encryptions
            byte[] k1 = new byte[24];
            byte[] k2 = new byte[24];
            // The keys are installed here, before Initialize calls LoadGameData and before any
            // SaveGameData call.
            MyScoreboard.Crypto.SetKeys(k1, k2);


           
            // The engine starts in Arcade. InitilizeGame later passes it to ruleset.SetRules
            // together with the chosen mode, and RepopulateObjects asks it for score-triggered
            // commands.
            scriptEng.Initilize(MyGameData.GameMode.Arcade);

            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Changing these values also needs the literal 480 and 272 bounds updated in the
            // movement, spawning and text-centring code.
            this.graphics.PreferredBackBufferWidth = 480;
            this.graphics.PreferredBackBufferHeight = 272;
        }

        /// <summary>
        /// Starts the asynchronous storage-device picker, then creates audio, arrays, rules and
        /// saved scores, and opens the main menu on the Classic item. base.Initialize then runs
        /// LoadContent, so textures are not loaded yet when OneTimeInitilizeGame runs.
        /// </summary>
        protected override void Initialize()
        {
            Guide.BeginShowStorageDeviceSelector(new AsyncCallback(StorageDeviceSelectorCallback), null);

            OneTimeInitilizeGame();
            m_GameData.menu_num = 0;
            m_GameData.menu_item = MyGameData.GameMainMenuItem.Classic;
            m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
            base.Initialize();
        }

        /// <summary>
        /// Runs when the storage selector finishes. The device is taken only from a completed
        /// result, and _dev stays unchanged otherwise.
        /// </summary>
        private void StorageDeviceSelectorCallback(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                _dev = Guide.EndShowStorageDeviceSelector(result);
            }
        }

        /// <summary>
        /// Loads the font strip, sprite sheet and button images. It registers the three particle
        /// textures under the keys p16, p8 and p4 and the four spark palettes used by Particle.
        /// Both batches share the graphics device.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The font is one row of 8×9 glyph cells starting at the space character; the text
            // helpers index it with (character - 32) * 8.
            myFont = Content.Load<Texture2D>(@"Graphics\font");
            myGameSprites = Content.Load<Texture2D>(@"Graphics\ClusterStormSprites");
            myXboxButtonA = Content.Load<Texture2D>(@"Graphics\xboxControllerButtonA");
            myXboxButtonB = Content.Load<Texture2D>(@"Graphics\xboxControllerButtonB");
            myXboxButtonX = Content.Load<Texture2D>(@"Graphics\xboxControllerButtonX");
            myXboxButtonY = Content.Load<Texture2D>(@"Graphics\xboxControllerButtonY");
            myXboxButtonStart = Content.Load<Texture2D>(@"Graphics\xboxControllerStart2");
            myXboxButtonBack = Content.Load<Texture2D>(@"Graphics\xboxControllerBack2");

            Texture2D tx;

            tx = Content.Load<Texture2D>(@"Graphics\particle16");
            Sprite.AddTexture("p16", tx);

            tx = Content.Load<Texture2D>(@"Graphics\particle8");
            Sprite.AddTexture("p8", tx);

            tx = Content.Load<Texture2D>(@"Graphics\particle4");
            Sprite.AddTexture("p4", tx);

            // Each palette holds three Color values for Particle to use. CreateParticles uses only
            // bluesparks.
            Particle.Palettes["bluesparks"] = new[] { new Color(0, 0, 255, 0), new Color(128, 128, 255, 255), new Color(0, 0, 255, 0) };
            Particle.Palettes["greensparks"] = new[] { new Color(0, 255, 0, 0), new Color(0, 255, 0, 255), new Color(0, 255, 0, 0) };
            Particle.Palettes["yellowsparks"] = new[] { new Color(255, 0, 0, 0), new Color(255, 255, 0, 255), new Color(255, 0, 0, 0) };
            Particle.Palettes["redsparks"] = new[] { new Color(255, 0, 0, 0), new Color(255, 0, 0, 255), new Color(255, 0, 0, 0) };

            BackgroundBatch = new SpriteBatch(graphics.GraphicsDevice);
            ForegroundBatch = new SpriteBatch(graphics.GraphicsDevice);
        }

        protected override void UnloadContent()
        {
         }

        /// <summary>
        /// Saves scoreboard data on shutdown unless the scoreboard already reports GameSaved. The
        /// menu Exit item saves on its own before calling Exit.
        /// </summary>
        protected override void OnExiting(Object sender, ExitingEventArgs args)
        {
            if (MyScoreboard.GameSaved == false)
            {
                MyScoreboard.SaveGameData(_dev);
            }
            base.OnExiting(sender, args);
        }

        /// <summary>
        /// One simulation tick. It reads input if focused, pumps audio, updates the background and
        /// Particle lists, and, while the player is Alive or Ghost, advances every timer, moves and
        /// collides objects, plays queued sounds and respawns pickups. While Dead, the play field
        /// stays frozen on screen.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            int i;
            // Frame time in seconds. Every velocity in this class is in pixels per second and is
            // multiplied by this value.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //get input only if the game is in focus
            if (IsActive == true)
                UpdateInput();

            // The audio engine is pumped every frame, including while the window is inactive, so
            // cues keep playing and finishing.
            m_AudioEngine.Update();

            //delete particles when their timer runs out
            List<Particle> tmp = new List<Particle>();
            // Particle lists keep animating on the menu and credits screens and during play. They
            // freeze only while a game is on the Dead screen.
            if ((m_GameData.gamestatus != MyGameData.GameStatus.Dead ||
                m_GameData.menu_active == MyGameData.GameScreen.MainMenu ||
                m_GameData.menu_active == MyGameData.GameScreen.Credits))
            {
                CreateParticles(elapsed);

                // Deleted particles are gathered first and removed afterwards, because the list
                // cannot be modified inside its own foreach.
                foreach (Particle p in particles)
                {
                    p.Update(elapsed);
                    if (p.delete)
                    {
                        tmp.Add(p);
                    }
                }
                foreach (Particle p in tmp)
                {
                    particles.Remove(p);
                    p.Dispose();
                }
                tmp.Clear();
            }

            if (m_GameData.gamestatus == MyGameData.GameStatus.Alive ||
                m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
            {
                // Bullets move before particles and before collisions, so a bullet added by an
                // exploding grenade or cluster-storm bullet this frame is tested for hits in the
                // same frame.
                UpdateBullets(elapsed);

                UpdateParticles(elapsed);

                // Only Bomber counts the pill down. The remaining time decides how many grenades
                // GameCollisionDetectionCheck awards for it.
                if (m_pill.timer > 0 && m_GameData.game_mode == MyGameData.GameMode.Bomber)
                    m_pill.timer -= elapsed;

                // Each live grenade burns its fuse. One that reaches zero is flagged for removal
                // and explodes through AddBombParticles. Removal happens in CleanupGrenades after
                // the loop so indices stay valid while it runs.
                for (i = 0; i < m_GameData.livegrenades; i++)
                {
                    m_grenade[i].timer -= elapsed;
                    if (m_grenade[i].timer <= 0f)
                    {
                        m_grenade[i].status = 0;
                        AddBombParticles(Convert.ToInt16(m_grenade[i].x), Convert.ToInt16(m_grenade[i].y), m_grenade[i].width, m_grenade[i].height, GAME_SPRITE_LIVE_GRENADE);
                    }
                }
                //cleanup all the exploded grenades
                CleanupGrenades();

                // Rage decays once no kill has refreshed lastragetick for 10 seconds. Each such
                // Update costs one point and moves lastragetick 30 ms forward. The drain therefore
                // settles at about one point per 30 ms of real time, with at most one per Update,
                // until a kill resets the clock.
                if (m_GameData.rage > 0)
                {
                    // TickCount is masked to its low 31 bits here and everywhere it is stored, so
                    // both sides stay non-negative after the system tick counter wraps.
                    int tmptick = (Environment.TickCount & Int32.MaxValue) - m_GameData.lastragetick;
                   
                    if (tmptick > 10000)
                    {
                        m_GameData.rage--;
                        m_GameData.lastragetick += 30;

                    }
                }

                // A running rage effect takes precedence, and the power pill timer is not advanced
                // while it lasts. In the final second of either effect the pad rumbles as a
                // warning, and the end reverts the player sprite and stops the looping cue.
                if (m_GameData.rageeffect > 0)
                {
                    m_GameData.rageeffect -= elapsed;
                    if (m_GameData.rageeffect <= 0f)
                    {
                        TurnOffRage();
                    }
                    else if (m_GameData.rageeffect <= 1f)
                    {
                        SetGamePadVibration(1);
                    }
                }
                else if (m_powerpill.effect > 0)
                {
                    m_powerpill.effect -= elapsed;
                    if (m_powerpill.effect <= 0f)
                    {
                        SetPlayerType(0);
                        TurnPowerupSoundOff();
                    }
                    else if (m_powerpill.effect <= 1f)
                    {
                        SetGamePadVibration(1);
                    }
                }

                // Status 1 means the bomb pickup is on the field and effect is its remaining
                // lifetime, 6 seconds from RepopulateObjects. If a rage pickup expires unclaimed
                // it explodes into rage bullets that can kill the player; other kinds just vanish.
                if (m_bomb.effect > 0 && m_bomb.status == 1)
                {
                    m_bomb.effect -= elapsed;
                    if (m_bomb.effect <= 0f)
                    {
                        m_bomb.status = 0;
                        //hack
                        if (m_bomb.type == GAME_SPRITE_RAGEPOWERUP)
                        {
                            AddBombParticles(Convert.ToInt16(m_bomb.x), Convert.ToInt16(m_bomb.y), m_bomb.width, m_bomb.height, m_bomb.type);
                        }
                    }
                }

                // Status 2 means a picked-up freeze or nuke is still running. When its effect runs
                // out the bomb returns to status 0, and RepopulateObjects can place a new one once
                // its pill counter is also 0.
                if (m_bomb.effect > 0 && m_bomb.status == 2)
                {
                    if (m_bomb.type == GAME_SPRITE_BOMB_FREEZE || m_bomb.type == GAME_SPRITE_BOMB_NUKE)
                    {
                        m_bomb.effect -= elapsed;
                        if (m_bomb.effect <= 0f)
                        {
                            m_bomb.status = 0;
                        }
                    }
                }

                // Grenade pack and extra-life pickups disappear when their on-field lifetime (5
                // and 8 seconds from RepopulateObjects) runs out, and wait for their pill counters
                // to reach 0 again.
                if (m_grenadepack.effect > 0)
                {
                    m_grenadepack.effect -= elapsed;
                    if (m_grenadepack.effect <= 0f)
                    {
                        m_grenadepack.status = 0;
                    }
                }

                if (m_playerup.effect > 0)
                {
                    m_playerup.effect -= elapsed;
                    if (m_playerup.effect <= 0f)
                    {
                        m_playerup.status = 0;
                    }
                }

                m_powerpilltimetick = m_GameData.lasttick;

                // The order matters: sprites move first, then pickups, bullet hits, enemy contact,
                // the sound queue filled by those checks, and finally respawning, which uses the
                // settled player position to keep new pickups away from the player.
                UpdateSprites(elapsed);

                GameCollisionDetectionCheck();

                EnemyBulletCollisionDetection();

                EnemyCollisionDetection();

                //no collisions but possible sounds
                PlayGameSoundQueue();

                RepopulateObjects();
            }
            else if ((m_GameData.menu_active == MyGameData.GameScreen.MainMenu ||
                     m_GameData.menu_active == MyGameData.GameScreen.Credits))
            {
                UpdateSprites(elapsed);
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Plays and frees every active slot in the sound queue. Powerup and rage are started
        /// through GetCue and kept in m_cue so they can be stopped later; the powerup entry is
        /// consumed only while the player is Alive and otherwise waits in its slot. Both set
        /// powerupsoundchannel to 1 to mark a looping cue as playing.
        /// </summary>
        private void PlayGameSoundQueue()
        {
            int i;
            for (i = 0; i < MAX_SOUNDS; i++)
            {
                if (m_SoundData[i].active == true)
                {
                    switch (m_SoundData[i].soundnum)
                    {
                        case GAME_SOUND_PILL:
                            m_SoundBank.PlayCue("pill");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_CRASH:
                            m_SoundBank.PlayCue("crash");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_PLAYERDIE:
                            m_SoundBank.PlayCue("death");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_PLAYERPOWERUP:
                            if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                            {
                                m_cue = m_SoundBank.GetCue("powerup");
                                m_cue.Play();
                                m_SoundData[i].active = false;
                                m_GameData.powerupsoundchannel = 1;
                            }
                            break;
                        case GAME_SOUND_EXPLOSION:
                            m_SoundBank.PlayCue("explosion");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_EXPLOSION2:
                            m_SoundBank.PlayCue("explosion2");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_PING:
                            m_SoundBank.PlayCue("radarping");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_SPAWN:
                            m_SoundBank.PlayCue("bombbeep");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_GRENADEPICKUP:
                            m_SoundBank.PlayCue("grenadepickup");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_PLAYERRAGE:
                            m_cue = m_SoundBank.GetCue("rage");
                            m_cue.Play();
                            m_SoundData[i].active = false;
                            m_GameData.powerupsoundchannel = 1;
                            break;
                        case GAME_SOUND_RAGEPICKUP:
                            m_SoundBank.PlayCue("ragepickup");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_GRENADEPICKUP2:
                            m_SoundBank.PlayCue("grenadepickup2");
                            m_SoundData[i].active = false;
                            break;
                        case GAME_SOUND_PLAYERUP:
                            m_SoundBank.PlayCue("bonuslife");
                            m_SoundData[i].active = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the frames-per-second counter, then draws the menu, the credits or the play
        /// screen, in that priority, from menu_active and game_mode.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            //fps calc
            if (m_GameData.lasttick == 0)
            {
                m_GameData.lasttick = Environment.TickCount & Int32.MaxValue;
                m_GameData.framerate = 0;
            }
            else if (((Environment.TickCount & Int32.MaxValue) - m_GameData.lasttick) >= 1000)
            {
                m_GameData.fps = m_GameData.framerate;
                m_GameData.framerate = 0;
                m_GameData.lasttick = Environment.TickCount & Int32.MaxValue;
                m_gameticks++;
               
            }
            m_GameData.framerate++;

            graphics.GraphicsDevice.Clear(Color.Black);

           if (m_GameData.menu_active == MyGameData.GameScreen.MainMenu)
            {
                DrawMenuMainGame();
            }
            else if (m_GameData.menu_active == MyGameData.GameScreen.Credits)
            {
                DrawCredits();
            }
            else if (m_GameData.game_mode == MyGameData.GameMode.Arcade ||
                     m_GameData.game_mode == MyGameData.GameMode.Bomber ||
                     m_GameData.game_mode == MyGameData.GameMode.Classic ||
                     m_GameData.game_mode == MyGameData.GameMode.Survival)
            {
                DrawGameObjects();
            }
            base.Draw(gameTime);
        }

        /// <summary>
        /// Main-menu and credits input. Keyboard actions fire on the frame a key goes down (Tab on
        /// release), gamepad actions on thumbstick crossings and button presses, and mouse actions
        /// on button release. Starting a game goes through StartGame; Exit saves scoreboard data
        /// and quits.
        /// </summary>
        private void HandleMenuInput(KeyboardState newState, GamePadState currentState, MouseState current_mouse)
        {
            if (newState.IsKeyDown(Keys.Down) && oldState.IsKeyUp(Keys.Down))
            {
                // Down and Up step through the GameMainMenuItem values and stop at Exit and
                // Classic, so the selection does not wrap.
                if (m_GameData.menu_item != MyGameData.GameMainMenuItem.Exit)
                    m_GameData.menu_item++;
            }
            else if (newState.IsKeyDown(Keys.Up) && oldState.IsKeyUp(Keys.Up))
            {
                if (m_GameData.menu_item != MyGameData.GameMainMenuItem.Classic)
                    m_GameData.menu_item--;
            }
            else if (newState.IsKeyDown(Keys.Enter) && oldState.IsKeyUp(Keys.Enter))
            {
                if (m_GameData.menu_item == MyGameData.GameMainMenuItem.Credits)
                {
                    m_GameData.menu_active = MyGameData.GameScreen.Credits;
                }
                else
                {
                    // For Bomber, StartGame does nothing while the Arcade high score is under 150,
                    // so the menu stays put. For the Exit item the check below saves and quits
                    // when StartGame left game_mode at None.
                    StartGame();
                }
                if (m_GameData.game_mode == MyGameData.GameMode.None)
                {
                    if (m_GameData.menu_item == MyGameData.GameMainMenuItem.Exit)
                    {
                        MyScoreboard.SaveGameData(_dev);
                        Exit();
                    }
                }
            }
            else if (newState.IsKeyDown(Keys.Escape) && oldState.IsKeyUp(Keys.Escape))
            {
                if (m_GameData.menu_active == MyGameData.GameScreen.Credits)
                {
                    m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                }
                else if (m_GameData.menu_active == MyGameData.GameScreen.MainMenu)
                {
                    // Escape on the main menu opens the sign-in form. The input buffers are then
                    // blocked so the key that closes the form is not also taken as a menu action.
                    if (!MyScoreboard.IsSignInFormVisible())
                    {
                        MyScoreboard.ShowSignInForm();
                        bClearInputBuffers = true;
                    }

                }
            }
            else if (newState.IsKeyUp(Keys.Tab) && oldState.IsKeyDown(Keys.Tab))
            {
                bMouseLock = !bMouseLock;
            }
            
            //check if gamepad is in use
            if ((currentState.IsConnected == true) && (currentState.PacketNumber != m_PreviousGamePadState.PacketNumber))
            {

                if (m_GameData.menu_active == MyGameData.GameScreen.MainMenu)
                {
                    m_ThumbStickX = currentState.ThumbSticks.Left.X;
                    m_ThumbStickY = currentState.ThumbSticks.Left.Y;

                    // A stick move counts once, on the frame it crosses ±0.5 from the inside.
                    // Holding the stick does not keep scrolling.
                    if ((newState.IsKeyDown(Keys.Down)) ||
                        (currentState.ThumbSticks.Left.Y < -0.5f &&
                        m_PreviousGamePadState.ThumbSticks.Left.Y > -0.5f))
                    {
                        if (m_GameData.menu_item != MyGameData.GameMainMenuItem.Exit)
                            m_GameData.menu_item++;
                    }
                    else if ((newState.IsKeyDown(Keys.Up)) ||
                              (currentState.ThumbSticks.Left.Y > 0.5f &&
                               m_PreviousGamePadState.ThumbSticks.Left.Y < 0.5f))
                    {
                        if (m_GameData.menu_item != MyGameData.GameMainMenuItem.Classic)
                            m_GameData.menu_item--;
                    }

                    // A or Start activates the highlighted item. Starting a game this way switches
                    // play input to the gamepad handler.
                    if (currentState.Buttons.A == ButtonState.Pressed &&
                        m_PreviousGamePadState.Buttons.A == ButtonState.Released ||
                        (currentState.Buttons.Start == ButtonState.Pressed &&
                        m_PreviousGamePadState.Buttons.Start == ButtonState.Released))
                    {
                      
                        if (m_GameData.menu_item == MyGameData.GameMainMenuItem.Credits)
                        {
                            m_GameData.game_mode = m_GameData.MainMenuItemToGameMode(m_GameData.menu_item);
                            m_GameData.menu_active = MyGameData.GameScreen.Credits;
                        }
                        else
                        {
                            StartGame();
                            GameController = GameControllers.GamePad;
                            if (m_GameData.game_mode == MyGameData.GameMode.None)
                            {
                                if (m_GameData.menu_item == MyGameData.GameMainMenuItem.Exit)
                                {
                                    MyScoreboard.SaveGameData(_dev);
                                    Exit();
                                }
                            }
                        }
                    }
                }
                else if (m_GameData.menu_active == MyGameData.GameScreen.Credits)
                {
                    if (currentState.Buttons.B == ButtonState.Pressed)
                    {
                        if (m_PreviousGamePadState.Buttons.B == ButtonState.Released)
                        {
                            m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                        }
                    }
                }
            }

            // With mouse control the highlighted item comes from UpdateMouse hover, and releasing
            // the left button activates it. Releasing the right button leaves the credits screen.
            if (GameController == GameControllers.Mouse)
            {
                if (m_GameData.menu_active == MyGameData.GameScreen.Credits)
                {

                    if (current_mouse.RightButton == ButtonState.Released &&
                        oldMouse.RightButton == ButtonState.Pressed)
                    {
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                    }
                }
                else if (current_mouse.LeftButton == ButtonState.Released &&
                    oldMouse.LeftButton == ButtonState.Pressed)
                {
                    if (m_GameData.menu_item == MyGameData.GameMainMenuItem.Credits)
                    {
                        m_GameData.menu_active = MyGameData.GameScreen.Credits;
                    }
                    else
                    {
                        StartGame();
                        GameController = GameControllers.Mouse;
                        if (m_GameData.game_mode == MyGameData.GameMode.None)
                        {
                            if (m_GameData.menu_item == MyGameData.GameMainMenuItem.Exit)
                            {
                                MyScoreboard.SaveGameData(_dev);
                                Exit();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the play screen for the highlighted mode and resets the round. Bomber stays
        /// locked until the Arcade high score is at least 150, and then nothing changes.
        /// InitilizeGame moves gamestatus from NotPlaying to Alive.
        /// </summary>
        private void StartGame()
        {
            if ((m_GameData.MainMenuItemToGameMode(m_GameData.menu_item) != MyGameData.GameMode.Bomber) ||
               ((m_GameData.MainMenuItemToGameMode(m_GameData.menu_item) == MyGameData.GameMode.Bomber) &&
               MyScoreboard.GetHighscore(m_GameData.GetGameMode(MyGameData.GameMode.Arcade)) >= 150))
            {
                m_GameData.game_mode = m_GameData.MainMenuItemToGameMode(m_GameData.menu_item);
                m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                m_GameData.menu_active = MyGameData.GameScreen.Game;
                InitilizeGame();
            }
        }

        /// <summary>
        /// In-game keyboard and gamepad handling. Keyboard Enter and Escape act on release. The
        /// pad's buttons drive continues, returning to the menu, grenades, rage, slow and fast
        /// movement, and the left stick sets the player's speed.
        /// </summary>
        private void HandleGameInput(KeyboardState newState, GamePadState currentState)
        {
            
           if (newState.IsKeyUp(Keys.Enter) && oldState.IsKeyDown(Keys.Enter))
           {
                // After the final death, Enter restarts the round. InitilizeGame sets Alive, so
                // the continue checks below do not also fire on the same press.
                if (m_GameData.gamestatus == MyGameData.GameStatus.Dead && m_GameData.playerlives == 0)
                {
                    InitilizeGame();
                }
                if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                {
                    // Using a continue takes two presses. The first turns Dead into Ghost,
                    // clearing power and rage effects, the loop sound and movement. The second
                    // spends a life and makes the player solid again by restoring status 1.
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Dead && m_GameData.playerlives > 0)
                    {
                        m_GameData.gamestatus = MyGameData.GameStatus.Ghost;
                        if (m_GameData.powerupsoundchannel >= 0)
                        {
                            TurnPowerupSoundOff();    
                        }
                        
                        m_GameData.rageeffect = 0f;
                        m_powerpill.effect = 0f;
                        m_player.powerup = 0;
                        m_SpriteHorizSpeed = 0;
                        m_SpriteVertSpeed = 0;
                        SetPlayerType(0);
                    }
                    else if (m_GameData.gamestatus == MyGameData.GameStatus.Ghost && m_GameData.playerlives > 0)
                    {
                        m_GameData.playerlives--;
                        m_GameData.gamestatus = MyGameData.GameStatus.Alive;
                        m_player.status = 1;
                    }
                }
            }
            else if (newState.IsKeyUp(Keys.Escape) && oldState.IsKeyDown(Keys.Escape))
            {
                // Leaving mid-game stops any looping power cue first, since nothing else stops it
                // once the play screen is gone.
                if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                {
                    if (m_GameData.powerupsoundchannel != -1)
                    {
                        TurnPowerupSoundOff();
                    }
                    m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                    m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                }
                else if (m_GameData.gamestatus == MyGameData.GameStatus.Dead ||
                            m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
                {
                    m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                    m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                }
            }

            if ((currentState.IsConnected == true) && (currentState.PacketNumber != m_PreviousGamePadState.PacketNumber))
            {
                if (currentState.Buttons.RightShoulder == ButtonState.Released &&
                    m_PreviousGamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    // Fixed time step and vertical sync are flipped together and applied at once.
                    IsFixedTimeStep = !IsFixedTimeStep;
                    graphics.SynchronizeWithVerticalRetrace = !graphics.SynchronizeWithVerticalRetrace;
                    graphics.ApplyChanges();
                }

                if (currentState.Buttons.Back == ButtonState.Released &&
                         m_PreviousGamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                    {
                        if (m_GameData.powerupsoundchannel != -1)
                        {
                            TurnPowerupSoundOff();
                        }
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                        m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                    }
                    else if (m_GameData.gamestatus == MyGameData.GameStatus.Dead ||
                                m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
                    {
                        m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                    }
                }

                // Grenades can be dropped only in Arcade and Bomber and only while Alive.
                // DropLiveGrenade checks stock and free slots.
                if (currentState.Buttons.X == ButtonState.Pressed &&
                         m_PreviousGamePadState.Buttons.X == ButtonState.Released)
                {
                    if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                    {
                        if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                        {
                            DropLiveGrenade();
                        }
                    }
                }

                if (currentState.Buttons.Y == ButtonState.Pressed &&
                         m_PreviousGamePadState.Buttons.Y == ButtonState.Released)
                {
                    if (m_GameData.game_mode == MyGameData.GameMode.Arcade)
                    {
                        if (m_GameData.rage > 0)
                        {
                            if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                            {
                                TurnOnRage();
                            }
                        }
                    }
                }

                // Holding B gives half-speed movement and releasing it restores normal speed. A
                // (or the keyboard A key while the pad is reporting) gives 1.8 times speed.
                if (currentState.Buttons.B == ButtonState.Pressed &&
                         m_PreviousGamePadState.Buttons.B == ButtonState.Released)
                {
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                    {
                        if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                        {
                            m_player.powerup = 1;
                        }
                    }
                }
                else if (currentState.Buttons.B == ButtonState.Released &&
                         m_PreviousGamePadState.Buttons.B == ButtonState.Pressed)
                {
                    m_player.powerup = 0;
                }

                if (currentState.Buttons.Start == ButtonState.Pressed &&
                         m_PreviousGamePadState.Buttons.Start == ButtonState.Released)
                {
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Dead && m_GameData.playerlives == 0)
                    {
                        InitilizeGame();
                    }
                    if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                    {
                        if (m_GameData.gamestatus == MyGameData.GameStatus.Dead && m_GameData.playerlives > 0)
                        {
                            m_GameData.gamestatus = MyGameData.GameStatus.Ghost;
                            if(m_GameData.powerupsoundchannel >= 0)
                            {
                                TurnPowerupSoundOff();
                            }
                            m_GameData.rageeffect = 0f;
                            m_powerpill.effect = 0f;
                            m_player.powerup = 0;
                            m_SpriteHorizSpeed = 0;
                            m_SpriteVertSpeed = 0;
                            SetPlayerType(0);
                        }
                        else if (m_GameData.gamestatus == MyGameData.GameStatus.Ghost && m_GameData.playerlives > 0)
                        {
                            m_GameData.playerlives--;
                            m_GameData.gamestatus = MyGameData.GameStatus.Alive;
                            m_player.status = 1;
                        }
                    }
                }

                if ((currentState.Buttons.A == ButtonState.Pressed &&
                         m_PreviousGamePadState.Buttons.A == ButtonState.Released) ||
                         newState.IsKeyDown(Keys.A))
                {
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                    {
                        if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                        {
                            m_player.powerup = 2;
                        }
                    }
                }
                else if (currentState.Buttons.A == ButtonState.Released &&
                         m_PreviousGamePadState.Buttons.A == ButtonState.Pressed)
                {
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                    {
                        m_player.powerup = 0;
                    }
                }

                // The left stick has a 0.2 dead zone on each axis and scales to ±300 pixels per
                // second; for example X = 0.5 gives 150 and X = 0.1 gives 0. Y is negated because
                // stick-up is positive while screen y grows downward.
                if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                {
                    m_ThumbStickX = currentState.ThumbSticks.Left.X;
                    m_ThumbStickY = currentState.ThumbSticks.Left.Y;

                    if (currentState.ThumbSticks.Left.X < -0.2f)
                        m_SpriteHorizSpeed = currentState.ThumbSticks.Left.X * 300f;
                    else if (currentState.ThumbSticks.Left.X > 0.2f)
                        m_SpriteHorizSpeed = currentState.ThumbSticks.Left.X * 300f;
                    else
                        m_SpriteHorizSpeed = 0;

                    if (currentState.ThumbSticks.Left.Y < -0.2f)
                        m_SpriteVertSpeed = currentState.ThumbSticks.Left.Y * -300f;
                    else if (currentState.ThumbSticks.Left.Y > 0.2f)
                        m_SpriteVertSpeed = currentState.ThumbSticks.Left.Y * -300f;
                    else
                        m_SpriteVertSpeed = 0;
                }
            } // if (currentState.IsConnected == true) ...
        }

        /// <summary>
        /// Reads all three devices once per frame and routes them. Nothing happens while input is
        /// blocked or while the sign-in form is open; otherwise menu input, then play input for the
        /// active controller. The previous states are stored at the end in every case so edge
        /// detection stays correct.
        /// </summary>
        private void UpdateInput()
        {
            KeyboardState newState = Keyboard.GetState();
            GamePadState currentState = GamePad.GetState(PlayerIndex.One);

            MouseState current_mouse = Mouse.GetState();

            //This option prevest a key event from being fired due to menu change
            if (bClearInputBuffers == true)
            {
                // The block lifts only after Enter and the left button are seen up on both this
                // frame and the previous one. No other input is handled on the frame it lifts.
                if (newState.IsKeyUp(Keys.Enter) && oldState.IsKeyUp(Keys.Enter) &&
                    current_mouse.LeftButton == ButtonState.Released && oldMouse.LeftButton == ButtonState.Released)
                {
                    bClearInputBuffers = false;
                }
            }
            else
            {
                //check if the sign in form is visable
                if (MyScoreboard.IsSignInFormVisible() == false)
                {
                    //handle input for menu
                    if (m_GameData.menu_active != MyGameData.GameScreen.Game)
                    {
                        HandleMenuInput(newState, currentState, current_mouse);
                    }
                    //handle input for game play
                    if (bClearInputBuffers == false)
                    {
                        if (GameController == GameControllers.Mouse)
                        {
                            UpdateMouse(current_mouse, newState);
                        }
                        else
                        {
                            HandleGameInput(newState, currentState);
                        }
                    }
                } //if (MyScoreboard.IsSignInFormVisible() == false)
            }
            
            oldState = newState; // Set the new state as the old state for next time
            m_PreviousGamePadState = currentState;
            oldMouse = current_mouse;
        }

        /// <summary>
        /// Mouse control for menus and play. Outside play it sets the hovered menu item and handles
        /// continue, restart and exit clicks. While Alive it places the player at the cursor, drops
        /// grenades and starts rage on button release, and toggles the time step and mouse lock.
        /// </summary>
        protected void UpdateMouse(MouseState current_mouse, KeyboardState newState)
        {
            int x, y;

            x = current_mouse.X;
            y = current_mouse.Y;

            // The clamped values are used only to warp the cursor when the lock is on. mouseX and
            // mouseY below keep the raw position.
            if (x < 0)
                x = 0;
            else if (x >= 480)
                x = 479;

            if (y < 0)
                y = 0;
            else if (y >= 272)
                y = 271;

            if (x != current_mouse.X || y != current_mouse.Y)
            {
                if (bMouseLock == true)
                {
                    Mouse.SetPosition(x, y);
                }
            }

            mouseX = current_mouse.X;
            mouseY = current_mouse.Y;

            // Hover selection changes only when the cursor moved, so keyboard selection is not
            // overridden by a still mouse. The bands follow the menu rows drawn at y 60, 70, 80,
            // 90, 100 and 115; a cursor in the gaps between bands keeps the current item.
            if (m_GameData.menu_active == MyGameData.GameScreen.MainMenu && (current_mouse.X != oldMouse.X || current_mouse.Y != oldMouse.Y))
            {
                if (mouseY <= 67)
                {
                    m_GameData.menu_item = MyGameData.GameMainMenuItem.Classic;
                }
                else if (mouseY >= 71 && mouseY <= 77)
                {
                    m_GameData.menu_item = MyGameData.GameMainMenuItem.Arcade;
                }
                else if (mouseY >= 81 && mouseY <= 87)
                {
                    m_GameData.menu_item = MyGameData.GameMainMenuItem.Survival;
                }
                else if (mouseY >= 91 && mouseY <= 97)
                {
                    m_GameData.menu_item = MyGameData.GameMainMenuItem.Bomber;
                }
                else if (mouseY >= 101 && mouseY <= 107)
                {
                    m_GameData.menu_item = MyGameData.GameMainMenuItem.Credits;
                }
                else  if(mouseY >=116)
                {
                    m_GameData.menu_item = MyGameData.GameMainMenuItem.Exit;
                }
                
            }
            else if (m_GameData.gamestatus == MyGameData.GameStatus.Dead ||
                     m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
            {
                // Arcade and Bomber have continues. A left click turns Dead into Ghost, then a
                // second click spends a life, and with no lives left it restarts. A right click on
                // the final death screen returns to the menu.
                if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                {
                    if (current_mouse.LeftButton == ButtonState.Released &&
                           oldMouse.LeftButton == ButtonState.Pressed)
                    {
                        if (m_GameData.gamestatus == MyGameData.GameStatus.Dead && m_GameData.playerlives > 0)
                        {
                            m_GameData.gamestatus = MyGameData.GameStatus.Ghost;
                            if (m_GameData.powerupsoundchannel >= 0)
                            {
                                TurnPowerupSoundOff();
                            }
                            m_GameData.rageeffect = 0f;
                            m_powerpill.effect = 0f;
                            m_player.powerup = 0;
                            SetPlayerType(0);
                        }
                        else if (m_GameData.gamestatus == MyGameData.GameStatus.Ghost && m_GameData.playerlives > 0)
                        {
                            m_GameData.playerlives--;
                            m_GameData.gamestatus = MyGameData.GameStatus.Alive;
                            m_player.status = 1;
                            mouseX = Convert.ToInt32(m_player.x);
                            mouseY = Convert.ToInt32(m_player.y);
                            // The cursor is moved onto the player before play resumes. Otherwise
                            // the next frame would snap the player to wherever the cursor sat
                            // during the death screen.
                            Mouse.SetPosition(mouseX, mouseY);
                        }
                        else if (m_GameData.menu_active == MyGameData.GameScreen.Game &&
                            m_GameData.playerlives == 0 &&
                            (m_GameData.gamestatus == MyGameData.GameStatus.Ghost ||
                            m_GameData.gamestatus == MyGameData.GameStatus.Dead))
                        {
                            InitilizeGame();
                        }
                    }
                    else if (current_mouse.RightButton == ButtonState.Released &&
                            oldMouse.RightButton == ButtonState.Pressed &&
                            m_GameData.gamestatus == MyGameData.GameStatus.Dead &&
                            m_GameData.playerlives == 0)
                    {
                        m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                    }
                }
                else
                {
                    // Classic and Survival have no continues. A left click restarts the round and
                    // a right click returns to the menu.
                    if (current_mouse.LeftButton == ButtonState.Released &&
                           oldMouse.LeftButton == ButtonState.Pressed)
                    {
                        InitilizeGame();
                    }
                    else if (current_mouse.RightButton == ButtonState.Released &&
                            oldMouse.RightButton == ButtonState.Pressed)
                    {
                        m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                    }
                }
            }
            else if (m_GameData.gamestatus == MyGameData.GameStatus.Alive && m_player.status == 1)
            {
                if (mouseX >= 1 || mouseX <= 480)
                {
                    // Under mouse control the player's top-left corner follows the cursor
                    // directly, with no speed limit. UpdateSprites then clamps it inside the
                    // field.
                    m_player.x = mouseX;
                }
                if (mouseY >= 1 || mouseY <= 272)
                {
                    m_player.y = mouseY;
                }

                if (newState.IsKeyUp(Keys.Escape) && oldState.IsKeyDown(Keys.Escape))
                {
                    if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                    {
                        if (m_GameData.powerupsoundchannel != -1)
                        {
                            TurnPowerupSoundOff();
                        }
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                        m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                    }
                    else if (m_GameData.gamestatus == MyGameData.GameStatus.Dead ||
                                m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
                    {
                        m_GameData.gamestatus = MyGameData.GameStatus.NotPlaying;
                        m_GameData.menu_active = MyGameData.GameScreen.MainMenu;
                    }
                }

                //fire a live grenade
                if (current_mouse.RightButton == ButtonState.Released &&
                    oldMouse.RightButton == ButtonState.Pressed)
                {
                    // A right click starts rage, only in Arcade and only with stored rage.
                    if (m_GameData.game_mode == MyGameData.GameMode.Arcade &&
                        m_GameData.rage > 0 &&
                        m_GameData.gamestatus == MyGameData.GameStatus.Alive)
                    {
                        TurnOnRage();
                    }
                }
                if (current_mouse.LeftButton == ButtonState.Released &&
                    oldMouse.LeftButton == ButtonState.Pressed)
                {
                    if (m_GameData.game_mode == MyGameData.GameMode.Arcade || m_GameData.game_mode == MyGameData.GameMode.Bomber)
                    {
                        DropLiveGrenade();
                    }
                }

                if (newState.IsKeyUp(Keys.OemTilde) && oldState.IsKeyDown(Keys.OemTilde))
                {
                    IsFixedTimeStep = !IsFixedTimeStep;
                    graphics.SynchronizeWithVerticalRetrace = !graphics.SynchronizeWithVerticalRetrace;
                    graphics.ApplyChanges();
                }
                else if (newState.IsKeyUp(Keys.Tab) && oldState.IsKeyDown(Keys.Tab))
                {
                    bMouseLock = !bMouseLock;
                }
            }
        }

        /// <summary>
        /// Returns a random integer from min to max with both ends included, unlike Random.Next
        /// whose upper bound is excluded; for example myrnd(0, 6) yields one of seven values. When
        /// max is not above min it returns min.
        /// </summary>
        public int myrnd(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            else
            {
                return myrndx.Next(min, max + 1);
            }
        }

        /// <summary>
        /// One-time set-up run from Initialize: it creates the audio engine and banks, chooses the
        /// gamepad if one is connected, allocates the object arrays and sound queue, builds the
        /// rule set and loads scoreboard data. It then opens sign-in when no user name or tag is
        /// stored, and signs in automatically otherwise.
        /// </summary>
        private void OneTimeInitilizeGame()
        {
            //audio
            m_AudioEngine = new AudioEngine(@"Content\Audio\ClusterStorm.xgs");
            m_WaveBank = new WaveBank(m_AudioEngine, @"Content\Audio\Wave Bank.xwb");
            m_SoundBank = new SoundBank(m_AudioEngine, @"Content\Audio\Sound Bank.xsb");

            //find controller
            if (GamePad.GetState(PlayerIndex.One).IsConnected == true)
            {
                GameController = GameControllers.GamePad;
            }

            m_enemy = new MySpriteData[MAX_ENEMIES];
            m_particle = new MySpriteData[MAX_PARTICLES];
            m_bullet = new MySpriteData[MAX_BULLETS];
            m_grenade = new MySpriteData[MAX_GRENADES];
            m_SoundData = new MySoundData[MAX_SOUNDS];

            m_GameData = new MyGameData();
            m_GameData.ruleset = new MyRuleSet();
            m_GameData.ruleset.InitilizeGameRules();
            // collision = 1 selects the rectangle-overlap branch in every collision method; any
            // other value uses the radius-based circle tests.
            m_GameData.collision = 1;
            MyScoreboard.LoadGameData(_dev);
            if (MyScoreboard.UserName == "" || MyScoreboard.Tag == "")
            {
                MyScoreboard.ShowSignInForm();
                // Input stays blocked until Enter and the left button are released, so keys used
                // in the sign-in form do not drive the menu.
                bClearInputBuffers = true;

            }
            else
            {
                MyScoreboard.AutoSignIn();
            }
        }

        /// <summary>
        /// Moves every live bullet. Bullets that leave the field are flagged, and fused bullets run
        /// down their timers. All flagged bullets are removed together by CleanupBullets at the
        /// end.
        /// </summary>
        private void UpdateBullets(float elapsed)
        {
            int i;

            // The bound is reread each iteration, so bullets appended by a bursting cluster-storm
            // bullet are moved in this same pass.
            for (i = 0; i < m_GameData.bullets; i++)
            {
                m_bullet[i].x += (m_bullet[i].vx * elapsed);
                m_bullet[i].y += (m_bullet[i].vy * elapsed);

                if (m_bullet[i].x < 0 || m_bullet[i].x >= 480)
                {
                    m_bullet[i].status = 0;
                }
                else if (m_bullet[i].y < 0 || m_bullet[i].y >= 272)
                {
                    m_bullet[i].status = 0;
                }
                
                // A cluster-storm bullet whose fuse ends bursts into the 16-bullet cluster ring at
                // its position. Cluster bullets themselves have no fuse branch here and last until
                // they leave the field.
                if (m_bullet[i].type == GAME_SPRITE_BULLET_CLUSTERSTORM)
                {
                    m_bullet[i].timer -= elapsed;
                    if (m_bullet[i].timer <= 0f)
                    {
                        m_bullet[i].status = 0;
                        AddBombParticles(Convert.ToInt16(m_bullet[i].x), Convert.ToInt16(m_bullet[i].y), m_bullet[i].width, m_bullet[i].height, GAME_SPRITE_BOMB_CLUSTER);
                    }
                }
                else if (m_bullet[i].type == GAME_SPRITE_BULLET_GRENADE_SAFE ||
                         m_bullet[i].type == GAME_SPRITE_BULLET_GRENADE_HURT ||
                         m_bullet[i].type == GAME_SPRITE_BULLET_ENEMYBOMB )
                {
                    m_bullet[i].timer -= elapsed;
                    if (m_bullet[i].timer <= 0f)
                    {
                        m_bullet[i].status = 0;
                    }
                }
            }
            //cleanup all the dead bullets
            CleanupBullets();
        }

        /// <summary>
        /// Moves every live sprite particle and kills those leaving the field. For the three fading
        /// families it swaps the sprite as life runs down, from stage 1 (2 s or more) to stage 2
        /// (1–2 s) to stage 3 (under 1 s). It then slows each particle slightly, and
        /// CleanupParticles removes the dead ones.
        /// </summary>
        private void UpdateParticles(float elapsed)
        {
            int i = 0;
            for (i = 0; i < m_GameData.particles; i++)
            {
                m_particle[i].x += (m_particle[i].vx * elapsed);
                m_particle[i].y += (m_particle[i].vy * elapsed);


                if (m_particle[i].x < 0 || m_particle[i].x >= 480)
                {
                    m_particle[i].status = 0;
                }
                else if (m_particle[i].y < 0 || m_particle[i].y >= 272)
                {
                    m_particle[i].status = 0;
                }
                
                if (m_particle[i].type == GAME_SPRITE_PARTICLE_ENEMY1 ||
                    m_particle[i].type == GAME_SPRITE_PARTICLE_ENEMY2 ||
                    m_particle[i].type == GAME_SPRITE_PARTICLE_ENEMY3)
                {
                    m_particle[i].timer -= elapsed;
                    if (m_particle[i].timer <= 0f)
                    {
                        m_particle[i].status = 0;
                    }
                    else if (m_particle[i].timer < 1f)
                    {
                        m_particle[i].type = GAME_SPRITE_PARTICLE_ENEMY3;
                    }
                    else if (m_particle[i].timer < 2f)
                    {
                        m_particle[i].type = GAME_SPRITE_PARTICLE_ENEMY2;
                    }
                    else
                    {
                        m_particle[i].type = GAME_SPRITE_PARTICLE_ENEMY1;
                    }
                }
                else if (m_particle[i].type == GAME_SPRITE_GRENADE_PARTICLE3 ||
                    m_particle[i].type == GAME_SPRITE_GRENADE_PARTICLE2 ||
                    m_particle[i].type == GAME_SPRITE_GRENADE_PARTICLE1)
                {
                    m_particle[i].timer -= elapsed;
                    if (m_particle[i].timer <= 0f)
                    {
                        m_particle[i].status = 0;
                    }
                    else if (m_particle[i].timer < 1f)
                    {
                        m_particle[i].type = GAME_SPRITE_GRENADE_PARTICLE3;
                    }
                    else if (m_particle[i].timer < 2f)
                    {
                        m_particle[i].type = GAME_SPRITE_GRENADE_PARTICLE2;
                    }
                    else
                    {
                        m_particle[i].type = GAME_SPRITE_GRENADE_PARTICLE1;
                    }
                }

                else if (m_particle[i].type == GAME_SPRITE_CLUSTER_PARTICLE3 ||
                    m_particle[i].type == GAME_SPRITE_CLUSTER_PARTICLE2 ||
                    m_particle[i].type == GAME_SPRITE_CLUSTER_PARTICLE1)
                {
                    m_particle[i].timer -= elapsed;
                    if (m_particle[i].timer <= 0f)
                    {
                        m_particle[i].status = 0;
                    }
                    else if (m_particle[i].timer < 1f)
                    {
                        m_particle[i].type = GAME_SPRITE_CLUSTER_PARTICLE3;
                    }
                    else if (m_particle[i].timer < 2f)
                    {
                        m_particle[i].type = GAME_SPRITE_CLUSTER_PARTICLE2;
                    }
                    else
                    {
                        m_particle[i].type = GAME_SPRITE_CLUSTER_PARTICLE1;
                    }
                }
            // Each frame pulls each velocity component 0.1 px/s toward zero and stops it at zero
            // rather than letting it overshoot. At 60 frames per second a particle launched at 150
            // px/s loses only about 6 px/s per second.
            if (m_particle[i].vx > 0f)
            {
                m_particle[i].vx -= 0.1f;
                if (m_particle[i].vx < 0f)
                {
                    m_particle[i].vx = 0f;
                }
            }
            else if (m_particle[i].vx < 0f)
            {
                m_particle[i].vx += 0.1f;
                if (m_particle[i].vx > 0f)
                {
                    m_particle[i].vx = 0f;
                }
            }
            
            if (m_particle[i].vy > 0f)
            {
                m_particle[i].vy -= 0.1f;
                if (m_particle[i].vy < 0f)
                {
                    m_particle[i].vy = 0f;
                }
            }
            else if (m_particle[i].vy < 0f)
            {
                m_particle[i].vy += 0.1f;
                if (m_particle[i].vy > 0f)
                {
                    m_particle[i].vy = 0f;
                }
            }
            }
            
                //cleanup all the dead particles
            CleanupParticles();
        }


        /// <summary>
        /// Moves the player by speed mode and runs each enemy's timed state machine. A frame change
        /// happens when its timer expires, and only the moving frames advance position. Enemies
        /// bounce off the field edges and the player is clamped inside the field. A running freeze
        /// bomb scales all enemy movement to a quarter.
        /// </summary>
        private void UpdateSprites(float elapsed)
        {
            int i;
            int max_x;
            int min_x;
            int max_y;
            int min_y;
            float DeltaFactor = 1f;

            if (m_bomb.type == GAME_SPRITE_BOMB_FREEZE && m_bomb.effect > 0f && m_bomb.status == 2)
            {
                DeltaFactor = 1/4f;
            }

            if (m_GameData.gamestatus == MyGameData.GameStatus.Alive)
            {
                // Speed mode 1 halves the stick speed and mode 2 multiplies it by 1.8, so full
                // stick gives 150 or 540 px/s instead of 300.
                if (m_player.powerup == 1)
                {
                    m_player.x += (m_SpriteHorizSpeed / 2) * elapsed;
                    m_player.y += (m_SpriteVertSpeed / 2) * elapsed;
                }
                else if (m_player.powerup == 2)
                {
                    m_player.x += (m_SpriteHorizSpeed * 1.8f) * elapsed;
                    m_player.y += (m_SpriteVertSpeed * 1.8f) * elapsed;
                }
                else
                {
                    m_player.x += (m_SpriteHorizSpeed) * elapsed;
                    m_player.y += (m_SpriteVertSpeed) * elapsed;
                }
            }

            max_x = 480 - m_player.width;
            min_x = 0;
            max_y = 272 - m_player.height;
            min_y = 0;

            int countBlockers = 0;
            //movement
            for (i = 0; i < m_GameData.gameenemies; i++)
            {
                // Blockers, gen-blockers, enemy bombs, baby spawns and hives change frame on a
                // timer. Plain enemies go to the final else and simply drift.
                if (m_enemy[i].type == GAME_SPRITE_BLOCKER ||
                    m_enemy[i].type == GAME_SPRITE_SMARTBLOCKER ||
                    m_enemy[i].type == GAME_SPRITE_GENBLOCKER ||
                    m_enemy[i].type == GAME_SPRITE_ENEMYBOMB ||
                    m_enemy[i].type == GAME_SPRITE_BABY_SPAWN ||
                    m_enemy[i].type == GAME_SPRITE_HIVE)
                {
                    // Counts smart blockers reached so far in array order. From the second one
                    // onward some of them pick their chase axis at random, so several smart
                    // blockers do not all line up on the player.
                    if (m_enemy[i].type == GAME_SPRITE_SMARTBLOCKER)
                    {
                        countBlockers++;
                    }

                    m_enemy[i].timer -= elapsed;
                    if (m_enemy[i].timer <= 0f)
                    {
                        // Enemy bomb cycle: it travels, stops for 2 s, arms for 1 s with a beep,
                        // then explodes into harmful bullets and is flagged for removal.
                        if (m_enemy[i].frame == GAME_SPRITE_ENEMYBOMB)
                        {
                            m_enemy[i].frame = GAME_SPRITE_ENEMYBOMB_STOPPED;
                            m_enemy[i].timer = 2f;
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_ENEMYBOMB_STOPPED)
                        {
                            m_enemy[i].frame = GAME_SPRITE_ENEMYBOMB_ARM;
                            m_enemy[i].timer = 1f;
                            AddSound(GAME_SOUND_SPAWN);
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_ENEMYBOMB_ARM)
                        {
                            AddBombParticles(Convert.ToInt16(m_enemy[i].x), Convert.ToInt16(m_enemy[i].y), m_enemy[i].width, m_enemy[i].height, m_enemy[i].type);
                            m_enemy[i].status = 0;
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_BABY_SPAWN)
                        {
                            if (m_enemy[i].effect > 0f)
                            {
                                m_enemy[i].effect -= elapsed;
                                if (m_enemy[i].effect <= 0f)
                                {
                                    m_enemy[i].type = GAME_SPRITE_GENBLOCKER;
                                    m_enemy[i].frame = GAME_SPRITE_GENBLOCKER_STOPPED;
                                    // myrnd returns an int, so dividing by 60 truncates to whole
                                    // seconds: 120–480 gives 2 to 8 s, and 8 only for exactly 480.
                                    m_enemy[i].timer = myrnd(120, 480) / 60;
                                    m_enemy[i].width = this.SpritePosLookup(m_enemy[i].frame).Width;
                                    m_enemy[i].height = this.SpritePosLookup(m_enemy[i].frame).Height;
                                    m_enemy[i].x -= 2;
                                    m_enemy[i].y -= 2;
                                    if (m_enemy[i].x < 0)
                                    {
                                        m_enemy[i].x = 0;
                                    }
                                    if (m_enemy[i].y < 0)
                                    {
                                        m_enemy[i].y = 0;
                                    }
                                    m_enemy[i].effect = 1;
                                }

                            }
                            else
                            {
                                m_enemy[i].effect = 1;
                                m_enemy[i].timer = 3;
                            }
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_HIVE)
                        {
                            m_enemy[i].frame = GAME_SPRITE_HIVE_SPAWN;
                            m_enemy[i].timer = 1f;
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_HIVE_SPAWN)
                        {
                            this.AddEnemySpawn(i, GAME_SPRITE_BABY_SPAWN);
                            m_enemy[i].frame = m_enemy[i].type;
                            m_enemy[i].timer = this.myrnd(180, 300) / 60;
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_BLOCKER)
                        {
                            m_enemy[i].frame = GAME_SPRITE_BLOCKER_STOPPED;
                            m_enemy[i].timer = 3f;
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_SMARTBLOCKER_STOPPED)
                        {
                            AddSound(GAME_SOUND_PING);
                            m_enemy[i].frame = GAME_SPRITE_SMARTBLOCKER;
                            m_enemy[i].timer = 3f;

                            float dx = (m_player.x - m_enemy[i].x);
                            float dy = (m_player.y - m_enemy[i].y);
                            float tmpdx = dx;
                            float tmpdy = dy;
                            float tmpvx, time;
                            if (tmpdx < 0)
                                tmpdx *= -1;
                            if (tmpdy < 0)
                                tmpdy *= -1;

                            // While the player is a ghost there is nothing to chase, so the smart
                            // blocker turns 90 degrees and wanders for 6 to 16 s.
                            if (m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
                            {
                                tmpvx = m_enemy[i].vx;
                                m_enemy[i].vx = m_enemy[i].vy;
                                m_enemy[i].vy = tmpvx;

                                m_enemy[i].timer = myrnd(6, 16);

                            }
                            else
                            {
                                if (tmpdx > tmpdy || (countBlockers > 1 && myrnd(0, 2) == 1))
                                {
                                    tmpvx = m_enemy[i].vx;
                                    if (m_enemy[i].vx == 0)
                                    {
                                        m_enemy[i].vx = m_enemy[i].vy;
                                        m_enemy[i].vy = 0;
                                        tmpvx = m_enemy[i].vx;
                                    }
                                    if (dx < 0 && m_enemy[i].vx > 0)
                                    {
                                        m_enemy[i].vx *= -1;
                                    }
                                    else if (dx > 0 && m_enemy[i].vx < 0)
                                    {
                                        m_enemy[i].vx *= -1;
                                    }

                                    if (tmpvx < 0)
                                    {
                                        tmpvx *= -1;
                                    }

                                    // The elapsed factors cancel, leaving distance / speed. For
                                    // example a 120 px gap at 60 px/s gives 2 s of travel before
                                    // the next pause.
                                    time = (tmpdx / (tmpvx * elapsed)) * elapsed;

                                    m_enemy[i].timer = time;
                                }
                                else
                                {
                                    tmpvx = m_enemy[i].vy;
                                    if (m_enemy[i].vy == 0)
                                    {
                                        m_enemy[i].vy = m_enemy[i].vx;
                                        m_enemy[i].vx = 0;
                                        tmpvx = m_enemy[i].vy;
                                    }
                                    if (dy < 0 && m_enemy[i].vy > 0)
                                    {
                                        m_enemy[i].vy *= -1;
                                    }
                                    else if (dy > 0 && m_enemy[i].vy < 0)
                                    {
                                        m_enemy[i].vy *= -1;
                                    }

                                    if (tmpvx < 0)
                                    {
                                        tmpvx *= -1;
                                    }

                                    time = (tmpdy / (tmpvx * elapsed)) * elapsed;

                                    m_enemy[i].timer = time;
                                }
                            }
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_SMARTBLOCKER)
                        {
                            m_enemy[i].frame = GAME_SPRITE_SMARTBLOCKER_STOPPED;
                            m_enemy[i].timer = 3f;
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_GENBLOCKER)
                        {
                            m_enemy[i].frame = GAME_SPRITE_GENBLOCKER_STOPPED;
                            m_enemy[i].timer = 3f;
                            float tmpvx = m_enemy[i].vx;
                            m_enemy[i].vx = m_enemy[i].vy;
                            m_enemy[i].vy = tmpvx;

                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_GENBLOCKER_STOPPED)
                        {
                            if (m_enemy[i].effect == 1)
                            {
                                m_enemy[i].frame = GAME_SPRITE_GENBLOCKER;
                                m_enemy[i].timer = myrnd(180, 480) / 60;
                                m_enemy[i].effect = 0;
                            }
                            else
                            {
                                m_enemy[i].frame = GAME_SPRITE_GENBLOCKER_SPAWN;
                                m_enemy[i].timer = 3f;
                            }
                        }
                        else if (m_enemy[i].frame == GAME_SPRITE_GENBLOCKER_SPAWN)
                        {
                            AddEnemySpawn(i, GAME_SPRITE_ENEMY);
                            AddSound(GAME_SOUND_SPAWN);
                            m_enemy[i].frame = GAME_SPRITE_GENBLOCKER;
                            m_enemy[i].timer = myrnd(180, 480) / 60;
                        }
                        else if (m_enemy[i].type != GAME_SPRITE_SMARTBLOCKER) //sprite 7
                        {
                            float tmpvx = m_enemy[i].vx;
                            m_enemy[i].vx = m_enemy[i].vy;
                            m_enemy[i].vy = tmpvx;

                            m_enemy[i].timer = myrnd(180, 480) / 60;
                            m_enemy[i].frame = m_enemy[i].type;
                        }
                    }
                    // Only moving frames advance. A baby spawn moves only while effect is 0,
                    // before it stops to grow.
                    if (m_enemy[i].frame == GAME_SPRITE_BLOCKER //are blockers
                     || m_enemy[i].frame == GAME_SPRITE_GENBLOCKER
                     || m_enemy[i].frame == GAME_SPRITE_SMARTBLOCKER
                     || (m_enemy[i].frame == GAME_SPRITE_BABY_SPAWN && m_enemy[i].effect == 0) //the baby spawn goes into their own mode
                     || m_enemy[i].frame == GAME_SPRITE_ENEMYBOMB)
                    {
                        m_enemy[i].x += (m_enemy[i].vx * elapsed) * DeltaFactor;
                        m_enemy[i].y += (m_enemy[i].vy * elapsed) * DeltaFactor;
                    }
                }
                else
                {
                    m_enemy[i].x += (m_enemy[i].vx * elapsed) * DeltaFactor;
                    m_enemy[i].y += (m_enemy[i].vy * elapsed) * DeltaFactor;
                }

                max_x = 480;
                min_x = 0;
                max_y = 272;
                min_y = 0;
                // An enemy crossing an edge has that velocity component reversed and is pushed
                // back inside, so it bounces instead of leaving the 480×272 field.
                if ((m_enemy[i].x + m_enemy[i].width) > max_x)
                {
                    m_enemy[i].vx *= -1;
                    m_enemy[i].x = max_x - m_enemy[i].width;
                }
                else if (m_enemy[i].x < min_x)
                {
                    m_enemy[i].vx *= -1;
                    m_enemy[i].x = min_x;
                }

                if ((m_enemy[i].y + m_enemy[i].height) > max_y)
                {
                    m_enemy[i].vy *= -1;
                    m_enemy[i].y = max_y - m_enemy[i].width;
                }
                else if (m_enemy[i].y < min_y)
                {
                    m_enemy[i].vy *= -1;
                    m_enemy[i].y = min_y;
                }
            }

            // The player is clamped after all movement so its whole sprite stays on screen. The
            // bound depends on the current sprite size, which changes with power and rage.
            max_x = 480 - m_player.width;
            max_y = 272 - m_player.height;

            if (m_player.x > max_x)
            {
                m_player.x = max_x;
            }
            else if (m_player.x < min_x)
            {
                m_player.x = min_x;
            }
            if (m_player.y > max_y)
            {
                m_player.y = max_y;
            }
            else if (m_player.y < min_y)
            {
                m_player.y = min_y;
            }
        }

        /// <summary>
        /// Removes flagged particles without keeping order. The last live entry is copied into the
        /// hole, the count shrinks, and the same index is checked again. For example with 5 live
        /// and index 1 dead, entry 4 moves to index 1 and index 1 is re-examined. CleanupBullets,
        /// CleanupGrenades and CleanupEnemies work the same way.
        /// </summary>
        private void CleanupParticles()
        {
            for (int i = 0; i < m_GameData.particles; i++)
            {
                if (m_particle[i].status == 0)
                {
                    if (i + 1 < m_GameData.particles)
                    {
                        m_GameData.particles--;
                        m_particle[i] = m_particle[m_GameData.particles];
                        i--;
                    }
                    else
                    {
                        m_GameData.particles--;
                    }
                }
            }
        }

        private void CleanupBullets()
        {
            for (int i = 0; i < m_GameData.bullets; i++)
            {
                if (m_bullet[i].status == 0)
                {
                    if (i + 1 < m_GameData.bullets)
                    {
                        m_GameData.bullets--;
                        m_bullet[i] = m_bullet[m_GameData.bullets];
                        i--;
                    }
                    else
                    {
                        m_GameData.bullets--;
                    }
                }
            }
        }

        private void CleanupGrenades()
        {
            for (int i = 0; i < m_GameData.livegrenades; i++)
            {
                if (m_grenade[i].status == 0)
                {
                    if (i + 1 < m_GameData.livegrenades)
                    {
                        m_GameData.livegrenades--;
                        m_grenade[i] = m_grenade[m_GameData.livegrenades];
                        i--;
                    }
                    else
                    {
                        m_GameData.livegrenades--;
                    }
                }
            }
        }

        /// <summary>
        /// Gives title text a random flicker. A colour is picked first, then a position. Outcomes
        /// 0–4 of seven reset the colour to White, set x to -1 (centred by the text helpers) and
        /// keep y. Outcome 5 jitters by up to twice the shake amount, and outcome 6 by up to the
        /// shake amount, keeping the first colour, which may be Black and so invisible under
        /// additive blending.
        /// </summary>
        protected void ShakeText(ref int x, ref int y, ref Color c, int shakex, int shakey)
        {
            c = Color.White;
            int z = myrnd(0, 6);
            switch (z)
            {
                case 0:
                    c = Color.White;
                    break;
                case 1:
                    c = Color.Blue;
                    break;
                case 2:
                    c = Color.Red;
                    break;
                case 3:
                case 4:
                case 6:
                    c = Color.Black;
                    break;
                case 5:
                    c = Color.DarkGray;
                    break;
            }
            int miny = 0;
            int minx = 0;
            z = myrnd(0, 6);
            switch (z)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    minx = -1;
                    miny = y;
                    c = Color.White;
                    break;
                case 5:
                    minx = myrnd(x - (shakex * 2), x + (shakex * 2));
                    miny = myrnd(y - (shakey * 2), y + (shakey * 2));
                    break;
                case 6:
                    minx = myrnd(x - shakex, x + shakex);
                    miny = myrnd(y - shakey, y + shakey);
                    break;
            }
            x = minx;
            y = miny;
        }

        /// <summary>
        /// Draws the main menu over the background particles and wandering enemies. On the first
        /// draw after a game it clears the round's score, enemies, mode and particles, so leaving a
        /// game finishes resetting here. It also keeps at least ten enemies on screen, highlights
        /// the current item, shows the Bomber lock and signed-in name, and shakes the title.
        /// </summary>
        protected void DrawMenuMainGame()
        {
            if (m_GameData.game_mode != MyGameData.GameMode.None)
            {
                m_GameData.playerpills = 0;
                m_GameData.gameenemies = 0;
                m_GameData.game_mode = MyGameData.GameMode.None;
                particles.Clear();
            }

            int i;

            int x = 205;
            int y = 60;

            ForegroundBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            foreach (Particle p in bgparticles)
            {
                p.Draw(ForegroundBatch);
            }

            foreach (Particle p in particles)
            {
                p.Draw(ForegroundBatch);
            }

            // When fewer than ten enemies remain, 13 regular enemies and 2 blockers are added.
            // AddEnemy scatters them across the whole width because the menu is active.
            if (m_GameData.gameenemies < 10)
            {
                for (i = 0; i < 13; i++)
                {
                    AddEnemy(GAME_SPRITE_ENEMY);
                }

                this.AddEnemy(GAME_SPRITE_BLOCKER);
                this.AddEnemy(GAME_SPRITE_BLOCKER);
            }

            for (i = 0; i < m_GameData.gameenemies; i++)
            {
                if (m_enemy[i].status > 0)
                {
                    ForegroundBatch.Draw(myGameSprites,
                                new Rectangle(Convert.ToInt16(m_enemy[i].x), Convert.ToInt16(m_enemy[i].y), m_enemy[i].width, m_enemy[i].height),
                                SpritePosLookup(m_enemy[i].frame),
                                Color.White);
                }
            }

            for(i=0;i<4;i++)
            {
                // Bomber (row 3) is drawn in dark red with a lock notice while the Arcade high
                // score is below 150, the same test StartGame uses.
                if(i == 3 && MyScoreboard.GetHighscore(m_GameData.GetGameMode(MyGameData.GameMode.Arcade)) < 150)
                {
                    DrawColoredText(GameText[i], x, y, Color.DarkRed);
                    if(m_GameData.MainMenuItemPosition(m_GameData.menu_item) == i)
                    {
                        DrawColoredText(GameText[i], x, y, Color.Red);
                        DrawColoredText("GAME LOCKED - SCORE 150 IN ARCADE MODE", -1, 247, Color.Red);
                    }
                }
                else
                {
                    DrawColoredText(GameText[i], x, y, Color.DarkGray);
                    if(m_GameData.MainMenuItemPosition(m_GameData.menu_item) == i)
                    {
                        // The selected row is drawn a second time in white on top of the grey one,
                        // and the additive batch brightens it.
                        DrawColoredText(GameText[i], x, y, Color.White);
                    }
                }
                y += 10;
            }
            for( i=0;i<2;i++)
            {
                if(i == 1)
                {
                    y = y + 5;
                }
                DrawColoredText(MenuMainGameText[i], x, y, Color.DarkGray);
                if(m_GameData.MainMenuItemPosition(m_GameData.menu_item) == 4+i)
                {
                    DrawColoredText(MenuMainGameText[i], x, y, Color.White);
                }
                y += 10;
            }

            //draw user name
            if (MyScoreboard.UserName != "" && MyScoreboard.Tag != "")
            {
                Color tmpcolor = Color.DarkGray;
                // The name is white once signed in and grey otherwise. It is drawn only when both
                // name and tag are non-empty.
                if (MyScoreboard.IsSignedIn() == true)
                {
                    tmpcolor = Color.White;
                }
                DrawColoredText(MyScoreboard.UserName.ToUpper(), 8, 1, tmpcolor);
            }

            //draw beta text
            DrawColoredText("BETA 12", 416, 1, Color.DarkGray);

            int X = 56;
            int Y = 30;
            Color C = Color.White;
            ShakeText(ref X, ref Y, ref C, 8, 8);
            // 23 characters at 16 px fill 368 px, and (480 - 368) / 2 = 56, so the unshaken
            // position matches where ShakeText's centring would put it.
            DrawMediumText("C L U S T E R S T O R M", X, Y, C);
            
            String msg = ("COPYRIGHT 2005-2010 STUDIO.EXAMPLE");
            DrawColoredText(msg, -1, 262, Color.DarkGray);

            ForegroundBatch.End();
        }

        /// <summary>
        /// Draws the credits text over the same particle and enemy backdrop as the menu. The back
        /// prompt shows the B button image for a gamepad or right-click text for the mouse.
        /// </summary>
        protected void DrawCredits()
        {
            ForegroundBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            foreach (Particle p in bgparticles)
            {
                p.Draw(ForegroundBatch);
            }

            foreach (Particle p in particles)
            {
                p.Draw(ForegroundBatch);
            }

            for (int i = 0; i < m_GameData.gameenemies; i++)
            {
                if (m_enemy[i].status > 0)
                {
                    ForegroundBatch.Draw(myGameSprites,
                                new Rectangle(Convert.ToInt16(m_enemy[i].x), Convert.ToInt16(m_enemy[i].y), m_enemy[i].width, m_enemy[i].height),
                                this.SpritePosLookup(m_enemy[i].frame),
                                Color.White);
                }
            }

            Color c = Color.White;

            DrawMediumText("CREDITS", -1, 9, c);
            DrawText("DESIGN, PROGRAMMING & GRAPHICS BY JOHN DOE", -1, 40);
            DrawText("BACKGROUND PARTICLE GRAPHICS CODE FROM PARTICLE WARS", -1, 80);
            DrawText("THANKS", -1, 110);
            DrawText("TESTER ONE (SURVIVAL MODE IDEA)", -1, 125);
            DrawText("TESTER TWO (PSP BETA TESTER)", -1, 140);
            DrawText("TESTER THREE (PSP BETA TESTER)", -1, 155);
            DrawText("SEND COMMENTS TO FEEDBACK@STUDIO.EXAMPLE", -1, 190);
            DrawText("DEVELOPED IN EXAMPLE CITY", -1, 222);

           
             if (GameController == GameControllers.GamePad)
             {
                 ForegroundBatch.Draw(myXboxButtonB,
                             new Rectangle(210, 250, 20, 20),
                             Color.White);
                 DrawText("  :BACK", -1, 256);
             }
             else
             {
                 DrawText("RIGHT-CLICK:BACK", -1, 256);
             }
            ForegroundBatch.End();
        }

        /// <summary>
        /// Draws white 8×9 glyphs from the font strip, one per character, 8 px apart. The glyph for
        /// a character sits at x = (code - 32) * 8, so only characters from space upward map into
        /// the strip. xpos -1 centres the text: "THANKS" is 48 px wide, so it starts at (480 - 48)
        /// / 2 = 216.
        /// </summary>
        private void DrawText(string msg, int xpos, int ypos)
        {
            int tmpval = 0;
            char c;
            int i = 0;
            if (xpos == -1)
                xpos = (480 - (msg.Length * 8)) / 2;

            if (ypos == -1)
                xpos = 131;

            for (i = 0; i < msg.Length; i++)
            {
                c = msg[i];
                tmpval = (c - 32) * 8;
                ForegroundBatch.Draw(myFont,
                            new Rectangle(xpos + (i * 8), ypos, 8, 9),
                            new Rectangle(tmpval, 0, 8, 9),
                            Color.White);
            }
        }

        /// <summary>
        /// Same glyph lookup as DrawText, but each 8×9 glyph is scaled to 16×18, spaced 16 px and
        /// tinted. Centring therefore uses 16 px per character; "GAME OVER" gives (480 - 144) / 2 =
        /// 168.
        /// </summary>
        private void DrawMediumText(string msg, int xpos, int ypos, Color c)
        {
            int tmpval = 0;
            char c1;
            int i = 0;
            if (xpos == -1)
                xpos = (480 - (msg.Length * 16)) / 2;

            if (ypos == -1)
                xpos = 127;

            for (i = 0; i < msg.Length; i++)
            {
                c1 = msg[i];
                tmpval = (c1 - 32) * 8;
                ForegroundBatch.Draw(myFont,
                            new Rectangle(xpos + (i * 16), ypos, 16, 18),
                            new Rectangle(tmpval, 0, 8, 9),
                            c);
            }
        }

        /// <summary>
        /// Same as DrawText but with a caller-chosen tint, used for menu rows, the FPS counter and
        /// effect banners.
        /// </summary>
        private void DrawColoredText(string msg, int xpos, int ypos, Color color)
        {
            int tmpval = 0;
            char c;
            int i = 0;
            if (xpos == -1)
                xpos = (480 - (msg.Length * 8)) / 2;

            if (ypos == -1)
                xpos = 131;

            for (i = 0; i < msg.Length; i++)
            {
                c = msg[i];
                tmpval = (c - 32) * 8;
                ForegroundBatch.Draw(myFont,
                            new Rectangle(xpos + (i * 8), ypos, 8, 9),
                            new Rectangle(tmpval, 0, 8, 9),
                            color);
            }

        }

        /// <summary>
        /// Draws the play screen in layers, later draws on top: background sparks, pickups with
        /// countdowns, player or ghost, grenades, enemies, sprite particles, Particle objects,
        /// bullets, then the HUD, effect banners, rage bar, lives, grenades and death or ghost
        /// prompts. On the final death it also posts a new high score.
        /// </summary>
        private void DrawGameObjects()
        {
            int i;

            ForegroundBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            foreach (Particle p in bgparticles)
            {
                p.Draw(ForegroundBatch);
            }

            if (m_pill.status > 0)
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_pill.x), Convert.ToInt16(m_pill.y), m_pill.width, m_pill.height),
                            SpritePosLookup(GAME_SPRITE_PILL),
                            Color.White);

                if (m_GameData.game_mode == MyGameData.GameMode.Bomber && m_pill.timer > 0)
                {
                    // Countdowns show (int)timer + 1, so 4.3 s shows 5 and 0.2 s shows 1.
                    i = (int)m_pill.timer + 1;
                    this.DrawText(i.ToString(), (Convert.ToInt16(m_pill.x) + 4), Convert.ToInt16(m_pill.y) + 4);
                }
            }

            if (m_powerpill.status > 0)
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_powerpill.x), Convert.ToInt16(m_powerpill.y), m_powerpill.width, m_powerpill.height),
                            SpritePosLookup(GAME_SPRITE_POWERPILL),
                            Color.White);
            }


            //is the bomb available to pickup
            if (m_bomb.status == 1)
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_bomb.x), Convert.ToInt16(m_bomb.y), m_bomb.width, m_bomb.height),
                            SpritePosLookup(m_bomb.type),
                            Color.White);
                
                i = (int)m_bomb.effect + 1;
                this.DrawText(i.ToString(), (Convert.ToInt16(m_bomb.x) + 6), Convert.ToInt16(m_bomb.y) + 5);
            }
            if (m_grenadepack.status > 0)
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_grenadepack.x), Convert.ToInt16(m_grenadepack.y), m_grenadepack.width, m_grenadepack.height),
                            SpritePosLookup(m_grenadepack.type),
                            Color.White);

                i = (int)m_grenadepack.effect + 1;
                this.DrawText(i.ToString(), (Convert.ToInt16(m_grenadepack.x) + 6), (Convert.ToInt16(m_grenadepack.y) + 5));
            }
            if (m_playerup.status > 0)
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_playerup.x), Convert.ToInt16(m_playerup.y), m_playerup.width, m_playerup.height),
                            this.SpritePosLookup(m_playerup.type),
                            Color.White);

                i = (int)m_playerup.effect + 1;
                this.DrawText(i.ToString(), (Convert.ToInt16(m_playerup.x) + 6), (Convert.ToInt16(m_playerup.y) + 5));
            }
            if (m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_player.x), Convert.ToInt16(m_player.y), m_player.width, m_player.height),
                            SpritePosLookup(GAME_SPRITE_PLAYERGHOST),
                            Color.White);
            }
            else
            {
                ForegroundBatch.Draw(myGameSprites,
                            new Rectangle(Convert.ToInt16(m_player.x), Convert.ToInt16(m_player.y), m_player.width, m_player.height),
                            SpritePosLookup(m_player.type),
                            Color.White);
            }

            for (i = 0; i < m_GameData.livegrenades; i++)
            {
                if (m_grenade[i].status > 0)
                {
                    ForegroundBatch.Draw(myGameSprites,
                                new Rectangle(Convert.ToInt16(m_grenade[i].x), Convert.ToInt16(m_grenade[i].y), m_grenade[i].width, m_grenade[i].height),
                                SpritePosLookup(m_grenade[i].frame),
                                Color.White);

                    int j = (int)m_grenade[i].timer + 1;
                    this.DrawText(j.ToString(), (Convert.ToInt16(m_grenade[i].x) + 4), Convert.ToInt16(m_grenade[i].y) + 4);
                }
            }

            for (i = 0; i < m_GameData.gameenemies; i++)
            {
                if (m_enemy[i].status > 0)
                {
                    ForegroundBatch.Draw(myGameSprites,
                                new Rectangle(Convert.ToInt16(m_enemy[i].x), Convert.ToInt16(m_enemy[i].y), m_enemy[i].width, m_enemy[i].height),
                                SpritePosLookup(m_enemy[i].frame),
                                Color.White);
                }
            }

            for (i = 0; i < m_GameData.particles; i++)
            {
                ForegroundBatch.Draw(myGameSprites,
                        new Rectangle(Convert.ToInt16(m_particle[i].x), Convert.ToInt16(m_particle[i].y), m_particle[i].width, m_particle[i].height),
                        SpritePosLookup(m_particle[i].type),
                        Color.White);
            }

            foreach (Particle p in particles)
            {
                p.Draw(ForegroundBatch);
            }

            for (i = 0; i < m_GameData.bullets; i++)
            {
                ForegroundBatch.Draw(myGameSprites,
                        new Rectangle(Convert.ToInt16(m_bullet[i].x), Convert.ToInt16(m_bullet[i].y), m_bullet[i].width, m_bullet[i].height),
                        SpritePosLookup(m_bullet[i].type),
                        Color.White);
            }

           
            if (m_Debug == 1)
            {
                DrawText(m_ThumbStickX.ToString(), 1, 250);
                DrawText(m_ThumbStickY.ToString(), 1, 260);
                DrawText(m_GameData.particles.ToString(), 200, 250);
                DrawText(m_GameData.livegrenades.ToString(), 200, 260);
                DrawText(mouseX.ToString(), 240, 230);
                DrawText(mouseY.ToString(), 240, 240);
            }

            // The mode number from GetGameMode minus one indexes the four mode names, so it must
            // be 1 to 4 for the play screen.
            this.DrawText(GameText[m_GameData.GetGameMode(m_GameData.game_mode) - 1], 1, 1);

            string text = "HIGH SCORE:" + MyScoreboard.GetHighscore(m_GameData.GetGameMode(m_GameData.game_mode)).ToString();
            
            this.DrawText(text, -1, 1);

            string tmp;
            tmp = "SCORE:";
            this.DrawText(tmp, 398, 1);

            tmp = m_GameData.playerpills.ToString();
            this.DrawText(tmp, 445, 1);

            DrawColoredText("FPS:",90,1,Color.White);
            DrawColoredText(m_GameData.fps.ToString(),124,1,Color.White);

            if (m_bomb.effect > 0 && m_bomb.type == GAME_SPRITE_BOMB_FREEZE && m_bomb.status == 2)
            {
                int m;
                Color col = Color.Black;
                // Blinks on half-second steps: effect * 2 is rounded and its parity picks a
                // colour. For example effect 4.3 gives 8.6, rounded to 9, odd, so the Black tint
                // hides the text under additive blending. The visible colour turns darker in the
                // last 2 s.
                m = (Convert.ToInt16(m_bomb.effect * 2) % 2);
                if (m == 0)
                {
                    if (m_bomb.effect < 2f)
                        col = Color.DarkBlue;
                    else
                        col = Color.Blue;
                }
                DrawColoredText("ENEMIES SLOWED!", -1, 30, col);
            }

            if (m_bomb.effect > 0 && m_bomb.type == GAME_SPRITE_BOMB_NUKE && m_bomb.status == 2)
            {
                int m;
                Color col = Color.Red;
                m = (Convert.ToInt16(m_bomb.effect * 2) % 2);
                if (m == 0)
                {
                        col = Color.DarkRed;
                }
                DrawColoredText("ENEMIES DESTROYED!", -1, 30, col);
                DrawColoredText("BLOCKERS IMMUNE!", -1, 50, col);
            }

            //arcade stuff
            if (m_GameData.rage >= 6 && m_GameData.game_mode == MyGameData.GameMode.Arcade)
            {
                int z = 3;
                if (m_GameData.rage >= m_GameData.rules.ragemax)
                {
                    ForegroundBatch.Draw(myGameSprites,
                               new Rectangle(480 - (m_GameData.rage / z), 265, (m_GameData.rage / z), 2),
                               new Rectangle(152, 134, 1, 2),
                               Color.White);
                }
                else if (m_GameData.rage >= m_GameData.rules.ragemax * 0.6)
                {
                    ForegroundBatch.Draw(myGameSprites,
                               new Rectangle(480 - (m_GameData.rage / z), 265, (m_GameData.rage / z), 2),
                               new Rectangle(152, 146, 1, 2),
                               Color.White);
                }
                else
                {
                    ForegroundBatch.Draw(myGameSprites,
                               new Rectangle(480 - (m_GameData.rage / z), 265, (m_GameData.rage / z), 2),
                               new Rectangle(152, 158, 1, 2),
                               Color.White);
                }
            }

            // Every mode except Classic shows lives and grenade stock.
            if (m_GameData.game_mode != MyGameData.GameMode.Classic)
            {
                ForegroundBatch.Draw(myGameSprites,
                           new Rectangle(420, 250, 4, 4),
                           SpritePosLookup(GAME_SPRITE_PLAYER_LIVES),
                           Color.White);
                ForegroundBatch.Draw(myGameSprites,
                          new Rectangle(450, 250, 4, 4),
                          SpritePosLookup(GAME_SPRITE_PLAYER_GRENADES),
                          Color.White);
                DrawText(m_GameData.playerlives.ToString(), 430, 250);
                DrawText(m_GameData.game.playergrenades.ToString(), 460, 250);
            }
            int xoff = 11;
            // Seconds left on power or rage are drawn over the player. Two-digit values start 4 px
            // further left to stay centred, and Convert.ToInt16(effect + 1) rounds, so 9.6 s shows
            // 11.
            if (m_powerpill.effect > 0)
            {
                if (m_powerpill.effect > 9)
                {
                    xoff = 7;
                }
                DrawText(Convert.ToInt16(m_powerpill.effect + 1).ToString(), Convert.ToInt16((m_player.x + xoff)), Convert.ToInt16((m_player.y + 11)));
            }
            else if (m_GameData.rageeffect > 0)
            {
                if (m_GameData.rageeffect > 9)
                {
                    xoff = 7;
                }
                DrawText(Convert.ToInt16(m_GameData.rageeffect + 1).ToString(), Convert.ToInt16((m_player.x + xoff)), Convert.ToInt16((m_player.y + 11)));
            }

            if (m_GameData.gamestatus == MyGameData.GameStatus.Dead)
            {
                if (bBeatHighScore == true)
                {
                    DrawText("NEW HIGH SCORE", -1, 70);

                    if (bPostedHighScore == false)
                    {
                        DrawText("POSTING HIGH SCORE...", -1, 90);
                    }
                    else
                    {
                        if (hsresult > 0)
                        {
                            DrawText("HIGH SCORE POSTED", -1, 90);
                        }
                        else
                        {
                            DrawText("UNABLE TO POST HIGH SCORE", -1, 90);
                        }
                    }
                }
                if (m_GameData.playerlives == 0)
                {
                    String msg = ("GAME OVER");
                    int X = 168;
                    int Y = 40;
                    Color C = Color.White;
                    ShakeText(ref X, ref Y, ref C, 3, 3);
                    DrawMediumText(msg, X, Y, C);
                    if (bPostedHighScore == true || bBeatHighScore == false)
                    {
                        if (GameController == GameControllers.GamePad)
                        {
                            DrawText("PRESS    TO RESTART OR    TO EXIT", -1, 120);
                            ForegroundBatch.Draw(myXboxButtonStart,
                                        new Rectangle(153, 115, 24, 20),
                                        Color.White);
                            ForegroundBatch.Draw(myXboxButtonBack,
                                        new Rectangle(288, 115, 24, 20),
                                        Color.White);
                        }
                        else
                        {
                            DrawText("LEFT-CLICK TO RESTART OR RIGHT-CLICK TO EXIT", -1, 120);
                        }
                    }
                    else if (bBeatHighScore == true)
                    {
                        // Posting waits for a second game-over frame so the "POSTING" message is
                        // drawn first. It then submits the stored best score for this mode once
                        // and marks it posted.
                        PostedLag++;
                        if (PostedLag > 1)
                        {
                            hsresult = MyScoreboard.AddScore(MyScoreboard.GetHighscore(m_GameData.GetGameMode(m_GameData.game_mode)), m_GameData.GetGameMode(m_GameData.game_mode));
                            bPostedHighScore = true;
                        }
                    }
                }
                else
                {
                    DrawText("YOU DIED", -1, 100);
                    if (GameController == GameControllers.GamePad)
                    {
                        DrawText("PRESS    TO CONTINUE", -1, 120);
                        ForegroundBatch.Draw(myXboxButtonStart,
                                    new Rectangle(205, 115, 24, 20),
                                    Color.White);
                    }
                    else
                    {
                        DrawText("LEFT-CLICK TO USE CONTINUE", -1, 120);
                    }

                }
            }
            else if (m_GameData.gamestatus == MyGameData.GameStatus.Ghost)
            {
                if (GameController == GameControllers.GamePad)
                {
                    DrawText("PRESS    TO USE LIFE", -1, 120);
                    ForegroundBatch.Draw(myXboxButtonStart,
                                        new Rectangle(205, 115, 24, 20),
                                        Color.White);
                }
                else
                {
                    DrawText("LEFT-CLICK TO USE LIFE", -1, 120);
                }
            }
            ForegroundBatch.End();
        }

        /// <summary>
        /// Returns the source rectangle in the sprite sheet for a GAME_SPRITE_* id from four
        /// parallel tables of x, y, width and height. Each table has 56 entries, so ids 0 to 55 are
        /// valid and any other id throws IndexOutOfRangeException.
        /// </summary>
        private Rectangle SpritePosLookup(int spritenum)
        {
            int[] w = new int[] { 20, 30, 16, 16, 20, 20, 20, 20, 20, 20, 20, 20, 16, 10, 10, 10, 10, 20, 20, 20, 20, 20, 20, 20, 20, 8, 3, 2, 2, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 1, 1, 1, 16, 20, 20, 10, 20, 20, 20, 30, 20, 10 };
            int[] h = new int[] { 20, 30, 16, 16, 20, 20, 20, 20, 20, 20, 20, 20, 16, 10, 10, 10, 10, 20, 20, 20, 20, 20, 20, 20, 20, 8, 3, 2, 2, 4, 4, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 16, 20, 20, 10, 20, 20, 20, 30, 20, 10 };
            int[] x = new int[] { 2, 2, 2, 2, 2, 2, 2, 2, 2,
                                  52, 52, 52, 52, 52, 52, 52, 52, 52, 52,
                                  102, 102, 102, 102, 102, 102, 102, 102, 102, 102, 102, 102, 102,
                                  152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152, 152,
                                  202, 202, 202, 202, 202, 202 };
            int[] y = new int[] { 2, 32, 72, 98, 124, 154, 184, 214, 244, 2, 32, 62, 92, 118, 138, 158, 178, 198, 228, 2, 32, 62, 92, 122, 152, 182, 201, 213, 225, 236, 250, 264, 2, 14, 26, 38, 50, 0, 0, 0, 0, 0, 0, 134, 146, 158, 170, 196, 226, 256, 2, 32, 62, 92, 132, 162 };
            Rectangle tmp;
            tmp.X = x[spritenum];
            tmp.Y = y[spritenum];
            tmp.Width = w[spritenum];
            tmp.Height = h[spritenum];
            return tmp;
        }

        /// <summary>
        /// Tops the background sparks up to 250 unless m_Debug is 1, then updates them and removes
        /// and disposes those whose delete flag is set. New sparks start at random points on the
        /// field with a random direction at 0 to 75 px/s.
        /// </summary>
        public void CreateParticles(float elapsed)
        {
            //create particles
            bool background = true;
            if (m_Debug == 1)
            {
                background = false;
            }
            if (background)
            {
                for (int i = 0; i < (250 - bgparticles.Count); i++)
                {
                    string tex = "";
                    // Every case of this switch selects p4, so all background sparks use the same
                    // texture.
                    switch (myrnd(1, 10))
                    {
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                            tex = "p4";
                            break;
                        case 8:
                        case 9:
                            tex = "p4";
                            break;
                        case 10:
                            tex = "p4";
                            break;
                    }
                    string palette = "bluesparks";
                    Vector2 position = new Vector2(myrnd(0, 480), myrnd(0, 272));
                    Vector2 vel = Vector2.Multiply(
                        Vector2.Normalize(new Vector2(myrnd(-200, 200),
                            myrnd(-200, 200))),
                            myrnd(0, 75)
                        );


                    // The fifth argument ranges from 0.5 to 3.5, since myrnd(0, 300) / 100f gives
                    // 0 to 3.
                    Particle part = new Particle(this, tex, position, vel,
                        (myrnd(0, 300) / 100f) + 0.5f, palette);

                    bgparticles.Add(part);

                }
            }

            List<Particle> tmp = new List<Particle>();

            foreach (Particle p in bgparticles)
            {
                p.Update(elapsed);
                if (p.delete)
                {
                    tmp.Add(p);
                }
            }

            foreach (Particle p in tmp)
            {
                bgparticles.Remove(p);
                p.Dispose();
            }
            tmp.Clear();

        }

        /// <summary>
        /// Starts or restarts a round in the current game_mode. It loads rules from the rule set
        /// and script engine, clears rage, score, lives, enemies, particles and bullets, and
        /// centres the player. It then enables or disables each pickup for the mode and blocks
        /// input until the triggering key or click is released.
        /// </summary>
        private void InitilizeGame()
        {
            int i = 0;

            particles.Clear();

            // rules keeps the reload values and game receives the round's working counters.
            // GameCollisionDetectionCheck decrements the counters per pill and reloads them from
            // rules at zero.
            m_GameData.rules = m_GameData.ruleset.SetRules(m_GameData.game_mode, scriptEng);
            m_GameData.game = m_GameData.rules;

            m_GameData.rage = 0;
            m_GameData.rageeffect = 0f;
            m_GameData.ragetimer = 0;
            m_GameData.lastragetick = 0;

			m_SpriteHorizSpeed = 0;
			m_SpriteVertSpeed = 0;

            m_gameticks = 0;
            bBeatHighScore = false;
            bPostedHighScore = false;
            PostedLag = 0;


            m_GameData.gameenemies = 0;
            m_GameData.playerlives = 0;
            m_GameData.livegrenades = 0;

            for (i = 0; i < MAX_ENEMIES; i++)
            {
                m_enemy[i].status = 0;
            }


            // A 20×20 player at (230, 126) has its centre at (240, 136), the middle of the 480×272
            // field. The cursor is moved there so mouse control starts without a jump.
            m_player.x = 230;
            m_player.y = 126;

            m_player.vx = 0;
            m_player.vy = 0;
            m_player.radius = 10;
            m_player.width = 20;
            m_player.height = 20;
            m_player.powerup = 0;
            m_player.status = 1;
            m_player.type = GAME_SPRITE_PLAYER;
            Mouse.SetPosition((int)m_player.x, (int)m_player.y);

            m_GameData.playerpills = 0;
            m_GameData.gamestatus = MyGameData.GameStatus.Alive;
            // -1 means no looping powerup or rage cue is playing. PlayGameSoundQueue sets it to 1
            // when one starts.
            m_GameData.powerupsoundchannel = -1;

            m_GameData.particles = 0;
            m_GameData.bullets = 0;

            m_pill.radius = 8;
            m_pill.status = 0;

            m_powerpill.type = GAME_SPRITE_POWERPILL;
            m_powerpill.width = this.SpritePosLookup(m_powerpill.type).Width;
            m_powerpill.height = this.SpritePosLookup(m_powerpill.type).Height;
            m_powerpill.status = 0;
            m_powerpill.effect = 0;
            m_powerpill.radius = 10;
            // A power pill rule of -1 disables the power pill for the round: status -1 keeps it
            // from ever being drawn, collided with or respawned.
            if (m_GameData.rules.powerpilltimer == -1)
            {
                m_powerpill.status = -1;
            }

            m_bomb.radius = 8;

            m_playerup.status = -1;
            m_playerup.type = GAME_SPRITE_PLAYERUP;
            m_playerup.frame = GAME_SPRITE_PLAYERUP;
            m_playerup.width = this.SpritePosLookup(m_playerup.type).Width;
            m_playerup.height = this.SpritePosLookup(m_playerup.type).Height;

            // Only Arcade enables the extra-life, bomb and grenade-pack pickups. Their timers
            // count pills until first appearance, 42 for the grenade pack. Other modes mark them
            // -1 so they stay off.
            if (m_GameData.game_mode == MyGameData.GameMode.Arcade)
            {
                m_playerup.status = 0;
                m_playerup.timer = m_GameData.rules.playeruptimer;
                m_bomb.status = 0;
                m_bomb.type = 0;
                m_bomb.effect = 0;
                m_bomb.timer = m_GameData.rules.bombtimer;

                m_grenadepack.status = 0;
                m_grenadepack.type = 0;
                m_grenadepack.effect = 0;
                m_grenadepack.timer = 42;
            }
            else
            {
                m_grenadepack.status = -1;
                m_grenadepack.timer = 0;
                m_grenadepack.effect = 0;

                m_bomb.status = -1;
                m_bomb.timer = 0;
                m_bomb.effect = 0;

            }

            if (m_GameData.game_mode == MyGameData.GameMode.Bomber)
            {
                m_bomb.timer = m_GameData.rules.bombtimer;
            }
            bClearInputBuffers = true;
        }

        /// <summary>
        /// Returns 1 when the player touches the active pill, otherwise 0; an empty pill slot
        /// (status 0) returns 0 at once. RepopulateObjects also calls it to reject spawn spots
        /// under the player. With collision == 1 the pill spans a fixed 15 px, and each of the four
        /// nested checks passes when either edge of the player is on the required side. Otherwise
        /// it compares centre distance with the sum of radii.
        /// </summary>
        private int PillCollisionDetection()
        {
            if (m_pill.status == 0)
                return 0;

            Vector2 pill, player;
            pill.X = m_pill.x + m_pill.radius;
            pill.Y = m_pill.y + m_pill.radius;

            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius; 

            if (m_GameData.collision == 1)
            {
                if ((m_player.x >= m_pill.x) || (m_player.x + m_player.width >= m_pill.x))
                {
                    if ((m_player.x <= m_pill.x + 15) || (m_player.x + m_player.width <= m_pill.x + 15))
                    {
                        if ((m_player.y >= m_pill.y) || (m_player.y + m_player.height >= m_pill.y))
                        {
                            if ((m_player.y <= m_pill.y + 15) || (m_player.y + m_player.height <= m_pill.y + 15))
                            {
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            else if (m_pill.radius + m_player.radius >= Vector2.Distance(pill, player))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same test for the grenade pack, but the pickup must be active (status 1) and its span
        /// comes from its own width. A hidden or disabled pack never collides.
        /// </summary>
        private int GrenadePackCollisionDetection()
        {
            if (m_grenadepack.status != 1)
                return 0;

            Vector2 pill, player;
            pill.X = m_grenadepack.x + m_grenadepack.radius;
            pill.Y = m_grenadepack.y + m_grenadepack.radius;

            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius; 

            if (m_GameData.collision == 1)
            {
                if ((m_player.x >= m_grenadepack.x) || (m_player.x + m_player.width >= m_grenadepack.x))
                {
                    if ((m_player.x <= m_grenadepack.x + (m_grenadepack.width-1)) || (m_player.x + m_player.width <= m_grenadepack.x + (m_grenadepack.width - 1)))
                    {
                        if ((m_player.y >= m_grenadepack.y) || (m_player.y + m_player.height >= m_grenadepack.y))
                        {
                            if ((m_player.y <= m_grenadepack.y + (m_grenadepack.width - 1)) || (m_player.y + m_player.height <= m_grenadepack.y + (m_grenadepack.width - 1)))
                            {
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            else if (m_grenadepack.radius + m_player.radius >= Vector2.Distance(pill, player))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same test for the extra-life pickup, returning 1 only when it is active and touched.
        /// </summary>
        private int PlayerUPCollisionDetection()
        {
            if (m_playerup.status != 1)
                return 0;

            Vector2 pill, player;
            pill.X = m_playerup.x + m_playerup.radius;
            pill.Y = m_playerup.y + m_playerup.radius;

            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius; 

            if (m_GameData.collision == 1)
            {
                if ((m_player.x >= m_playerup.x) || (m_player.x + m_player.width >= m_playerup.x))
                {
                    if ((m_player.x <= m_playerup.x + (m_playerup.width-1)) || (m_player.x + m_player.width <= m_playerup.x + (m_playerup.width - 1)))
                    {
                        if ((m_player.y >= m_playerup.y) || (m_player.y + m_player.height >= m_playerup.y))
                        {
                            if ((m_player.y <= m_playerup.y + (m_playerup.width - 1)) || (m_player.y + m_player.height <= m_playerup.y + (m_playerup.width - 1)))
                            {
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            else if (m_playerup.radius + m_player.radius >= Vector2.Distance(pill, player))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same test for the bomb pickup. Only a bomb waiting on the field (status 1) can be
        /// collected, so a running freeze or nuke (status 2) is not picked up again.
        /// </summary>
        private int BombCollisionDetection()
        {
            if (m_bomb.status != 1)
                return 0;

            Vector2 pill, player;
            pill.X = m_bomb.x + m_bomb.radius;
            pill.Y = m_bomb.y + m_bomb.radius;

            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius; 

            if (m_GameData.collision == 1)
            {
                if ((m_player.x >= m_bomb.x) || (m_player.x + m_player.width >= m_bomb.x))
                {
                    if ((m_player.x <= m_bomb.x + (m_bomb.width-1)) || (m_player.x + m_player.width <= m_bomb.x + (m_bomb.width-1)))
                    {
                        if ((m_player.y >= m_bomb.y) || (m_player.y + m_player.height >= m_bomb.y))
                        {
                            if ((m_player.y <= m_bomb.y + (m_bomb.width-1)) || (m_player.y + m_player.height <= m_bomb.y + (m_bomb.width-1)))
                            {
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            else if (m_bomb.radius + m_player.radius >= Vector2.Distance(pill, player))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Same test for the power pill, active only at status 1. Status -1 in modes without power
        /// pills keeps it from ever colliding.
        /// </summary>
        private int PowerPillCollisionDetection()
        {
            if (m_powerpill.status != 1)
                return 0;

            Vector2 ppill, player;
            ppill.X = m_powerpill.x + m_powerpill.radius;
            ppill.Y = m_powerpill.y + m_powerpill.radius;
            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius;

            if (m_GameData.collision == 1)
            {
                if ((m_player.x >= m_powerpill.x) || (m_player.x + m_player.width >= m_powerpill.x))
                {
                    if ((m_player.x <= m_powerpill.x + (m_powerpill.width-1)) || (m_player.x + m_player.width <= m_powerpill.x + (m_powerpill.width-1)))
                    {
                        if ((m_player.y >= m_powerpill.y) || (m_player.y + m_player.height >= m_powerpill.y))
                        {
                            if ((m_player.y <= m_powerpill.y + (m_powerpill.width-1)) || (m_player.y + m_player.height <= m_powerpill.y + (m_powerpill.width-1)))
                            {
                                return 1;
                            }
                        }
                    }
                }
                return 0;
            }
            else if (m_powerpill.radius + m_player.radius >= Vector2.Distance(ppill, player))
            {
                return 1;
            }
            return 0;
        }
        
        /// <summary>
        /// Tests every bullet against the player and then against every enemy. Only enemy-bomb
        /// bullets, rage bullets and, in Bomber, grenade bullets kill the player; other bullets
        /// pass through. Any bullet destroys any active enemy it overlaps, with a crash sound and
        /// debris, and it keeps flying so it can hit more. Dead enemies are compacted once at the
        /// end so indices stay stable during the loops.
        /// </summary>
        private void EnemyBulletCollisionDetection()
        {
            int i, j;
            bool hit;
            Vector2 bullet, player;

            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius;

            for (i = 0; i < m_GameData.bullets; i++)
            {
                hit = false;
                bullet.X = m_bullet[i].x + m_bullet[i].radius;
                bullet.Y = m_bullet[i].y + m_bullet[i].radius;

                if (m_GameData.collision == 1)
                {
                    if ((m_player.x >= m_bullet[i].x || m_player.x + m_player.width - 1 >= m_bullet[i].x))
                    {
                        if ((m_player.x <= m_bullet[i].x + m_bullet[i].width - 1 || m_player.x + m_player.width - 1 <= m_bullet[i].x + m_bullet[i].width - 1))
                        {
                            if ((m_player.y >= m_bullet[i].y || m_player.y + m_player.height - 1 >= m_bullet[i].y))
                            {
                                if ((m_player.y <= m_bullet[i].y + m_bullet[i].height - 1 || m_player.y + m_player.height - 1 <= m_bullet[i].y + m_bullet[i].height - 1))
                                {
                                    hit = true;
                                }
                            }
                        }
                    }
                }
                else if (m_bullet[i].radius + m_player.radius >= Vector2.Distance(bullet, player))
                {
                    hit = true;
                }


                // m_player.status stays 2 from the death until a life is spent, so a Dead or Ghost
                // player cannot be killed again.
                if ((hit == true) && (m_player.status == 1))
                {
                    if (m_bullet[i].type == GAME_SPRITE_BULLET_ENEMYBOMB ||
                        m_bullet[i].type == GAME_SPRITE_BULLET_RAGE ||
                        (m_GameData.game_mode == MyGameData.GameMode.Bomber && m_bullet[i].type == GAME_SPRITE_BULLET_GRENADE_HURT))
                    {
                        m_player.status = 2;
                        m_GameData.gamestatus = MyGameData.GameStatus.Dead;
                        AddSound(GAME_SOUND_PLAYERDIE);
                        if(m_GameData.powerupsoundchannel >= 0)
                        {
                            TurnPowerupSoundOff();
                        }
                        // The high score is checked only on the final death. With lives left the
                        // player waits on the continue prompt.
                        if (m_GameData.playerlives == 0)
                        {
                            GameOverCheckHighScore();
                        }
                        else
                        {
                            m_GameData.gamestatus = MyGameData.GameStatus.Dead;
                        }
                    }
                }
                //bullets can collide with monsters, so the monster must die
                for (j = 0; j < m_GameData.gameenemies; j++)
                {
                    bullet.X = m_bullet[i].x + m_bullet[i].radius;
                    bullet.Y = m_bullet[i].y + m_bullet[i].radius;

                    player.X = m_enemy[j].x + m_enemy[j].radius;
                    player.Y = m_enemy[j].y + m_enemy[j].radius;

                    hit = false;
                    if (m_GameData.collision == 1)
                    {
                        if ((m_bullet[i].x >= m_enemy[j].x || m_bullet[i].x + m_bullet[i].width - 1 >= m_enemy[j].x))
                        {
                            if ((m_bullet[i].x <= m_enemy[j].x + m_enemy[j].width - 1 || m_bullet[i].x + m_bullet[i].width - 1 <= m_enemy[j].x + m_enemy[j].width - 1))
                            {
                                if ((m_bullet[i].y >= m_enemy[j].y || m_bullet[i].y + m_bullet[i].height - 1 >= m_enemy[j].y))
                                {
                                    if ((m_bullet[i].y <= m_enemy[j].y + m_enemy[j].height - 1 || m_bullet[i].y + m_bullet[i].height - 1 <= m_enemy[j].y + m_enemy[j].height - 1))
                                    {
                                        hit = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (m_bullet[i].radius + m_enemy[j].radius >= Vector2.Distance(bullet, player))
                    {
                        hit = true;
                    }
                    if (hit == true && m_enemy[j].status == 1)
                    {
                        m_enemy[j].status = 0;
                        AddSound(GAME_SOUND_CRASH);
                        AddEnemyParticles(j);
                    }
                }
            }
            CleanupEnemies();

        }

        /// <summary>
        /// Tests each enemy against the player. A powered player destroys regular enemies and baby
        /// spawns on contact and a raging player destroys any type, each kill feeding GenerateRage;
        /// any other contact kills the player. While the player is solid, every bullet is also
        /// tested against the enemy. Destroyed enemies are compacted at the end.
        /// </summary>
        private void EnemyCollisionDetection()
        {
            int i, j;
            bool hit;
            Vector2 enemy, player;

            player.X = m_player.x + m_player.radius;
            player.Y = m_player.y + m_player.radius;

            m_debugval6 = m_GameData.gameenemies;
            m_debugval7 = m_GameData.gameenemies;
            for (i = 0; i < m_GameData.gameenemies; i++)
            {

                hit = false;
                enemy.X = m_enemy[i].x + m_enemy[i].radius;
                enemy.Y = m_enemy[i].y + m_enemy[i].radius;



                if (m_GameData.collision == 1)
                {
                    if ((m_player.x >= m_enemy[i].x || m_player.x + m_player.width - 1 >= m_enemy[i].x))
                    {
                        if ((m_player.x <= m_enemy[i].x + m_enemy[i].width - 1 || m_player.x + m_player.width - 1 <= m_enemy[i].x + m_enemy[i].width - 1))
                        {
                            if ((m_player.y >= m_enemy[i].y || m_player.y + m_player.height - 1 >= m_enemy[i].y))
                            {
                                if ((m_player.y <= m_enemy[i].y + m_enemy[i].height - 1 || m_player.y + m_player.height - 1 <= m_enemy[i].y + m_enemy[i].height - 1))
                                {
                                    hit = true;
                                }
                            }
                        }
                    }
                }
                else if (m_GameData.gamestatus != MyGameData.GameStatus.Ghost && m_enemy[i].radius + m_player.radius >= Vector2.Distance(enemy, player))
                {
                    hit = true;
                }
                if ((hit == true) && (m_player.status == 1))
                {
                    if ((m_player.type == GAME_SPRITE_PLAYERPOWER || m_player.type == GAME_SPRITE_PLAYERRAGE) && ((m_enemy[i].type == GAME_SPRITE_ENEMY) || (m_enemy[i].type == GAME_SPRITE_BABY_SPAWN) || m_player.type == GAME_SPRITE_PLAYERRAGE))
                    {
                        m_enemy[i].status = 0;
                        m_debugval7--;

                        AddSound(GAME_SOUND_CRASH);
                        AddEnemyParticles(i);
                        GenerateRage();
                    }
                    else
                    {
                        m_debugval1 = m_GameData.gameenemies;
                        m_debugval2 = i;
                        m_debugval3 = m_enemy[i].status;
                        m_debugval4 = m_enemy[i].x;
                        m_debugval5 = m_enemy[i].y;

                        m_player.status = 2;
                        m_GameData.gamestatus = MyGameData.GameStatus.Dead;
                        AddSound(GAME_SOUND_PLAYERDIE);
                        if(m_GameData.powerupsoundchannel >= 0)
                        {
                            TurnPowerupSoundOff();
                        }
                        if (m_GameData.playerlives == 0)
                        {
                            GameOverCheckHighScore();
                        }
                        else
                        {
                            m_GameData.gamestatus = MyGameData.GameStatus.Dead;
                        }
                    }
                }
                if (m_player.status == 1)
                {
                    for (j = 0; j < m_GameData.bullets; j++)
                    {
                        player.X = m_bullet[j].x + m_bullet[j].radius;
                        player.Y = m_bullet[j].y + m_bullet[j].radius;

                        if (m_GameData.collision == 1)
                        {
                            if ((m_bullet[j].x >= m_enemy[i].x || m_bullet[j].x + m_bullet[j].width - 1 >= m_enemy[i].x))
                            {
                                if ((m_bullet[j].x <= m_enemy[i].x + m_enemy[i].width - 1 || m_bullet[j].x + m_bullet[j].width - 1 <= m_enemy[i].x + m_enemy[i].width - 1))
                                {
                                    if ((m_bullet[j].y >= m_enemy[i].y || m_bullet[j].y + m_bullet[j].height - 1 >= m_enemy[i].y))
                                    {
                                        if ((m_bullet[j].y <= m_enemy[i].y + m_enemy[i].height - 1 || m_bullet[j].y + m_bullet[j].height - 1 <= m_enemy[i].y + m_enemy[i].height - 1))
                                        {
                                            hit = true;
                                        }
                                    }
                                }
                            }
                        }
                        else if (m_GameData.gamestatus != MyGameData.GameStatus.Ghost && m_enemy[i].radius + m_player.radius >= Vector2.Distance(enemy, player))
                        {
                            hit = true;
                        }
                        if (hit == true && m_enemy[i].status == 1)
                        {
                            m_enemy[i].status = 0;
                            AddSound(GAME_SOUND_CRASH);
                            AddEnemyParticles(i);
                            m_debugval7--;
                        }
                    }
                }
            }
            CleanupEnemies();
            if (m_GameData.gameenemies != m_debugval7)
            {
                hit = false;
            }
        }

        /// <summary>
        /// Handles pickups touched this frame. A pill adds score, awards Bomber grenades by speed
        /// and counts down every per-pill spawn counter, adding an enemy of a kind whose counter
        /// reaches 0. The power pill, bomb, grenade pack and extra life then apply their effects.
        /// </summary>
        private void GameCollisionDetectionCheck()
		{
            //Pill detection
			if (this.PillCollisionDetection() == 1)
			{
				this.m_pill.status = 0;
				this.m_GameData.playerpills++;
                if (m_GameData.game_mode == MyGameData.GameMode.Bomber)
                {
                    // Bomber rewards fast pickups from the 5 s pill countdown: more than 4 s left
                    // gives 4 grenades, more than 3 s gives 3, any time left gives 1, and an
                    // expired pill gives none. For example a pill taken 1.5 s after it appeared
                    // has 3.5 s left and gives 3.
                    if (m_pill.timer > 4)
                    {
                        this.m_GameData.game.playergrenades += 4;
                        this.AddSound(GAME_SOUND_GRENADEPICKUP2);
                    }
                    else if (m_pill.timer > 3)
                    {
                        this.m_GameData.game.playergrenades += 3;
                        this.AddSound(GAME_SOUND_GRENADEPICKUP2);
                    }
                    else if (m_pill.timer > 0)
                    {
                        this.m_GameData.game.playergrenades += 1;
                        this.AddSound(GAME_SOUND_GRENADEPICKUP);
                    }
                    CheckMaxGrenades();
                }
                
                if (this.m_powerpill.status != -1)
                {
                    this.m_GameData.game.powerpilltimer--;
                }
                // Counters at -1 are skipped and stay -1, which disables that spawner for the
                // round. Each counter reaching 0 below is reloaded from rules and adds one enemy
                // of its kind, so an enemytimer rule of 5 adds a regular enemy every fifth pill.
                if (this.m_GameData.game.enemytimer > -1)
                {
                    this.m_GameData.game.enemytimer--;
                }
                if (this.m_GameData.game.blockertimer > -1)
                {
                    this.m_GameData.game.blockertimer--;
                }
                if (this.m_GameData.game.smartblockertimer > -1)
                {
                    this.m_GameData.game.smartblockertimer--;
                }
                if (this.m_GameData.game.genblockertimer > -1)
                {
                    this.m_GameData.game.genblockertimer--;
                }
                if (this.m_GameData.game.babyspawntimer > -1)
                {
                    this.m_GameData.game.babyspawntimer--;
                }
                if (this.m_GameData.game.hivetimer > -1)
                {
                    this.m_GameData.game.hivetimer--;
                }
                if (this.m_GameData.game.enemybombtimer > -1)
                {
                    this.m_GameData.game.enemybombtimer--;
                }
                
                // Pickup counters count pills, not seconds. RepopulateObjects places the pickup
                // once its counter is 0 and its slot is empty.
                if (this.m_playerup.timer > -1)
                {
                    this.m_playerup.timer--;
                }
                if (m_GameData.game_mode == MyGameData.GameMode.Arcade)
                {
                    this.m_grenadepack.timer--;
                }
                if (this.m_bomb.timer > 0)
                {
                    this.m_bomb.timer = this.m_bomb.timer - 1;
                }
                this.AddSound(GAME_SOUND_PILL);

                if (this.m_GameData.game.genblockertimer == 0)
                {
                    this.m_GameData.game.genblockertimer = this.m_GameData.rules.genblockertimer;
                    this.AddEnemy(GAME_SPRITE_GENBLOCKER);
                }

                if (this.m_GameData.game.smartblockertimer == 0)
                {
                    this.m_GameData.game.smartblockertimer = this.m_GameData.rules.smartblockertimer;
                    this.AddEnemy(GAME_SPRITE_SMARTBLOCKER);
                }

                if (this.m_GameData.game.blockertimer == 0)
                {
                    this.m_GameData.game.blockertimer = this.m_GameData.rules.blockertimer;
                    this.AddEnemy(GAME_SPRITE_BLOCKER);
                }


                if (this.m_GameData.game.babyspawntimer == 0)
                {
                    this.m_GameData.game.babyspawntimer = this.m_GameData.rules.babyspawntimer;
                    this.AddEnemy(GAME_SPRITE_BABY_SPAWN);
                }

                if (this.m_GameData.game.hivetimer == 0)
                {
                    this.m_GameData.game.hivetimer = this.m_GameData.rules.hivetimer;
                    this.AddEnemy(GAME_SPRITE_HIVE);
                }

                if (this.m_GameData.game.enemybombtimer == 0)
                {
                    this.m_GameData.game.enemybombtimer = this.m_GameData.rules.enemybombtimer;
                    this.AddEnemy(GAME_SPRITE_ENEMYBOMB);
                }

                
                if (this.m_GameData.game.enemytimer == 0)
                {
                    this.m_GameData.game.enemytimer = this.m_GameData.rules.enemytimer;
                    this.AddEnemy(GAME_SPRITE_ENEMY);
                }

            }

            //Powerpill detection
			if (this.PowerPillCollisionDetection() == 1 && this.m_GameData.gamestatus == MyGameData.GameStatus.Alive)
			{
				this.m_powerpill.status = 0;
				// The next power pill appears after the base rule plus one extra pill per
				// powerpillslide pills already scored. For example a rule of 10, a slide of 20 and
				// 60 pills gives 13.
				this.m_GameData.game.powerpilltimer = this.m_GameData.rules.powerpilltimer + (this.m_GameData.playerpills / this.m_GameData.rules.powerpillslide);
                this.m_powerpilltimetick = this.m_gameticks;
                // During rage a power pill extends rage by ragebonustimer seconds instead of
                // starting its own effect. Otherwise it starts the power effect and sprite, and
                // the looping powerup cue plays only if no looping cue is already running. Either
                // way the warning rumble is reset.
                if (m_GameData.rageeffect > 0)
                {
                    this.m_GameData.rageeffect += this.m_GameData.rules.ragebonustimer;
                    SetGamePadVibration(0);
                }
                else
                {
                    this.m_powerpill.effect = this.m_GameData.rules.poweruptimer;
                    SetGamePadVibration(0);
                    if (this.m_GameData.powerupsoundchannel == -1)
					{
						this.AddSound(GAME_SOUND_PLAYERPOWERUP);
					}
					this.SetPlayerType(1);
				}
			}

            //Bomb detection
            if (this.BombCollisionDetection() == 1)
            {
                this.m_bomb.status = 0;
                this.m_bomb.timer = this.m_GameData.rules.bombtimer;

                // A rage pickup fills rage to ragemax and restarts the 10-second decay grace.
                if (m_bomb.type == GAME_SPRITE_RAGEPOWERUP)
                {
                    AddSound(GAME_SOUND_RAGEPICKUP);
                    this.m_GameData.rage = m_GameData.rules.ragemax;
                    this.m_GameData.lastragetick = Environment.TickCount & Int32.MaxValue;
                
                }
                else if (m_bomb.type == GAME_SPRITE_BOMB_FREEZE)
                {
                    m_bomb.effect = 6;
                    m_bomb.status = 2;
                }
                else if (m_bomb.type == GAME_SPRITE_BOMB_NUKE)
                {
                    for (int i = 0; i < m_GameData.gameenemies; i++)
                    {
                        if (m_enemy[i].status == 1)
                        {
                            m_enemy[i].status = 0;
                            AddSound(GAME_SOUND_CRASH);
                            AddEnemyParticles(i);
                        }
                    }
                    m_bomb.effect = 3;
                    m_bomb.status = 2;
                }
                else
                {
                    AddBombParticles(Convert.ToInt16(m_bomb.x), Convert.ToInt16(m_bomb.y), m_bomb.width, m_bomb.height, m_bomb.type);
                }
                
            }

            // A grenade pack adds the rule's supply amount, capped at 99, and waits 42 pills
            // before it can appear again.
            if (GrenadePackCollisionDetection() == 1)
            {
                m_grenadepack.status = 0;
                m_grenadepack.timer = 42;
                m_GameData.game.playergrenades += m_GameData.rules.grenadessupplies;
                m_grenadepack.status = 0;
                AddSound(GAME_SOUND_GRENADEPICKUP);
                CheckMaxGrenades();
            }

            if (PlayerUPCollisionDetection() == 1)
            {
                m_playerup.status = 0;
                m_playerup.timer = m_GameData.rules.playeruptimer;
                m_GameData.playerlives ++;
                m_playerup.status = 0;
                AddSound(GAME_SOUND_PLAYERUP);
            }
        }

        /// <summary>
        /// Removes flagged enemies with the same swap-with-last compaction as CleanupParticles, so
        /// enemy order is not preserved.
        /// </summary>
        private void CleanupEnemies()
        {
            for (int i = 0; i < m_GameData.gameenemies; i++)
            {
                if (m_enemy[i].status == 0)
                {
                    if (i + 1 < m_GameData.gameenemies)
                    {
                        m_GameData.gameenemies--;
                        m_enemy[i] = m_enemy[m_GameData.gameenemies];
                        i--;
                    }
                    else
                    {
                        m_GameData.gameenemies--;
                    }
                }
            }
        }

        /// <summary>
        /// Respawns empty pickups whose pill counters have reached 0, then runs score-triggered
        /// script commands. Pickups are placed away from the player: left third (x &lt; 160) puts
        /// them at x 180–460, middle third picks 5–165 or 340–460 at random, right third uses
        /// 0–300, always with y 10–230. A spot overlapping the player is rerolled.
        /// </summary>
        private void RepopulateObjects()
        {
            Rectangle tmp;
            if (m_pill.status == 0)
            {
                do
                {

                    m_pill.y = myrnd(0, 220) + 10;
                    if (m_player.x < (480 / 3))
                    {
                        m_pill.x = myrnd(0, 280) + 180;
                    }
                    else if (m_player.x < ((480 / 3) * 2))
                    {
                        if (myrnd(0, 1) == 1)
                        {
                            m_pill.x = myrnd(0, 160) + 5;
                        }
                        else
                        {
                            m_pill.x = myrnd(0, 120) + 340;
                        }
                    }
                    else
                    {
                        m_pill.x = myrnd(0, 300);
                    }

                    m_pill.type = GAME_SPRITE_PILL;
                    tmp = this.SpritePosLookup(m_pill.type);
                    m_pill.status = 1;
                    m_pill.width = tmp.Width;
                    m_pill.height = tmp.Height;

                    // In Bomber the pill carries a 5 s countdown that sets its grenade reward; in
                    // other modes it has none.
                    if (m_GameData.game_mode == MyGameData.GameMode.Bomber)
                    {
                        m_pill.timer = 5;
                    }
                    else
                    {
                        m_pill.timer = 0;
                    }
                } while (PillCollisionDetection() == 1);
            }

            if (m_powerpill.status == 0 && m_GameData.game.powerpilltimer == 0)
            {
                do
                {
                    m_powerpill.y = myrnd(0, 220) + 10;
                    if (m_player.x < (480 / 3))
                    {
                        m_powerpill.x = myrnd(0, 280) + 180;
                    }
                    else if (m_player.x < ((480 / 3) * 2))
                    {
                        if (myrnd(0, 1) == 1)
                        {
                            m_powerpill.x = myrnd(0, 160) + 5;
                        }
                        else
                        {
                            m_powerpill.x = myrnd(0, 120) + 340;
                        }
                    }
                    else
                    {
                        m_powerpill.x = myrnd(0, 300);
                    }

                    m_powerpill.status = 1;
                    m_powerpill.type = GAME_SPRITE_POWERPILL;

                } while (PowerPillCollisionDetection() == 1);

            }

            if (m_bomb.status == 0 && m_bomb.timer == 0)
            {
                do
                {
                    m_bomb.y = myrnd(0, 220) + 10;
                    if (m_player.x < (480 / 3))
                    {
                        m_bomb.x = myrnd(0, 280) + 180;
                    }
                    else if (m_player.x < ((480 / 3) * 2))
                    {
                        if (myrnd(0, 1) == 1)
                        {
                            m_bomb.x = myrnd(0, 160) + 5;
                        }
                        else
                        {
                            m_bomb.x = myrnd(0, 120) + 340;
                        }
                    }
                    else
                    {
                        m_bomb.x = myrnd(0, 300);
                    }

                    // Sixteen equal outcomes: scatter 5/16, cluster 4/16, cluster storm 2/16, rage
                    // 2/16 and freeze 3/16. Nuke is not in the draw.
                    int n = myrnd(0, 15);
                    switch (n)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 13:
                            this.m_bomb.type = GAME_SPRITE_BOMB_SCATTER;
                            break;
                        case 4:
                        case 5:
                        case 6:
                        case 14:
                            this.m_bomb.type = GAME_SPRITE_BOMB_CLUSTER;
                            break;
                        case 7:
                        case 15:
                            this.m_bomb.type = GAME_SPRITE_BOMB_CLUSTERSTORM;
                            break;
                        case 8:
                        case 9:
                            this.m_bomb.type = GAME_SPRITE_RAGEPOWERUP;
                            break;
                        case 10:
                        case 11:
                        case 12:
                            this.m_bomb.type = GAME_SPRITE_BOMB_FREEZE;
                            break;

                    }

                    // A new bomb stays 6 s on the field before Update removes it, or before an
                    // unclaimed rage pickup explodes.
                    m_bomb.effect = 6;

                    tmp = this.SpritePosLookup(m_bomb.type);
                    m_bomb.status = 1;
                    m_bomb.width = tmp.Width;
                    m_bomb.height = tmp.Height;
                    m_bomb.timer = m_GameData.rules.bombtimer;


                } while (BombCollisionDetection() == 1);
            }

            if (m_grenadepack.status == 0 && m_grenadepack.timer == 0)
            {
                do
                {
                    m_grenadepack.y = myrnd(0, 220) + 10;
                    if (m_player.x < (480 / 3))
                    {
                        m_grenadepack.x = myrnd(0, 280) + 180;
                    }
                    else if (m_player.x < ((480 / 3) * 2))
                    {
                        if (myrnd(0, 1) == 1)
                        {
                            m_grenadepack.x = myrnd(0, 160) + 5;
                        }
                        else
                        {
                            m_grenadepack.x = myrnd(0, 120) + 340;
                        }
                    }
                    else
                    {
                        m_grenadepack.x = myrnd(0, 300);
                    }
                    // The grenade pack stays 5 s and the extra life 8 s on the field. Both reload
                    // their pill counters on placement.
                    m_grenadepack.effect = 5;
                    m_grenadepack.type = GAME_SPRITE_BOMB_GRENADEPACK;
                    m_grenadepack.frame = GAME_SPRITE_BOMB_GRENADEPACK;
                    tmp = this.SpritePosLookup(m_grenadepack.type);
                    m_grenadepack.status = 1;
                    m_grenadepack.width = tmp.Width;
                    m_grenadepack.height = tmp.Height;
                    m_grenadepack.timer = 42;

                } while (GrenadePackCollisionDetection() == 1);
            }

            if (m_playerup.status == 0 && m_playerup.timer == 0)
            {
                do
                {
                    m_playerup.y = myrnd(0, 220) + 10;
                    if (m_player.x < (480 / 3))
                    {
                        m_playerup.x = myrnd(0, 280) + 180;
                    }
                    else if (m_player.x < ((480 / 3) * 2))
                    {
                        if (myrnd(0, 1) == 1)
                        {
                            m_playerup.x = myrnd(0, 160) + 5;
                        }
                        else
                        {
                            m_playerup.x = myrnd(0, 120) + 340;
                        }
                    }
                    else
                    {
                        m_playerup.x = myrnd(0, 300);
                    }
                    m_playerup.effect = 8;
                    m_playerup.type = GAME_SPRITE_PLAYERUP;
                    m_playerup.frame = GAME_SPRITE_PLAYERUP;
                    tmp = this.SpritePosLookup(m_playerup.type);
                    m_playerup.status = 1;
                    m_playerup.width = tmp.Width;
                    m_playerup.height = tmp.Height;
                    m_playerup.timer = m_GameData.rules.playeruptimer;

                } while (PlayerUPCollisionDetection() == 1);
            }

            //load scripts
            System.Collections.ArrayList tmplist = scriptEng.GetScripts(m_GameData.playerpills);

            // Each add-enemy command adds Param2 enemies of the kind named by Param1. Each setting
            // command writes Param2 into the rule field named by Param1.
            if (tmplist.Count > 0)
            {
                for (int j = 0; j < tmplist.Count; j++)
                {
                    ScriptCommand sc = (ScriptCommand)tmplist[j];
                    if (sc.Cmd == Command.ScriptCmdAddEnemy)
                    {
                        for (int count = 0; count < sc.Param2; count++)
                        {
                            AddEnemy(EnemyCommandToInt(sc.Param1));
                        }
                    }
                    else if (sc.Cmd == Command.ScriptCmdModSetting)
                    {
                        UpdateGameSetting(sc);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a script enemy command to its sprite id for AddEnemy, returning 0 for any other
        /// command.
        /// </summary>
        private int EnemyCommandToInt(Command cmd)
        {
            switch (cmd)
            {
                case Command.EnemySpawn:
                    return GAME_SPRITE_ENEMY;
                case Command.BlockersSpawn:
                    return GAME_SPRITE_BLOCKER;
                case Command.SmartBlockersSpawn:
                    return GAME_SPRITE_SMARTBLOCKER;
                case Command.GenBlockersSpawn:
                    return GAME_SPRITE_GENBLOCKER;
                case Command.GenBombSpawn:
                    return GAME_SPRITE_ENEMYBOMB;
                case Command.HiveSpawn:
                    return GAME_SPRITE_HIVE;
                case Command.GenBabySpawn:
                    return GAME_SPRITE_BABY_SPAWN;
            }
            return 0;
        }

        /// <summary>
        /// Writes a script value into the round's rules. Per-pill spawn counters read these values
        /// when they next reload at zero, so a changed spawn rate applies from the following cycle.
        /// The listed grenade, bonus and bomb commands are accepted and ignored.
        /// </summary>
        private void UpdateGameSetting(ScriptCommand sc)
        {
            switch (sc.Param1)
            {
                case Command.PowerupSpawnStart:
                    m_GameData.rules.powerpilltimer = sc.Param2;
                    break;
            
                case Command.PowerupSpawnSlide:
                    m_GameData.rules.powerpillslide = sc.Param2;
                    break;
        
                case Command.PowerupTimer:
                    m_GameData.rules.poweruptimer = sc.Param2;
                    break;

                case Command.PlayerUpTimer:
                    m_GameData.rules.playeruptimer = sc.Param2;
                    break;

                case Command.GrenadesStart:
                    m_GameData.rules.playergrenades = sc.Param2;
                    break;
            
                case Command.GrenadesSpawn:
                case Command.GrenadesSupplies:
                case Command.GrenadePill:
                case Command.GrenadeHurt:
                case Command.GrenadeBonus:
                case Command.GrenadePillQty:
                case Command.BonusLifeSpawn:
                case Command.BombNuke:
                case Command.BombFreeze:
                case Command.BombScatter:
                case Command.BombCluster:
                case Command.BombClusterStorm:
                case Command.BombRage:
                    break;
            
                case Command.GenBabySpawn:
                    m_GameData.rules.babyspawntimer = sc.Param2;
                    break;
            
                case Command.BlockersSpawn:
                    m_GameData.rules.blockertimer = sc.Param2;
                    break;
        
                case Command.GenBombSpawn:
                    m_GameData.rules.enemybombtimer = sc.Param2;
                    break;
            
                case Command.EnemySpawn:
                    m_GameData.rules.enemytimer = sc.Param2;
                    break;
            
                case Command.GenBlockersSpawn:
                    m_GameData.rules.genblockertimer = sc.Param2;
                    break;
        
                case Command.HiveSpawn:
                    m_GameData.rules.hivetimer = sc.Param2;
                    break;
        
                case Command.SmartBlockersSpawn:
                    m_GameData.rules.smartblockertimer = sc.Param2;
                    break;

                case Command.BombSpawn:
                    m_GameData.rules.bombtimer = sc.Param2;
                    break;
                                   
                case Command.RageBonusTimer:
                    m_GameData.rules.ragebonustimer = sc.Param2;
                    break;
                   
                case Command.RageMax:
                    m_GameData.rules.ragemax = sc.Param2;
                    break;
                  
                case Command.RagePerKill:
                    m_GameData.rules.rageperkill = sc.Param2;
                    break;
            }
        }

        /// <summary>
        /// Stores this round's score as the mode's best when it is higher and flags it for posting,
        /// which DrawGameObjects does a frame or two later.
        /// </summary>
        private void GameOverCheckHighScore()
        {
			if (m_GameData.playerpills > MyScoreboard.GetHighscore(m_GameData.GetGameMode(m_GameData.game_mode)))
			{
                MyScoreboard.SetHighscore(m_GameData.GetGameMode(m_GameData.game_mode), m_GameData.playerpills);
				this.bBeatHighScore = true;
			}
        }

        /// <summary>
        /// Stops the looping power or rage cue at once, marks no cue playing and stops rumble.
        /// m_cue must already hold a cue, which callers ensure by checking powerupsoundchannel
        /// first.
        /// </summary>
        private void TurnPowerupSoundOff()
        {
            m_cue.Stop(AudioStopOptions.Immediate);
            m_GameData.powerupsoundchannel = -1;
            SetGamePadVibration(0);
        }

        /// <summary>
        /// Spends all stored rage on the rage state. A running power pill is cancelled with its
        /// cue, the rage cue starts if none is playing, and the duration is rage / 60 seconds; rage
        /// 300 gives 5 s.
        /// </summary>
        private void TurnOnRage()
        {
            if (this.m_powerpill.effect > 0 && this.m_GameData.powerupsoundchannel != -1)
            {
                TurnPowerupSoundOff();
                this.m_powerpill.effect = 0;
            }

            if (this.m_GameData.powerupsoundchannel == -1)
            {
                this.AddSound(GAME_SOUND_PLAYERRAGE);
            }
            SetPlayerType(GAME_SPRITE_PLAYERRAGE);
            this.m_GameData.rageeffect = (float)this.m_GameData.rage / 60;
            this.m_GameData.rage = 0;
        }

        /// <summary>
        /// Adds rageperkill per kill, capped at ragemax, then a combo bonus from the time since the
        /// previous kill: under 1 s another full amount, under 2 s half, under 3 s a quarter, under
        /// 5 s a fifth. With 20 per kill, a kill 1.5 s after the last gives 20 + 10 = 30. The kill
        /// time is then stored, restarting the decay grace.
        /// </summary>
        private void GenerateRage()
        {
            m_GameData.rage += m_GameData.rules.rageperkill;
            if (m_GameData.rage > m_GameData.rules.ragemax)
            {
                m_GameData.rage = m_GameData.rules.ragemax;
            }
            int tmptick = (Environment.TickCount & Int32.MaxValue) - m_GameData.lastragetick;
            if (tmptick < 5000)
            {
                if (tmptick < 1000)
                {
                    m_GameData.rage += m_GameData.rules.rageperkill;
                }
                else if (tmptick < 2000)
                {
                    m_GameData.rage += m_GameData.rules.rageperkill / 2;
                }
                else if (tmptick < 3000)
                {
                    m_GameData.rage += m_GameData.rules.rageperkill / 4;
                }
                else
                {
                    m_GameData.rage += m_GameData.rules.rageperkill / 5;
                }
            }
            m_GameData.lastragetick = Environment.TickCount & Int32.MaxValue;
        }

        /// <summary>
        /// Ends rage by reverting the sprite, stopping the looping cue if one is marked playing,
        /// and stopping rumble.
        /// </summary>
        private void TurnOffRage()
        {
            SetPlayerType(GAME_SPRITE_PLAYER);
            if (this.m_GameData.powerupsoundchannel == 1)
            {
                m_cue.Stop(AudioStopOptions.Immediate);
                m_GameData.powerupsoundchannel = -1;
            }
            SetGamePadVibration(0);
        }

        /// <summary>
        /// Switches between the normal player sprite and the larger power or rage sprites. Size and
        /// radius come from the lookup. Growing moves the sprite 5 px up-left (clamped at 0) and
        /// shrinking moves it 5 px down-right, so the centre stays put; power to rage needs no
        /// shift. Any type other than power or rage gives the normal sprite.
        /// </summary>
        private void SetPlayerType(int type)
        {
            int tmptype = m_player.type;
            if (tmptype == GAME_SPRITE_PLAYERPOWER || tmptype == GAME_SPRITE_PLAYERRAGE)
            {
                if (type == GAME_SPRITE_PLAYERPOWER || type == GAME_SPRITE_PLAYERRAGE)
                {
                    m_player.type = type;
                    m_player.width = this.SpritePosLookup(m_player.type).Width;
                    m_player.height = this.SpritePosLookup(m_player.type).Height;
                    m_player.radius = m_player.width / 2;
                    m_player.timer = 15f;
                }
                else
                {
                    m_player.x += 5;
                    m_player.y += 5;
                    m_player.type = GAME_SPRITE_PLAYER;
                    m_player.width = this.SpritePosLookup(m_player.type).Width;
                    m_player.height = this.SpritePosLookup(m_player.type).Height;
                    m_player.radius = m_player.width / 2;
                    m_player.timer = 0f;
                }
            }
            else
            {
                if (type == GAME_SPRITE_PLAYERPOWER || type == GAME_SPRITE_PLAYERRAGE)
                {
                    if (m_player.x >= 5)
                    {
                        m_player.x -= 5;
                    }
                    else
                    {
                        m_player.x = 0;
                    }
                    if (m_player.y >= 5)
                    {
                        m_player.y -= 5;
                    }
                    else
                    {
                        m_player.y = 0;
                    }
                    m_player.type = type;
                    m_player.width = this.SpritePosLookup(m_player.type).Width;
                    m_player.height = this.SpritePosLookup(m_player.type).Height;
                    m_player.radius = m_player.width / 2;
                    m_player.timer = 15f;
                }
                else
                {
                    m_player.type = GAME_SPRITE_PLAYER;
                    m_player.width = this.SpritePosLookup(m_player.type).Width;
                    m_player.height = this.SpritePosLookup(m_player.type).Height;
                    m_player.radius = m_player.width / 2;
                    m_player.timer = 0f;
                }
            }
        }

        /// <summary>
        /// Queues a sound in the first free slot, to be played by PlayGameSoundQueue later in the
        /// same Update. When all 16 slots are pending, the sound is dropped.
        /// </summary>
        private void AddSound(int soundnum)
		{
			for (int i = 0; i < MAX_SOUNDS; i++)
			{
				if (!this.m_SoundData[i].active)
				{
					this.m_SoundData[i].soundnum = soundnum;
					if (soundnum == GAME_SOUND_PLAYERPOWERUP)
					{
						this.m_SoundData[i].repeat = 0;
					}
					else
					{
						this.m_SoundData[i].repeat = 0;
					}
					this.m_SoundData[i].active = true;
					break;
				}
			}
		}

        /// <summary>
        /// Caps the grenade stock at 99, which keeps the HUD count at two digits.
        /// </summary>
        private void CheckMaxGrenades()
        {
            if (m_GameData.game.playergrenades > 99)
            {
                m_GameData.game.playergrenades = 99;
            }
        }

        /// <summary>
        /// Drops a live grenade centred on the player with a 2 s fuse. It needs at least one
        /// grenade in stock and a free slot, and it spends a grenade only when one is placed.
        /// </summary>
        private void DropLiveGrenade()
        {
            if (m_GameData.game.playergrenades < 1)
                return;
            Rectangle tmprect;

            tmprect = this.SpritePosLookup(GAME_SPRITE_LIVE_GRENADE);
            if (m_GameData.livegrenades < MAX_GRENADES)
            {
                m_grenade[m_GameData.livegrenades].x = m_player.x + (m_player.width / 2) - (tmprect.Width / 2);
                m_grenade[m_GameData.livegrenades].y = m_player.y + (m_player.height / 2) - (tmprect.Height / 2);
                m_grenade[m_GameData.livegrenades].timer = 2f;
                m_grenade[m_GameData.livegrenades].width = tmprect.Width;
                m_grenade[m_GameData.livegrenades].height = tmprect.Height;
                m_grenade[m_GameData.livegrenades].type = GAME_SPRITE_LIVE_GRENADE;
                m_grenade[m_GameData.livegrenades].frame = GAME_SPRITE_LIVE_GRENADE;
                m_grenade[m_GameData.livegrenades].effect = 12f;
                m_grenade[m_GameData.livegrenades].status = 1;
                m_GameData.livegrenades++;
                m_GameData.game.playergrenades--;
            }
        }

        /// <summary>
        /// Adds one enemy of the given kind at the end of m_enemy, or does nothing when full. It is
        /// placed on the side of the field away from the player, given a random speed on one axis
        /// and a kind-specific state timer.
        /// </summary>
        private void AddEnemy(int type)
        {
            int dir = 1;
            int tempMax = 0;
            float ran = 0;
            int tempMin = 0;

            if (m_GameData.gameenemies >= MAX_ENEMIES)
            {
                return;
            }


            m_enemy[m_GameData.gameenemies].type = type;
            m_enemy[m_GameData.gameenemies].frame = this.m_enemy[m_GameData.gameenemies].type;
            m_enemy[m_GameData.gameenemies].effect = 0;

            if (m_GameData.menu_active == MyGameData.GameScreen.MainMenu)
            {
                // On the menu enemies spread over the whole width. In play they start on the far
                // side: player x < 160 puts them at 240–459, x < 250 at 360–460, x < 320 at 1–161
                // and otherwise 1–241, and the last two flip horizontal motion toward the left.
                m_enemy[m_GameData.gameenemies].x = myrnd(5, 480 - 20);
            }
            else
            {
                if (m_player.x < (480 / 3))
                {
                    m_enemy[m_GameData.gameenemies].x = myrnd(0, 219) + 240;
                }
                else if (m_player.x < 250)
                {
                    m_enemy[m_GameData.gameenemies].x = myrnd(0, 100) + 360;
                }
                else if (m_player.x < ((480 / 3) * 2))
                {
                    dir = -1;
                    m_enemy[m_GameData.gameenemies].x = myrnd(0, 160) + 1;
                }
                else
                {
                    m_enemy[m_GameData.gameenemies].x = myrnd(0, 240) + 1;
                    dir = -1;
                }
            }

            m_enemy[m_GameData.gameenemies].y = myrnd(0, 240) + 10;

            //speed range grows with the pills collected
            tempMin = 50 + m_GameData.playerpills / 5;
            if (tempMin > 150)
            {
                tempMin = 150;
            }
            tempMax = 100 + m_GameData.playerpills / 3;
            if (tempMax > 400)
            {
                tempMax = 400;
            }

            // Other kinds use 20 to 80 px/s, with the top raised to 150, 200 and 250 past 50, 100
            // and 150 pills.
            if (type != GAME_SPRITE_ENEMY)
            {
                tempMin = 20;
                tempMax = 80;
                if (m_GameData.playerpills > 150)
                {
                    tempMax = 250;
                }
                else if (m_GameData.playerpills > 100)
                {
                    tempMax = 200;
                }
                else if (m_GameData.playerpills > 50)
                {
                    tempMax = 150;
                }
            }

            ran = myrnd(tempMin, tempMax);

            // myrnd(0, 1000) has 501 even and 500 odd results, so vertical motion is very slightly
            // more likely. Vertical motion always starts downward because dir applies only to vx.
            int num = myrnd(0, 1000) % 2;

            if (num == 1)
            {
                m_enemy[m_GameData.gameenemies].vx = ran * dir;
                m_enemy[m_GameData.gameenemies].vy = 0;
            }
            else
            {
                m_enemy[m_GameData.gameenemies].vy = ran;
                m_enemy[m_GameData.gameenemies].vx = 0;
            }

            m_enemy[m_GameData.gameenemies].width = this.SpritePosLookup(type).Width;
            m_enemy[m_GameData.gameenemies].height = this.SpritePosLookup(type).Height;
            m_enemy[m_GameData.gameenemies].radius = m_enemy[m_GameData.gameenemies].width / 2;
            m_enemy[m_GameData.gameenemies].status = 1;

            // Blockers, gen-blockers, enemy bombs and baby spawns start with a 3 to 8 s run. A
            // hive stays still and spawns every 3 to 5 s. A smart blocker gets a near-zero timer
            // so it changes state on the next UpdateSprites.
            if ((type == GAME_SPRITE_GENBLOCKER) || (type == GAME_SPRITE_BLOCKER) ||
                 (type == GAME_SPRITE_ENEMYBOMB) || (type == GAME_SPRITE_BABY_SPAWN))
            {
                m_enemy[m_GameData.gameenemies].timer = myrnd(180, 480) / 60;
            }
            else if (type == GAME_SPRITE_HIVE)
            {
                m_enemy[m_GameData.gameenemies].timer = myrnd(180, 300) / 60;
                m_enemy[m_GameData.gameenemies].vx = 0;
                m_enemy[m_GameData.gameenemies].vy = 0;
            }
            else if(type == GAME_SPRITE_SMARTBLOCKER)
            {
                m_enemy[m_GameData.gameenemies].timer = 0.00001f;
            }
            m_GameData.gameenemies++;
        }

        /// <summary>
        /// Adds an enemy of the given kind at its parent's position plus 2 px. It is used by hives
        /// for baby spawns and gen-blockers for regular enemies. It uses the regular enemy speed
        /// range for every kind and starts horizontal motion rightward.
        /// </summary>
        private void AddEnemySpawn(int enemynum, int type)
        {
            int dir = 1;
            int tempMax = 0;
            int ran = 0;
            int tempMin = 0;

            if (m_GameData.gameenemies >= MAX_ENEMIES)
            {
                return;
            }

            m_enemy[m_GameData.gameenemies].x = m_enemy[enemynum].x + 2;
            m_enemy[m_GameData.gameenemies].y = m_enemy[enemynum].y + 2;
            m_enemy[m_GameData.gameenemies].type = type;
            m_enemy[m_GameData.gameenemies].frame = this.m_enemy[m_GameData.gameenemies].type;
            m_enemy[m_GameData.gameenemies].effect = 0;

            if (type == GAME_SPRITE_BABY_SPAWN)
            {
                m_enemy[m_GameData.gameenemies].timer = myrnd(120, 480) / 60;
            }

            //speed range grows with the pills collected
            tempMin = 50 + m_GameData.playerpills / 5;
            if (tempMin > 150)
            {
                tempMin = 150;
            }
            tempMax = 100 + m_GameData.playerpills / 3;
            if (tempMax > 400)
            {
                tempMax = 400;
            }

            ran = myrnd(tempMin, tempMax);

            int num = myrnd(0, 1000) % 2;

            if (num == 1)
            {
                m_enemy[m_GameData.gameenemies].vx = ran * dir;
                m_enemy[m_GameData.gameenemies].vy = 0;
            }
            else
            {
                m_enemy[m_GameData.gameenemies].vy = ran;
                m_enemy[m_GameData.gameenemies].vx = 0;
            }

            m_enemy[m_GameData.gameenemies].width = this.SpritePosLookup(type).Width;
            m_enemy[m_GameData.gameenemies].height = this.SpritePosLookup(type).Height;
            m_enemy[m_GameData.gameenemies].radius = m_enemy[m_GameData.gameenemies].width / 2;
            m_enemy[m_GameData.gameenemies].status = 1;

            
            m_GameData.gameenemies++;
        }

        /// <summary>
        /// Appends a bullet with the given fuse or lifetime. The direction units are scaled by 50
        /// into pixels per second, so (3, 0) moves 150 px/s right and (2, 2) about 141 px/s.
        /// Returns the new index, or -1 once the count reaches 199.
        /// </summary>
        private int AddBullet(int x, int y, int ax, int ay, int type, float life)
        {
            if (m_GameData.bullets == MAX_BULLETS - 1)
            {
                return -1;
            }
            else
            {
                ax = ax * 50;
                ay = ay * 50;
                m_bullet[m_GameData.bullets].x = x;
                m_bullet[m_GameData.bullets].y = y;
                m_bullet[m_GameData.bullets].vx = ax;
                m_bullet[m_GameData.bullets].vy = ay;

                m_bullet[m_GameData.bullets].type = type;
                m_bullet[m_GameData.bullets].timer = life;
                m_bullet[m_GameData.bullets].status = 1;

                m_bullet[m_GameData.bullets].width = this.SpritePosLookup(type).Width;
                m_bullet[m_GameData.bullets].height = this.SpritePosLookup(type).Height;
                m_bullet[m_GameData.bullets].radius = m_bullet[m_GameData.bullets].width / 2;

                m_GameData.bullets++;
                return m_GameData.bullets - 1;
            }
        }

        /// <summary>
        /// Rounds the float velocity to integers with Convert.ToInt16 and forwards to AddParticle,
        /// sharing its capacity check.
        /// </summary>
        private int AddParticle3(int x, int y, float ax, float ay, int type, int life)
        {
            if (m_GameData.particles == MAX_PARTICLES - 1)
            {
                return -1;
            }
            else
            {
                return AddParticle(x, y, Convert.ToInt16(ax), Convert.ToInt16(ay), type, life);
            }
        }

         private int AddParticle2(int x, int y, float ax, float ay, int type, int life)
        {
            if (m_GameData.particles == MAX_PARTICLES - 1)
            {
                return -1;
            }
            else
            {
                m_particle[m_GameData.particles].x = x;
                m_particle[m_GameData.particles].y = y;
                m_particle[m_GameData.particles].vx = ax;
                m_particle[m_GameData.particles].vy = ay;

                // A fading particle's starting sprite follows its life the same way
                // UpdateParticles will later update it: under 1 s stage 3, under 2 s stage 2,
                // otherwise stage 1. Cluster particles are not remapped here and keep the given
                // type.
                if (type == GAME_SPRITE_PARTICLE_ENEMY3 ||
                    type == GAME_SPRITE_PARTICLE_ENEMY2 ||
                    type == GAME_SPRITE_PARTICLE_ENEMY1)
                {
                    if (life < 1)
                    {
                        type = GAME_SPRITE_PARTICLE_ENEMY3;
                    }
                    else if (life < 2)
                    {
                        type = GAME_SPRITE_PARTICLE_ENEMY2;
                    }
                    else
                    {
                        type = GAME_SPRITE_PARTICLE_ENEMY1;
                    }
                }
                else if (type == GAME_SPRITE_GRENADE_PARTICLE3 ||
                    type == GAME_SPRITE_GRENADE_PARTICLE2 ||
                    type == GAME_SPRITE_GRENADE_PARTICLE1)
                {
                    if (life < 1)
                    {
                        type = GAME_SPRITE_GRENADE_PARTICLE3;
                    }
                    else if (life < 2)
                    {
                        type = GAME_SPRITE_GRENADE_PARTICLE2;
                    }
                    else
                    {
                        type = GAME_SPRITE_GRENADE_PARTICLE1;
                    }
                }

                m_particle[m_GameData.particles].type = type;
                m_particle[m_GameData.particles].timer = life;
                m_particle[m_GameData.particles].status = 1;
                m_particle[m_GameData.particles].width = this.SpritePosLookup(type).Width;
                m_particle[m_GameData.particles].height = this.SpritePosLookup(type).Height;
                m_GameData.particles++;
                return m_GameData.particles - 1;
            }
        }

        /// <summary>
        /// Appends a sprite particle with integer velocity and an integer life in seconds. A fading
        /// type is set to the stage matching that life. Returns the new index, or -1 when the array
        /// is full.
        /// </summary>
        private int AddParticle(int x, int y, int ax, int ay, int type, int life)
        {
            if (m_GameData.particles == MAX_PARTICLES - 1)
            {
                return -1;
            }
            else
            {

                m_particle[m_GameData.particles].x = x;
                m_particle[m_GameData.particles].y = y;
                m_particle[m_GameData.particles].vx = ax;
                m_particle[m_GameData.particles].vy = ay;

                if (type == GAME_SPRITE_PARTICLE_ENEMY3 ||
                    type == GAME_SPRITE_PARTICLE_ENEMY2 ||
                    type == GAME_SPRITE_PARTICLE_ENEMY1)
                {
                    if (life < 1)
                    {
                        type = GAME_SPRITE_PARTICLE_ENEMY3;
                    }
                    else if (life < 2)
                    {
                        type = GAME_SPRITE_PARTICLE_ENEMY2;
                    }
                    else
                    {
                        type = GAME_SPRITE_PARTICLE_ENEMY1;
                    }
                }
                else if (type == GAME_SPRITE_GRENADE_PARTICLE3 ||
                    type == GAME_SPRITE_GRENADE_PARTICLE2 ||
                    type == GAME_SPRITE_GRENADE_PARTICLE1)
                {
                    if (life < 1)
                    {
                        type = GAME_SPRITE_GRENADE_PARTICLE3;
                    }
                    else if (life < 2)
                    {
                        type = GAME_SPRITE_GRENADE_PARTICLE2;
                    }
                    else
                    {
                        type = GAME_SPRITE_GRENADE_PARTICLE1;
                    }
                }

                m_particle[m_GameData.particles].type = type;
                m_particle[m_GameData.particles].timer = life;
                m_particle[m_GameData.particles].status = 1;
                m_particle[m_GameData.particles].width = this.SpritePosLookup(type).Width;
                m_particle[m_GameData.particles].height = this.SpritePosLookup(type).Height;
                m_GameData.particles++;
                return m_GameData.particles - 1;
            }
        }

        /// <summary>
        /// Enemy death debris: 64 small fading particles sprayed at up to 200 px/s in random
        /// directions from within 3 px of the enemy's centre, with 1 to 3 s of life. Four larger
        /// fragments follow, one per diagonal quadrant, each moving 50 to 200 px/s on both axes.
        /// </summary>
        private void AddEnemyParticles(int enemynum)
        {
            float tmpvx;
            float tmpvy;
            for (int j = 0; j < 64; j++)
            {

                tmpvx = myrnd(-200, 200);
                tmpvy = myrnd(-200, 200);
                AddParticle3(Convert.ToInt16(m_enemy[enemynum].x + (m_enemy[enemynum].width / 2)) + myrnd(-3, 3),
                    Convert.ToInt16(m_enemy[enemynum].y + (m_enemy[enemynum].height / 2)) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY1, myrnd(1, 3));
            }

            tmpvy = myrnd(-200, -50);
            tmpvx = myrnd(-200, -50);
            AddParticle3(Convert.ToInt16(m_enemy[enemynum].x + (m_enemy[enemynum].width / 2)) + myrnd(-3, 3),
                    Convert.ToInt16(m_enemy[enemynum].y + (m_enemy[enemynum].height / 2)) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY, myrnd(1, 3));

            tmpvy = myrnd(-200, -50);
            tmpvx = myrnd(50, 200);
            AddParticle3(Convert.ToInt16(m_enemy[enemynum].x + (m_enemy[enemynum].width / 2)) + myrnd(-3, 3),
                    Convert.ToInt16(m_enemy[enemynum].y + (m_enemy[enemynum].height / 2)) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY, myrnd(1, 3));

            tmpvy = myrnd(50, 200);
            tmpvx = myrnd(-200, -50);
            AddParticle3(Convert.ToInt16(m_enemy[enemynum].x + (m_enemy[enemynum].width / 2)) + myrnd(-3, 3),
                    Convert.ToInt16(m_enemy[enemynum].y + (m_enemy[enemynum].height / 2)) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY, myrnd(1, 3));

            tmpvy = myrnd(50, 200);
            tmpvx = myrnd(50, 200);
            AddParticle3(Convert.ToInt16(m_enemy[enemynum].x + (m_enemy[enemynum].width / 2)) + myrnd(-3, 3),
                    Convert.ToInt16(m_enemy[enemynum].y + (m_enemy[enemynum].height / 2)) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY, myrnd(1, 3));
           
        }

        /// <summary>
        /// Turns an explosion of the given kind into bullets, debris and a sound at the centre of
        /// the given rectangle. Only the branch matching type runs.
        /// </summary>
        private void AddBombParticles(int bombx, int bomby, int bombwidth, int bombheight, int type)
        {
            int tnum;
 
            // Live grenade: 16 bullets in a fixed ring at roughly 140–160 px/s with 0.4 s of life,
            // plus 128 grenade particles. The bullets kill enemies in every mode but harm the
            // player only in Bomber.
            if (type == GAME_SPRITE_LIVE_GRENADE)
            {
                AddSound(GAME_SOUND_EXPLOSION);
                int btype;
                if (m_GameData.game_mode == MyGameData.GameMode.Bomber)
                {
                    btype = GAME_SPRITE_BULLET_GRENADE_HURT;
                }
                else
                {
                    btype = GAME_SPRITE_BULLET_GRENADE_SAFE;
                }
                float tmplife = 0.4f;
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 0, -3, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 3, 0, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 0, 3, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -3, 0, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 2, -2, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 2, 2, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -2, 2, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -2, -2, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 1, -3, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 3, -1, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 3, 1, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), 1, 3, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -1, 3, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -3, 1, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -3, -1, btype, tmplife);
                AddBullet(bombx + (bombwidth/2), bomby + (bombheight/2), -1, -3, btype, tmplife);


                tnum = 4;
                int z = tnum * 32;
                for (int j = 0; j < z; j++)
                {
                    float tmpvx = myrnd(-200, 200);
                   
                    float tmpvy = myrnd(-200, 200);
                    AddParticle3(bombx + (bombwidth / 2) + myrnd(-3, 3),
                        bomby + (bombheight / 2) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_GRENADE_PARTICLE1, myrnd(1, 4));
                }
            }
            else if (type == GAME_SPRITE_BOMB_SCATTER)
            {
                // Scatter bomb: two rounds of 12 bullets (24 in all) in random directions across
                // the four quadrants, each with 4 s of life. They damage enemies only.
                AddSound(GAME_SOUND_EXPLOSION2);
                for (int i = 0; i < 2; i++)
                {
                    tnum = 4;
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 5) * -1, GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 5) * -1, GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 5), GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 5), GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 5) * -1, GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 5) * -1, GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 5), GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 5), GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 2) * -1, GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 2) * -1, GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 2), GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 2), GAME_SPRITE_BULLET_GRENADE_SAFE, tnum);
                }

                int z = 128;
                for (int j = 0; j < z; j++)
                {
                    float tmpvx = myrnd(-200, 200);
                    float tmpvy = myrnd(-200, 200);
                    AddParticle3(bombx + (bombwidth / 2) + myrnd(-3, 3),
                        bomby + (bombheight / 2) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_GRENADE_PARTICLE1, myrnd(1, 4));
                }
            }
            else if (type == GAME_SPRITE_ENEMYBOMB)
            {
                // Enemy bomb: 24 bullets like the scatter pattern but of the enemy-bomb type,
                // which kills the player, each lasting 1 to 3 whole seconds.
                AddSound(GAME_SOUND_EXPLOSION2);
                for (int i = 0; i < 2; i++)
                {
                    tnum = 3;
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 5) * -1, GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 5) * -1, GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 5), GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 5), GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 5) * -1, GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 5) * -1, GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 5), GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 5), GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 2) * -1, GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 2) * -1, GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 2), GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 2), GAME_SPRITE_BULLET_ENEMYBOMB, myrnd(1, tnum));
                }
                tnum = 4;
                int z = tnum * 32;
                for (int j = 0; j < z; j++)
                {
                    float tmpvx = myrnd(-200, 200);
                    float tmpvy = myrnd(-200, 200);
                    AddParticle3(bombx + (bombwidth / 2) + myrnd(-3, 3),
                        bomby + (bombheight / 2) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY1, myrnd(1, 4));
                }
            }
            else if (type == GAME_SPRITE_RAGEPOWERUP)
            {
                // Unclaimed rage pickup: 24 rage bullets with 10 s of life. Rage bullets kill the
                // player as well as enemies.
                AddSound(GAME_SOUND_EXPLOSION2);
                for (int i = 0; i < 2; i++)
                {
                    tnum = 10;

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 5) * -1, GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 5) * -1, GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 5), GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 5), GAME_SPRITE_BULLET_RAGE, tnum);

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 5) * -1, GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 5) * -1, GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 5), GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 5), GAME_SPRITE_BULLET_RAGE, tnum);

                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 2) * -1, GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 2) * -1, GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5), myrnd(1, 2), GAME_SPRITE_BULLET_RAGE, tnum);
                    AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 5) * -1, myrnd(1, 2), GAME_SPRITE_BULLET_RAGE, tnum);
                }
                tnum = 4;
                int z = tnum * 32;
                for (int j = 0; j < z; j++)
                {
                    float tmpvx = myrnd(-200, 200);
                    float tmpvy = myrnd(-200, 200);
                    AddParticle3(bombx + (bombwidth / 2) + myrnd(-3, 3),
                        bomby + (bombheight / 2) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_PARTICLE_ENEMY1, myrnd(1, 4));
                }
            }

            // Cluster bomb: the same fixed 16-direction ring as the live grenade, using cluster
            // bullets, plus 128 cluster particles.
            if (type == GAME_SPRITE_BOMB_CLUSTER)
            {
                AddSound(GAME_SOUND_EXPLOSION);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 0, -3, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 3, 0, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 0, 3, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -3, 0, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 2, -2, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 2, 2, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -2, 2, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -2, -2, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 1, -3, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 3, -1, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 3, 1, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), 1, 3, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -1, 3, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -3, 1, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -3, -1, GAME_SPRITE_BULLET_CLUSTER, 1f);
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), -1, -3, GAME_SPRITE_BULLET_CLUSTER, 1f);

                tnum = 4;
                int z = tnum * 32;
                for (int j = 0; j < z; j++)
                {
                    float tmpvx = myrnd(-200, 200);
                    float tmpvy = myrnd(-200, 200);
                    AddParticle3(bombx + (bombwidth / 2) + myrnd(-3, 3),
                        bomby + (bombheight / 2) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_CLUSTER_PARTICLE1, myrnd(1, 4));
                }
            }
            if (type == GAME_SPRITE_BOMB_FREEZE)
            {
                AddSound(GAME_SOUND_FREEZE);
            }
            // Cluster storm: four bullets on random diagonals with fuses of 0.3 to 1.0 s. When
            // each fuse ends, UpdateBullets bursts it into a 16-bullet cluster ring, giving 64
            // cluster bullets in all.
            if (type == GAME_SPRITE_BOMB_CLUSTERSTORM)
            {
                AddSound(GAME_SOUND_EXPLOSION);

                float tmplife = myrnd(3, 10) / 10f;
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 2) * -1, GAME_SPRITE_BULLET_CLUSTERSTORM, tmplife);
                tmplife = myrnd(3, 10) / 10f;
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 2) * -1, GAME_SPRITE_BULLET_CLUSTERSTORM, tmplife);
                tmplife = myrnd(3, 10) / 10f;
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2), myrnd(1, 2), GAME_SPRITE_BULLET_CLUSTERSTORM, tmplife);
                tmplife = myrnd(3, 10) / 10f;
                AddBullet(bombx + (bombwidth / 2), bomby + (bombheight / 2), myrnd(1, 2) * -1, myrnd(1, 2), GAME_SPRITE_BULLET_CLUSTERSTORM, tmplife);

                tnum = 4;
                int z = tnum * 32;
                for (int j = 0; j < z; j++)
                {
                    float tmpvx = myrnd(-200, 200);
                    float tmpvy = myrnd(-200, 200);
                    AddParticle3(bombx + (bombwidth / 2) + myrnd(-3, 3),
                        bomby + (bombheight / 2) + myrnd(-3, 3), tmpvx, tmpvy, GAME_SPRITE_CLUSTER_PARTICLE1, myrnd(1, 4));
                }
            }
        }

        /// <summary>
        /// Sets pad rumble to 0.7 on both motors for level 1 and off for anything else. It acts
        /// only under gamepad control and only when the level changes.
        /// </summary>
        private void SetGamePadVibration(int vib)
        {		
	        if (GameController != GameControllers.GamePad) return;		
	        if (vib == m_Vibration) return;		
	        if (vib == 1)
            {
		        GamePad.SetVibration(PlayerIndex.One,0.7f,0.7f);
            }
	        else
            {
		        GamePad.SetVibration(PlayerIndex.One,0f,0f);
            }
            m_Vibration = vib;
        }
        
    }
}
