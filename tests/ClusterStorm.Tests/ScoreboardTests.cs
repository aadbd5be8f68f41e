/*
 * Saves a scoreboard to its encrypted file and loads it back with fresh boards keyed by
 * NewScoreboard. The storage folder is new on each run, through XDG_CONFIG_HOME.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using HighscoreLib;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ClusterStorm.Tests
{
    public class ScoreboardTests
    {
        static Scoreboard NewScoreboard(byte key)
        {
            Scoreboard board = new Scoreboard();
            // 24 key bytes select AES-192. Only the first byte differs between boards, and only
            // the first 16 bytes of the second array become the IV.
            byte[] k1 = new byte[24];
            k1[0] = key;
            board.Crypto.SetKeys(k1, new byte[24]);
            return board;
        }

        [Fact]
        public void BestScoreOfEachModeIsSavedEncryptedAndLoadedBack()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "ClusterStormTests", Guid.NewGuid().ToString()));
            StorageDevice device = new StorageDevice();

            Scoreboard empty = NewScoreboard(0);
            empty.LoadGameData(device);
            Assert.Equal((0, "", ""), (empty.GetHighscore(2), empty.UserName, empty.Tag));

            Scoreboard saved = NewScoreboard(0);
            for (int mode = 1; mode <= 4; mode++)
                saved.SetHighscore(mode, 10 * mode);
            // Mode 2 is overwritten from 20 to 150, so four entries are written.
            saved.SetHighscore(2, 150);
            saved.SaveGameData(device);
            Assert.True(saved.GameSaved);

            Scoreboard loaded = NewScoreboard(0);
            loaded.LoadGameData(device);
            Assert.Equal((10, 150, 30, 40, 0), (loaded.GetHighscore(1), loaded.GetHighscore(2), loaded.GetHighscore(3), loaded.GetHighscore(4), loaded.GetHighscore(0)));
            // GameSaved is set only by saving, not by loading.
            Assert.False(loaded.GameSaved);

            // A board keyed with a different first byte cannot decrypt the file.
            Assert.ThrowsAny<CryptographicException>(() => NewScoreboard(1).LoadGameData(device));
        }
    }
}
