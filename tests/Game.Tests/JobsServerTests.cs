/*
 * Tests of the parts that rest on the test server started by TestGame. They cover the start sync
 * that copies server files into the game's data directory, the high score list that pages through
 * the server and falls back to the local list, and the dialogs for server errors and a lost
 * connection. Two tests switch CurrentCulture to de-DE, with its decimal comma, and restore it in
 * finally. This checks that numbers travel with a dot while the screen still shows them in the
 * device's format.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using DralaLin.UI;
using Xunit;

/// <summary>
/// The jobs that rest on the server: the sync at start, the high score list and the link itself.
/// </summary>
public class JobsServerTests
{
    [Fact]
    public void Job02_TheStartSyncSavesTheServersDataAndSwitchesAnEndedChallenge()
    {
        // The challenge stays active for only three more seconds, written in the sortable format
        // that the challenge files use.
        string ending = DateTime.Now.AddSeconds(3).ToString("s");
        string data = TestGame.ServerData("ADS.txt", "0.5", "Localization/French.txt", "QUIT=QUITTER\n",
            "Challenges/ending/challenge.txt",
            "displayName=Ending\nvisibleFrom=2020-01-01T00:00:00\nvisibleUntil=2099-01-01T00:00:00\nactiveFrom=2020-01-01T00:00:00\nactiveUntil=" + ending + "\npriority=5\n");
        // On a device with a decimal comma: the ad probability comes with a dot.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (TestGame game = new TestGame(data))
            {
                Assert.Contains("newsTicker: " + File.ReadAllText(Path.Combine(data, "TICKER.txt")).Trim(), game.Show());
                Assert.Equal(File.ReadAllText(Path.Combine(data, "CREDITS.txt")).Trim(), GameSettings.Instance.Credits);
                // Under de-DE the text 0.5 still has to parse as one half, so the ad probability
                // is read without regard to the culture.
                Assert.Equal(0.5f, GameSettings.Instance.AdProbability);
                // The server's localization file is saved unchanged into the game's data
                // directory.
                Assert.Equal("QUIT=QUITTER\n", File.ReadAllText(Path.Combine(game.Data, "Localization", "French.txt")));
                // Every file of the sample challenge except challenge.txt must have been copied to
                // the game's data directory.
                foreach (string facet in Directory.GetFiles(Path.Combine(data, "Challenges", "sample")))
                {
                    if (Path.GetFileName(facet) != "challenge.txt")
                    {
                        Assert.True(File.Exists(Path.Combine(game.Data, "Challenges", "sample", Path.GetFileName(facet))), facet);
                    }
                }
                ChallengeEntry sample = GameSettings.Instance.challenges.Find(c => c.name == "sample");
                Assert.Equal("Sample Challenge", sample.displayName);
                Assert.True(sample.showWindsocks);
                Assert.Equal(1, sample.logo.width);

                // A second copy of the settings or the server link leaves the first in place.
                GameSettings settings = GameSettings.Instance;
                ServerCommunication link = ServerCommunication.Instance;
                GameObject copy = new GameObject("copy");
                copy.AddComponent<GameSettings>();
                copy.AddComponent<ServerCommunication>();
                // One frame lets the copies start up, and the test expects the first instances to
                // remain the singletons.
                Player.Frame();
                Assert.Same(settings, GameSettings.Instance);
                Assert.Same(link, ServerCommunication.Instance);

                // The player picks the challenge whose window is about to end; at the next start
                // the game moves on to the best one still active.
                game.Do("press OnChallengesPressed", "wait 0.5");
                // Steps back through the list until the challenge that is about to end is shown.
                while (Menu<ChallengeMenu>.Instance.titleText.text != "Ending")
                {
                    game.Do("press OnPreviousPressed");
                }
                game.Do("back", "wait 0.5");
                Assert.Equal("ending", GameSettings.Instance.ActiveChallengeName);
                // Waits until one second past the end time, so the next start sees the window
                // closed.
                while (DateTime.Now <= DateTime.Parse(ending).AddSeconds(1))
                {
                    Thread.Sleep(100);
                }
                game.Restart();
                // At the restart the ended challenge is no longer active, and the sample is chosen
                // in its place.
                Assert.Equal("sample", GameSettings.Instance.ActiveChallengeName);
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void Job14_TheHighScorePagesThroughTheServerOrTheLocalList()
    {
        // On a device with a decimal comma: the numbers go to the server and come back with a dot.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using (TestGame game = new TestGame(TestGame.ServerData()))
            {
                game.Register("fay@ski.test", "pw", "Fay");
                for (int i = 1; i <= 8; i++)
                {
                    // As Rating records a jump of 150.5 + i metres.
                    Rating.Instance.CalcuateJumpDistance(new Vector3(150.5f + i, 0, 0));
                    // Eight jumps from 151.5 to 158.5 metres are recorded, each with a matching
                    // entry in the local list.
                    GameSettings.Instance.AddToHighscore(150.5f + i, 0, 100.5f + i, 100.5f + i, 50);
                    Player.Frame();
                }
                string first = game.Do("press OnScorePressed", "wait 0.5", "show");
                Assert.Contains("highscoreText: HIGH SCORE", first);
                Assert.Contains("scoreEntry0/Rank: 1", first);
                Assert.Contains("scoreEntry0/Nickname: Fay", first);
                // Pages hold six entries, and under de-DE the best jump, 158.5, is shown with a
                // comma.
                Assert.Contains("scoreEntry0/Meters: 158,5", first);
                // The sixth entry is the jump for i equal to 3, whose 103.5 is shown rounded as
                // 104.
                Assert.Contains("scoreEntry5/Points: 104", first);

                string next = game.Do("press OnNextPressed", "wait 0.5", "show");
                Assert.Contains("scoreEntry0/Rank: 7", next);
                Assert.Contains("scoreEntry1/Meters: 151,5", next);
                // The second page holds only ranks 7 and 8, so the third slot is blank.
                Assert.Contains("scoreEntry2/Rank: \n", next);
                // Next on the last page and Last both leave the page unchanged.
                Assert.Equal(next, game.Do("press OnNextPressed", "wait 0.5", "show"));
                Assert.Equal(next, game.Do("press OnLastPressed", "wait 0.5", "show"));
                Assert.Equal(first, game.Do("press OnPreviousPressed", "wait 0.5", "show"));
                // MyPage returns to the page holding the player's own best entry, here the first.
                Assert.Equal(first, game.Do("press OnNextPressed", "press OnMyPagePressed", "wait 0.5", "show"));

                // The server goes while the second page is shown, and this device keeps fewer
                // scores: the local list, from its first page.
                GameSettings.Instance.highscore.RemoveRange(2, 6);
                game.Do("back", "wait 0.5", "press OnScorePressed", "wait 0.5", "press OnNextPressed", "wait 0.5");
                game.Server.Stop();
                // The failed request for the next page falls back to the local list, which opens
                // at its first page, best first.
                string local = game.Do("press OnNextPressed", "wait 1", "show");
                Assert.Contains("highscoreText: LOCAL HIGH SCORE", local);
                Assert.Contains("scoreEntry0/Meters: 152,5", local);
                Assert.Contains("scoreEntry1/Meters: 151,5", local);
            }
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        using (TestGame game = new TestGame())
        {
            GameSettings.Instance.AddToHighscore(150, 0, 90, 90, 50);
            GameSettings.Instance.AddToHighscore(170, 0, 110, 110, 50);
            string local = game.Do("press OnScorePressed", "wait 0.5", "show");
            // In this second game the culture has been restored, so metres are shown with a dot
            // and one decimal. With no login the nickname is Player.
            Assert.Contains("scoreEntry0/Meters: 170.0", local);
            Assert.Contains("scoreEntry1/Meters: 150.0", local);
            Assert.Contains("scoreEntry0/Nickname: Player", local);
        }
    }

    [Fact]
    public void Job22_TheServersErrorsAndALostConnectionAreShownAsDialogs()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            // A set-password command for an unknown address and a made-up PIN fails on the server,
            // and the handler shows the error as a message dialog.
            GameObject.Find("Canvas").AddComponent<ErrorMessageHandler>().Send(new Protocol.SetPasswordCommand("nobody@ski.test", "0", "pw"));
            string screen = game.Do("wait 0.5", "show");
            Assert.Equal("MessageMenu", game.Top());
            Assert.Contains("title: Password not set", screen);
            game.Do("press button1", "wait 0.5");

            // With the server stopped, a login attempt ends in the connection-error dialog instead
            // of a server answer.
            game.Server.Stop();
            game.Do("press OnLoginPressed", "wait 0.5", "type emailInputField gus@ski.test", "type passwordInputField pw", "press OnLoginPressed", "wait 1");
            screen = game.Show();
            Assert.Contains("title: Connection error", screen);
            Assert.Contains("text: No connection to the server!", screen);
        }
    }
}
