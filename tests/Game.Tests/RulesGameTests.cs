/*
 * Tests the started game's settings rules inside a TestGame: how challenges sort, show and stay
 * active, how the local high score averages and ranks, which localization texts win, and how the
 * score list pages. Challenge builds entries whose windows lie a given number of days from now.
 * LocalScores fills the high score with evenly spaced points, OnDevice sets the UI culture for one
 * test, and Page reads the first and last rank shown from the screen text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the started game's settings: the active challenge, the local high score and its
/// pages, and the texts.
/// </summary>
public class RulesGameTests
{
    private static ChallengeEntry Challenge(string name, int priority, int visibleFrom, int visibleUntil, int activeFrom, int activeUntil)
    {
        // The windows in days from now.
        DateTime now = DateTime.Now;
        ChallengeEntry entry = new ChallengeEntry();
        entry.name = name;
        entry.displayName = name;
        entry.priority = priority;
        // Stored as DateTime ticks, whereas LastUpdateTimestamp is set below in epoch seconds.
        entry.visibleFrom = now.AddDays(visibleFrom).Ticks;
        entry.visibleUntil = now.AddDays(visibleUntil).Ticks;
        entry.activeFrom = now.AddDays(activeFrom).Ticks;
        entry.activeUntil = now.AddDays(activeUntil).Ticks;
        return entry;
    }

    /// <summary>
    /// The challenges as the server's InitializeGameMessage leaves them: merged, then sorted.
    /// </summary>
    private static GameSettings WithChallenges()
    {
        GameSettings settings = GameSettings.Instance;
        settings.challenges.Clear();
        // Right now, low and high are visible and active; ended is visible but its active window
        // closed a day ago; future is visible and active from tomorrow; hidden left view
        // yesterday; and notyet shows only from tomorrow.
        settings.challenges.Add(Challenge("low", 1, -10, 10, -10, 10));
        settings.challenges.Add(Challenge("ended", 3, -10, 10, -10, -1));
        settings.challenges.Add(Challenge("future", 9, -10, 10, 1, 10));
        settings.challenges.Add(Challenge("hidden", 7, -10, -1, -10, -2));
        settings.challenges.Add(Challenge("high", 5, -10, 10, -10, 10));
        settings.challenges.Add(Challenge("notyet", 8, 1, 10, 2, 5));
        // Sorting is by priority, highest first: 9, 8, 7, 5, 3, 1 gives future, notyet, hidden,
        // high, ended, low.
        settings.SortChallenges();
        return settings;
    }

    [Fact]
    public void ChallengesSortByPriorityAndOnlyThoseInViewAreListed()
    {
        using (TestGame game = new TestGame())
        {
            GameSettings settings = WithChallenges();
            Assert.Equal(new[] { "future", "notyet", "hidden", "high", "ended", "low" }, settings.challenges.Select(c => c.name));
            List<ChallengeEntry> visible = settings.GetVisibleChallenges();
            // hidden and notyet are out of view and dropped; each entry's index is its position in
            // the full sorted list, so high keeps 3.
            Assert.Equal(new[] { "future", "high", "ended", "low" }, visible.Select(c => c.name));
            Assert.Equal(new[] { 0, 3, 4, 5 }, visible.Select(c => c.index));
        }
    }

    [Theory]
    // Its active window ended after the last update: the first one active now, by priority.
    [InlineData("ended", -5, "high")]
    // Already over at the last update: the player chose it, it stays.
    [InlineData("ended", 0, "ended")]
    // Out of its visible window.
    [InlineData("hidden", 0, "high")]
    // Valid and active: it stays, though a higher one is active too.
    [InlineData("low", 0, "low")]
    public void ActiveChallengeChangesOnlyWhenItIsOverOrOutOfView(string active, int lastUpdateDays, string expected)
    {
        using (TestGame game = new TestGame())
        {
            GameSettings settings = WithChallenges();
            // The index is looked up after sorting, so it points into the sorted list.
            settings.SetActiveChallenge(settings.challenges.FindIndex(c => c.name == active));
            settings.LastUpdateTimestamp = DateTimeUtils.toEpochSeconds(DateTime.Now.AddDays(lastUpdateDays));
            settings.SetActiveChallengeIsValid();
            // In the first case, ended closed a day ago but the update was five days ago, so it is
            // replaced. Future starts only tomorrow and notyet and hidden are out of view, so high
            // is the first by priority that is in view and active now.
            settings.ChangeActiveChallengeIfNecessary();
            Assert.Equal(expected, settings.activeChallenge.name);
            Assert.Equal(expected, settings.ActiveChallengeName);
        }
    }

    [Fact]
    public void LocalHighscoreSortsByPointsAndRanksTheCurrentJump()
    {
        using (TestGame game = new TestGame())
        {
            GameSettings settings = GameSettings.Instance;
            // bestScore is true only when the new jump beats every earlier one: 100, then 150, but
            // not 120.
            settings.AddToHighscore(180, 0, 100, 100, 50);
            Assert.True(settings.bestScore);
            settings.AddToHighscore(200, 0, 150, 150, 50);
            Assert.True(settings.bestScore);
            // The average of the first two is (100 + 150) / 2 = 125; after the third it is 370 / 3
            // ≈ 123.333, compared to three decimals.
            Assert.Equal(125f, settings.avgScore, 3);
            settings.AddToHighscore(190, 0, 120, 120, 50);
            Assert.False(settings.bestScore);
            Assert.Equal(370f / 3, settings.avgScore, 3);

            Rating.Instance.rankingPoints = 120;
            List<HighscoreDisplayEntry> sorted = settings.GetSortedHighscore();
            // The list sorts by points, highest first, with the meters carried along and ranks
            // counted from 1.
            Assert.Equal(new[] { 150f, 120f, 100f }, sorted.Select(e => e.exactPoints));
            Assert.Equal(new[] { 200f, 190f, 180f }, sorted.Select(e => e.meters));
            Assert.Equal(new[] { 1, 2, 3 }, sorted.Select(e => e.rank));
            // A current score of 120 ties the second entry and gives index 2; 99, below every
            // entry, gives 0.
            Assert.Equal(2, settings.highscoreRankIndex);

            Rating.Instance.rankingPoints = 99;
            settings.GetSortedHighscore();
            Assert.Equal(0, settings.highscoreRankIndex);
        }
    }

    /// <summary>
    /// Runs the test on a device of that language.
    /// </summary>
    private static void OnDevice(string culture, Action test)
    {
        // Only the UI culture is swapped, and the finally block restores it even when the test's
        // assertions throw.
        CultureInfo saved = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            test();
        }
        finally
        {
            CultureInfo.CurrentUICulture = saved;
        }
    }

    [Fact]
    public void LocalizationFileSplitsAtTheFirstEqualsAndIsPreferredToTheResource()
    {
        OnDevice("en-US", () =>
        {
            using (TestGame game = new TestGame())
            {
                // Each line splits at its first "=", so QUIT maps to "ENDE = JETZT". A line
                // without "=" adds no key, so its default comes back, and of the two ConfirmQuit
                // lines the later one wins.
                File.WriteAllText(Path.Combine(game.Data, "Localization", "English.txt"), "QUIT=ENDE = JETZT\nno key here\nConfirmQuit=first\nConfirmQuit=Wirklich?\n");
                // The file is written before the restart, so the new start finds it in the same
                // data folder.
                game.Restart();
                Assert.Equal("ENDE = JETZT", UILocalization.Instance.Localize("QUIT", "BEENDEN"));
                Assert.Equal("-", UILocalization.Instance.Localize("no key here", "-"));

                // The quit question: the file's texts, and the German defaults, not the shipped
                // English, for the keys that the file lacks.
                string shown = game.Do("back", "wait 0.5", "show");
                Assert.Contains("title: ENDE = JETZT", shown);
                Assert.Contains("text: Wirklich?", shown);
                Assert.Contains("button1: Ja", shown);
                Assert.Contains("button2: Nein", shown);
            }
        });
    }

    [Fact]
    public void WithoutAFileTheShippedEnglishTextsAreRead()
    {
        OnDevice("en-US", () =>
        {
            using (TestGame game = new TestGame())
            {
                // Without a file, the shipped English text for QUIT is used, not the given
                // default.
                Assert.Equal("QUIT", UILocalization.Instance.Localize("QUIT", "BEENDEN"));
                // An address with no "@" fails the login form's check and opens the error box.
                string shown = game.Do("press OnLoginPressed", "type emailInputField anna", "press OnLoginPressed", "wait 0.5", "show");
                Assert.Contains("title: LOGIN ERROR", shown);
                Assert.Contains("text: Please enter a valid email address!", shown);
            }
        });
    }

    /// <summary>
    /// That many local scores, 10 points apart, the best first.
    /// </summary>
    private static void LocalScores(int count)
    {
        for (int i = 0; i < count; i++)
        {
            HighscoreEntry entry = new HighscoreEntry();
            entry.nickname = "Player" + (i + 1);
            // Rank r gets 10 × (count − r) + 5 points: with 13 scores, rank 1 has 125 and rank 13
            // has 5.
            entry.rankingPoints = Points(count, i + 1);
            GameSettings.Instance.highscore.Add(entry);
        }
    }

    private static float Points(int count, int rank)
    {
        return 10 * (count - rank) + 5;
    }

    /// <summary>
    /// The ranks of the score list's first and last rows shown, "-" for none.
    /// </summary>
    private static string Page(TestGame game)
    {
        List<string> ranks = new List<string>();
        foreach (string line in game.Show().Split('\n'))
        {
            string row = line.Trim();
            // Only score rows' rank fields count, and the rank is the text after the first ": ".
            if (row.StartsWith("scoreEntry") && row.Contains("/Rank: "))
            {
                ranks.Add(row.Substring(row.IndexOf(": ") + 2));
            }
        }
        // Rows with an empty rank are dropped, so empty rows do not count as shown.
        ranks.RemoveAll(string.IsNullOrEmpty);
        return ranks.Count == 0 ? "-" : ranks[0] + "-" + ranks[ranks.Count - 1];
    }

    /// <summary>
    /// Six rows to a page. With 13 scores the presses give: first 1-6, last 13-13, next stays at
    /// 13-13, previous 7-12, previous 1-6, previous stays at 1-6, then next 7-12 and next 13-13.
    /// With 5 scores every press stays at 1-5, and with none no rank is shown.
    /// </summary>
    [Theory]
    [InlineData(0, "- - - - - - - -")]
    [InlineData(5, "1-5 1-5 1-5 1-5 1-5 1-5 1-5 1-5")]
    [InlineData(13, "1-6 13-13 13-13 7-12 1-6 1-6 7-12 13-13")]
    public void ScorePagesStayWithinTheLocalList(int count, string pages)
    {
        using (TestGame game = new TestGame())
        {
            LocalScores(count);
            game.Do("press OnScorePressed", "wait 0.5");
            List<string> shown = new List<string>();
            foreach (string button in new[] { "OnFirstPressed", "OnLastPressed", "OnNextPressed", "OnPreviousPressed", "OnPreviousPressed", "OnPreviousPressed", "OnNextPressed", "OnNextPressed" })
            {
                game.Do("press " + button);
                shown.Add(Page(game));
            }
            Assert.Equal(pages, string.Join(" ", shown));
        }
    }

    [Theory]
    [InlineData(6, "1-6")]
    [InlineData(7, "7-12")]
    public void MyPageHoldsThePlayersRank(int rank, string page)
    {
        using (TestGame game = new TestGame())
        {
            LocalScores(13);
            // The player's points equal those of the entry at that rank.
            Rating.Instance.rankingPoints = Points(13, rank);
            // My page is pressed from the last page, so the move back to the rank's page is what
            // gets checked: rank 6 lies on 1-6, rank 7 on 7-12.
            game.Do("press OnScorePressed", "wait 0.5", "press OnLastPressed", "press OnMyPagePressed");
            Assert.Equal(page, Page(game));
        }
    }
}
