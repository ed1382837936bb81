/*
 * Plays the game through TestGame the way a player would: each test presses buttons, taps, goes
 * back and waits game time with Do or the Jump helper. It then checks the text screen that Show or
 * Do returns, the Output log and the game's singletons. Number pulls a figure out of that screen
 * text so that ranges can be checked. Every test makes its own TestGame in a using block, and most
 * call TutorialOff before their first jump.
 */
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using DralaLin.Ad;
using DralaLin.Notification;
using DralaLin.UI;
using Xunit;

/// <summary>
/// The jobs of the jump, one test each, played as a player plays them.
/// </summary>
public class JobsJumpTests
{
    /// <summary>
    /// Finds the first place where name is followed at once by an optional minus and a run of
    /// digits and dots, then parses that run with the invariant culture, so a dot is always the
    /// decimal point: name "metersText: " in "metersText: 123.5 m" gives 123.5.
    /// </summary>
    private static float Number(string screen, string name)
    {
        Match match = Regex.Match(screen, Regex.Escape(name) + @"(-?[0-9.]+)");
        // A missing label fails the test and prints the whole screen.
        Assert.True(match.Success, name + " is not on the screen:\n" + screen);
        return float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void Job08_OneJumpFromTheBarToThePointsScreen()
    {
        using (TestGame game = new TestGame())
        {
            game.TutorialOff();
            string flight = game.Jump();
            // The flight screen is checked only by ranges: tempo 90 to 110, 10 to 150 meters and a
            // height bar between 5 and 1000 show it is live while in the air.
            Assert.InRange(Number(flight, "tempoText: "), 90, 110);
            Assert.InRange(Number(flight, "metersText: "), 10, 150);
            Assert.InRange(Number(flight, "heightBarImage: angle 0, height "), 5, 1000);
            Assert.Contains("windWheelImage: angle", flight);

            string points = game.Show();
            Assert.True(game.Top() == "PointsMenu", points + game.Output);
            float distance = Number(points, "pointsDistanceText: ");
            Assert.InRange(distance, 150, 230);
            // The shown distance must equal exactly the rounded distance that the Rating singleton
            // holds.
            Assert.Equal(Rating.Instance.GetJumpDistanceRounded(), distance);
            Assert.InRange(Number(points, "pointsFlightText: "), 90, 100);
            Assert.InRange(Number(points, "pointsLandingText: "), 75, 100);
            // The total is formatted the same way, one decimal with a dot, so a total of 118.26
            // must read "118.3".
            Assert.Equal(Rating.Instance.totalPoints.ToString("0.0", CultureInfo.InvariantCulture), Menu<PointsMenu>.Instance.pointsTotalText.text);
            // Five marks, the highest and the lowest struck out.
            Assert.Equal(2, Menu<PointsMenu>.Instance.pointsPoseUsed.Count(mark => mark.activeSelf));
            Assert.InRange(Number(points, "pointsPoseText0: "), 15, 20);
            // An alpha of 1 means the wind-distance text is fully opaque.
            Assert.Equal(1, Menu<PointsMenu>.Instance.pointsWindDistanceText.color.a);
            Assert.Equal(GameState.landing, GameController.Instance.state);

            // The commentary: the take-off, then the first landing's verdict, one clip after another.
            game.Do("wait 4");
            // The whole Output log is searched, so the landing sound from the jump itself counts
            // as well.
            string output = game.Output.ToString();
            Assert.Contains("sound: moderationAbsprung", output);
            Assert.Contains("sound: moderationWertungErsterSprung", output);
            Assert.Contains("sound: landingSound", output);
        }
    }

    [Fact]
    public void Job09_AFallOnTouchDownOrInTheAirScoresNoLanding()
    {
        using (TestGame game = new TestGame())
        {
            game.TutorialOff();
            // With land false the jump ends in the tumbled state, and both landing and out-run
            // exit score 0.00 %.
            game.Jump(land: false);
            Assert.Equal(GameState.tumbled, GameController.Instance.state);
            string points = game.Show();
            Assert.Contains("pointsLandingText: 0.00 %", points);
            Assert.Contains("pointsExitText: 0.00 %", points);
            Assert.Contains("sound: fall", game.Output.ToString());

            // Tilted all the way, the jumper falls in the air.
            game.Do("press OnNextPressed", "wait 1");
            game.Jump(start: false, tilt: 1);
            Assert.Equal(GameState.tumbled, GameController.Instance.state);
            Assert.Contains("pointsLandingText: 0.00 %", game.Show());
            // A fall in the air also costs flight points: under 90, the bottom of the range a
            // clean jump gives in Job08.
            Assert.True(Number(game.Show(), "pointsFlightText: ") < 90);

            // Landed, then tilted all the way in the out-run: the screen shows the distance scored
            // at touch-down, not the place of the fall.
            game.Do("press OnNextPressed", "wait 1");
            game.Jump(start: false, fallInTheOutRun: true);
            Assert.Equal(GameState.tumbled, GameController.Instance.state);
            Assert.Equal(GameSettings.Instance.highscore.Last().jumpDistance, Number(game.Show(), "pointsDistanceText: "));
        }
    }

    [Fact]
    public void Job10_BackPausesTheJumpToCancelOrGoOn()
    {
        using (TestGame game = new TestGame())
        {
            game.TutorialOff();
            // Start, two taps and 1.5 s get the jump under way before Back; the x read next must
            // not change over one more second while the pause question is up.
            game.Do("press OnStartPressed", "wait 1", "tap", "tap", "wait 1.5");
            string question = game.Do("back", "wait 0.5", "show");
            Assert.Contains("title: PAUSE", question);
            Assert.Contains("text: Do you want to cancel the jump?", question);
            float x = game.Jumper.transform.position.x;
            game.Do("wait 1");
            Assert.Equal(x, game.Jumper.transform.position.x);

            // button2 goes on: one second later the jumper is more than 5 units further and the
            // game menu is on top again.
            game.Do("press button2", "wait 1");
            Assert.True(game.Jumper.transform.position.x > x + 5);
            Assert.Equal("GameMenu", game.Top());

            // button1 cancels: the main menu returns, the game menu's singleton is gone and Panel
            // Menu can be found again.
            game.Do("back", "wait 0.5", "press button1", "wait 1");
            Assert.Equal("MainMenu", game.Top());
            Assert.True(Menu<GameMenu>.Instance == null);
            Assert.True(GameObject.Find("Panel Menu") != null);
        }
    }

    [Fact]
    public void Job11_NextJumpFromThePointsScreenOrBackToTheMainMenu()
    {
        using (TestGame game = new TestGame())
        {
            game.TutorialOff();
            game.Jump();
            // Next leads straight to a new jump in the idle state, with Panel Menu hidden.
            game.Do("press OnNextPressed", "wait 1");
            Assert.Equal("GameMenu", game.Top());
            Assert.Equal(GameState.idle, GameController.Instance.state);
            Assert.True(GameObject.Find("Panel Menu") == null);
            game.Jump(start: false);
            Assert.Equal("PointsMenu", game.Top());
            // One highscore entry for each finished jump.
            Assert.Equal(2, GameSettings.Instance.highscore.Count);

            // Back from the points screen leaves exactly one menu open and the game paused.
            game.Do("back", "wait 1");
            Assert.Equal("MainMenu", game.Top());
            Assert.Single(Player.OpenMenus());
            Assert.True(GameController.Instance.IsPaused());
            Assert.True(GameObject.Find("Panel Menu") != null);
        }
    }

    [Fact]
    public void Job12_TutorialHintsFreezeTheJumpUntilATap()
    {
        using (TestGame game = new TestGame())
        {
            // Without TutorialOff the tutorial runs, and the tap hint shows within two seconds of
            // start.
            Assert.Contains("TutorialTapMenu", game.Do("press OnStartPressed", "wait 2", "show"));
            game.Do("tap", "tap", "wait 3");
            Assert.Contains("TutorialTiltMenu (leaving)\n  Hint: TILT", game.Show());
            float x = game.Jumper.transform.position.x;
            game.Do("wait 2");
            Assert.Equal(x, game.Jumper.transform.position.x);
            // With timeScale 0 the player loop scales each frame's delta to zero and runs no fixed
            // steps, so the jumper keeps its x until a tap ends the hint.
            Assert.Equal(0, Time.timeScale);

            game.Do("tap", "wait 1");
            Assert.True(game.Jumper.transform.position.x > x + 5);
            Assert.DoesNotContain("TutorialTiltMenu", game.Show());
        }
    }

    [Fact]
    public void Job13_TheJumpIsSavedSentAndRankedOrTheServersErrorShown()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            // Registering first makes the jump go to the server under Eve's name.
            game.Register("eve@ski.test", "pw", "Eve");
            game.TutorialOff();
            game.Jump();
            string points = game.Show();
            Assert.Contains("pointsPlayerText: PLAYER: Eve", points);
            Assert.Contains("pointsRankText: 1", points);
            Assert.DoesNotContain("serverErrorText", points);
            Assert.Single(GameSettings.Instance.highscore);
            Assert.Equal(Rating.Instance.rankingPoints, GameSettings.Instance.highscore[0].rankingPoints);
            // score.dat in the game's data folder must hold more than 40 bytes once the jump is
            // saved.
            Assert.True(new FileInfo(Path.Combine(game.Data, "score.dat")).Length > 40);

            // Logs out from the main menu and confirms with button1, so the next jump is made
            // unregistered.
            game.Do("back", "wait 1", "press OnLogoutPressed", "wait 0.5", "press button1", "wait 0.5");
            game.Jump();
            points = game.Show();
            Assert.Contains("pointsPlayerText: PLAYER: not registered", points);
            Assert.Contains("serverHintBanner/serverErrorText: ", points);
            Assert.Matches("serverErrorText: .*regist", points);
            // The rank line must be empty: carriage returns are dropped and a newline appended, so
            // "pointsRankText: " followed by a line end matches whether that line is in the middle
            // or last, and under either line ending.
            Assert.Contains("pointsRankText: \n", points.Replace("\r", "") + "\n");
        }
    }

    [Fact]
    public void Job19_AnAdThatCantBeShownLetsTheJumpGoOnAndTheChallengesAdsAreShown()
    {
        using (TestGame game = new TestGame(TestGame.ServerData("ADS.txt", "1")))
        {
            // The server's ADS.txt of "1" becomes an ad probability of 1.
            Assert.Equal(1, GameSettings.Instance.AdProbability);
            game.TutorialOff();
            // Previous in the challenges menu picks the challenge checked next.
            game.Do("press OnChallengesPressed", "wait 0.5", "press OnPreviousPressed", "back", "wait 0.5");
            Assert.Equal("sample", GameSettings.Instance.ActiveChallengeName);

            // Every jump asks for an ad now; none can be shown, and the jump goes on.
            int asked = 0;
            int failed = 0;
            NotificationHandler onAsked = message => asked++;
            NotificationHandler onFailed = message => failed++;
            // The counters are subscribed only around the start press and unsubscribed before the
            // asserts, so only what that press sends is counted.
            NotificationCenter.Subscribe(onAsked, typeof(ShowAdEvent));
            NotificationCenter.Subscribe(onFailed, typeof(ShowAdFailedEvent));
            game.Do("press OnStartPressed", "wait 1");
            NotificationCenter.Unsubscribe(onAsked, typeof(ShowAdEvent));
            NotificationCenter.Unsubscribe(onFailed, typeof(ShowAdFailedEvent));
            Assert.Equal(1, asked);
            Assert.Equal(1, failed);
            // The jumper still active and the game not paused show that the failed ad did not hold
            // the jump.
            Assert.True(GameController.Instance.player.activeSelf);
            Assert.False(GameController.Instance.IsPaused());

            // The sample challenge's ads-1.jpg and adski-1.jpg, blank 1x1 images.
            Texture banner = GameObject.Find("Banner").GetComponent<Renderer>().materials[0].mainTexture;
            Texture ski = GameObject.Find("Board").GetComponent<Renderer>().materials[0].mainTexture;
            Assert.Equal(1, banner.width);
            Assert.Equal(1, ski.width);
        }
    }

    [Fact]
    public void Job20_TheMixersBreathingLandingFallAndCommentaryPlayAndSoundOffStopsTheCrowd()
    {
        using (TestGame game = new TestGame())
        {
            game.TutorialOff();
            AudioController audio = AudioController.Instance;
            game.Do("press OnStartPressed", "wait 1");
            // Right after start the crowd and wind mixers are both in snapshot State1.
            Assert.Equal("State1", audio.audienceCrowdSnapshots[0].audioMixer.snapshot.name);
            Assert.Equal("State1", audio.windSnapshots[0].audioMixer.snapshot.name);
            game.Do("wait 4");
            Assert.Contains("sound: breathSound", game.Output.ToString());

            // The commentary queue plays one clip after another.
            game.Do("wait 3");
            // Two clips are queued at once: after 0.1 s only the first has started, and the second
            // follows within 2 s.
            audio.PlayModeration(ModerationState.Anlauf_Gut, 0);
            audio.PlayModeration(ModerationState.Anlauf_Schlecht, 0);
            game.Do("wait 0.1");
            Assert.Contains("sound: moderationAnlaufGut", game.Output.ToString());
            Assert.DoesNotContain("sound: moderationAnlaufSchlecht", game.Output.ToString());
            game.Do("wait 2");
            Assert.Contains("sound: moderationAnlaufSchlecht", game.Output.ToString());

            // Cancelling to the main menu puts the crowd and skis mixers in Muted.
            game.Do("back", "wait 0.5", "press button1", "wait 1");
            Assert.Equal("Muted", audio.audienceCrowdSnapshots[0].audioMixer.snapshot.name);
            Assert.Equal("Muted", audio.skisSnapshots[0].audioMixer.snapshot.name);

            game.Jump(land: false);
            string output = game.Output.ToString();
            Assert.Contains("sound: jumpOffSound", output);
            Assert.Contains("sound: fall", output);
            Assert.Equal("Muted", audio.skisSnapshots[0].audioMixer.snapshot.name);

            AudioSource crowd = GameController.Instance.cam.GetComponent<AudioSource>();
            game.Do("press OnNextPressed");
            // Runs single frames, at most 600, until the crowd plays, so the test fails rather
            // than hangs if it never starts.
            for (int frame = 0; frame < 600 && !crowd.isPlaying; frame++)
            {
                Player.Frame();
            }
            Assert.True(crowd.isPlaying);
            // Turning sound off stops the crowd at once, with no frame run; ten more seconds must
            // log no new crowd or cheer sound.
            GameSettings.Instance.Sound = false;
            Assert.False(crowd.isPlaying);
            int played = Regex.Matches(game.Output.ToString(), "sound: (crowd|cheer)").Count;
            game.Do("wait 10");
            Assert.Equal(played, Regex.Matches(game.Output.ToString(), "sound: (crowd|cheer)").Count);
        }
    }

    [Fact]
    public void Job21_TheCrowdMovesWindsocksShowForTheirChallengesAndTheCameraCulls()
    {
        using (TestGame game = new TestGame(TestGame.ServerData()))
        {
            foreach (Animation fan in GameObject.Find("Audience").GetComponentsInChildren<Animation>())
            {
                // Each fan in the audience has some animation state playing and already past time
                // 0.
                Assert.Contains(fan.Cast<AnimationState>(), state => fan.IsPlaying(state.name) && state.time > 0);
            }
            // The Camera stub starts all 32 cull distances at 0, so 15 for layer 9 has to come
            // from the game.
            Assert.Equal(15, GameController.Instance.cam.GetComponent<Camera>().layerCullDistances[9]);

            GameObject windsock = GameSettings.Instance.brireRoObjects[0];
            game.TutorialOff();
            game.Do("press OnStartPressed", "wait 3");
            // The windsock stays hidden before a challenge is picked, then shows and plays its
            // animation once the previous challenge is chosen and a jump is started.
            Assert.False(windsock.activeSelf);
            game.Do("back", "wait 0.5", "press button1", "wait 1");
            game.Do("press OnChallengesPressed", "wait 0.5", "press OnPreviousPressed", "back", "wait 0.5");
            game.Do("press OnStartPressed", "wait 6");
            Assert.True(windsock.activeSelf);
            Assert.True(windsock.GetComponent<Animation>().IsPlaying("BrireRo_Windsock"));
        }
    }
}
