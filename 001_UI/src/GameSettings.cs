/*
 * Keeps the player's settings, account fields, downloaded challenge list and local highscores in
 * one persistent singleton, stored in two files through BALoadSave. Awake sets up the instance and
 * both stores, then Load reads game.dat in a fixed field order, followed by score.dat, which is
 * opened with seeds and a check byte kept in game.dat. Most property setters call Save, which
 * rewrites all of game.dat in the same order Load reads it, so a new field must go in the same
 * place in both, behind a version check in Load. Each highscore is appended to score.dat on its
 * own, and game.dat stores their count so Load knows how many to read back. SetAdFiles picks ad
 * images for the active challenge and records what was shown in adDisplay, which every new
 * highscore entry copies.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// AddToHighscore sends results through the ResultMessageHandler taken from this same GameObject in
/// Awake.
/// </summary>
public class GameSettings : MonoBehaviour {

    // Singleton
    public static GameSettings Instance {
        get;
        private set;
    }

    /// <summary>
    /// Written first by Save. Load reads joystick only when the stored version is above 1,
    /// showWindsocks above 2, and adProbability above 3.
    /// </summary>
    private int versionGameData = 4;

    // Einstellungen
    private bool sound = true;
    public bool Sound
    {
        get { return sound; }
        // Turning sound off stops every Sounds component found in the scene, while turning it back
        // on restarts nothing.
        set
        {
            sound = value;
            Save();

            if (!sound)
            {
                Sounds[] audiosources = FindObjectsOfType<Sounds>();
                foreach (Sounds source in audiosources)
                {
                    source.Stop();
                }
            }
        }

    }

    private bool moderator = true;
    public bool Moderator
    {
        get { return moderator; }
        set
        {
            moderator = value;
            Save();
        }
    }

    private bool tutorial = true;
    public bool Tutorial
    {
        get { return tutorial; }
        set
        {
            tutorial = value;
            Save();
        }
    }


    private int userid = 0;
    public int Userid
    {
        get { return userid; }
        set
        {
            userid = value;
            Save();
        }
    }

    private string email = String.Empty;
    public string Email
    {
        get { return email; }
        set
        {
            email = value;
            Save();
        }
    }

    private string nickname = String.Empty;
    public string Nickname
    {
        get { return nickname; }
        set
        {
            nickname = value;
            Save();
        }
    }

    private string loginToken = String.Empty;
    public string LoginToken
    {
        get { return loginToken; }
        set
        {
            loginToken = value;
            Save();
        }
    }

    private string clientToken = String.Empty;
    public string ClientToken
    {
        get { return clientToken; }
        set
        {
            clientToken = value;
            Save();
        }
    }

    private string ticker = String.Empty;
    public string Ticker
    {
        get { return ticker; }
        set
        {
            ticker = value;
            MainMenu.SetTicker(ticker);
        }
    }

    private string credits = String.Empty;
    public string Credits
    {
        // Not saved on assignment; the value reaches game.dat the next time anything else calls
        // Save.
        set { credits = value; }
        get { return credits; }
    }

    /// <summary>
    /// Timestamp auf den Sekunden genau, wann zuletzt ein Update der Challenge-Daten geladen wurde
    /// </summary>
    private long lastUpdateTimestamp = DateTimeUtils.toEpochSeconds(new DateTime(2015, 1, 1));
    /// <summary>
    /// Held in epoch seconds; SetActiveChallengeIsValid converts it to ticks to compare it with the
    /// challenge windows, which are stored in ticks.
    /// </summary>
    public long LastUpdateTimestamp
    {
        set
        {
            lastUpdateTimestamp = value;
            Save();
        }
        get { return lastUpdateTimestamp; }
    }

    /// <summary>
    /// Matched by name in GetActiveChallengeIndex; the initial "default" matches the fallback entry
    /// that Load builds when no challenges exist.
    /// </summary>
    private string activeChallengeName = "default";
    public string ActiveChallengeName
    {
        set
        {
            activeChallengeName = value;
            Save();
        }
        get { return activeChallengeName; }
    }

    /// <summary>
    /// Load leaves this list sorted by descending priority, and Load always leaves at least one
    /// entry in it.
    /// </summary>
    public List<ChallengeEntry> challenges = new List<ChallengeEntry>();
    public ChallengeEntry activeChallenge;

    private bool firstLanding = false;
    public bool FirstLanding
    {
        set
        {
            firstLanding = value;
            Save();
        }
        get { return firstLanding; }
    }

    // Highscore
    public int highscoreRankIndex = 0;
    public int highscoreTransferedIndex;
    public long highscoreRank;
    public bool bestScore;
    public float avgScore;
    private ResultMessageHandler resultMessageHandler;

    public List<HighscoreEntry> highscore = new List<HighscoreEntry>();
    /// <summary>
    /// Written as the first int of a freshly started score buffer.
    /// </summary>
    private int versionScoreData = 1;
    /// <summary>
    /// Together with highscoreCRC, these are passed to scoreData.Load and stored in game.dat, so
    /// game.dat and score.dat have to be saved in step.
    /// </summary>
    private int highscoreSeed1 = 0;
    private int highscoreSeed2 = 0;
    private byte highscoreCRC = 0;
    private BALoadSave gameData;
    private BALoadSave scoreData;

    // controller settings
    private bool joystick = false;
    public bool Joystick
    {
        set
        {
            joystick = value;
            Save();
        }
        get { return joystick; }
    }
    /// <summary>
    /// Each one is switched on or off by SetAdFiles, following activeChallenge.showWindsocks.
    /// </summary>
    public GameObject[] brireRoObjects;

    // ads
    private byte[] adDisplay = new byte[14];
    private float adProbability = 0.2f;
    public float AdProbability
    {
        set
        {
            // Clamped to the range -1 to 1, so 1.5 is stored as 1 and -3 as -1.
            adProbability = Mathf.Clamp(value, -1, 1);
            Save();
        }
        get { return adProbability; }
    }
    private bool activeChallengeIsValid = false;
    private AdScript[] adScripts;
    private AdSki[] adSkies;
    private Texture adTexture;
    private Texture adSkiTexture;


    void Awake()
    {
        // A second instance destroys its object and leaves Instance on the first.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // Only ad objects already present in the scene at this point end up in these arrays.
        adScripts = FindObjectsOfType<AdScript>();
        adSkies = FindObjectsOfType<AdSki>();

        gameData = new BALoadSave("game.dat");
        scoreData = new BALoadSave("score.dat");
        resultMessageHandler = GetComponent<ResultMessageHandler>();

        // Runs after both stores exist, because Load may call Save, which writes through gameData.
        Load();
    }

    void Load()
    {
        // Holds the highscore count that Save writes after highscoreTransferedIndex, and it bounds
        // the score read loop below.
        int savedVersion = 0;
        int challengeCount = 0;

        // reset new challenge data
        challenges.Clear();
        activeChallenge = null;

        // load game data
        gameData.Load();
        // Any version that is not above 0 is treated as no saved game data.
        int gameDataVersion = gameData.GetInt();
        if (gameDataVersion > 0) // game data exist
        {
            // Values go straight into fields so that no setter calls Save while the buffer is
            // still being read.
            sound = gameData.GetBool();
            moderator = gameData.GetBool();
            tutorial = gameData.GetBool();
            userid = gameData.GetInt();
            email = gameData.GetString();
            nickname = gameData.GetString();
            loginToken = gameData.GetString();
            clientToken = gameData.GetString();
            Ticker = gameData.GetString();
            Credits = gameData.GetString();
            lastUpdateTimestamp = gameData.GetLong();
            activeChallengeName = gameData.GetString();
            firstLanding = gameData.GetBool();

            // challenges
            challengeCount = gameData.GetInt();
            // A negative count is clamped to 0, so no entries are read.
            if (challengeCount < 0)
            {
                challengeCount = 0;
            }
            for (int i = 0; i < challengeCount; i++)
            {
                ChallengeEntry entry = new ChallengeEntry();
                entry.name = gameData.GetString();
                entry.displayName = gameData.GetString();
                entry.activeFrom = gameData.GetLong();
                entry.activeUntil = gameData.GetLong();
                entry.visibleFrom = gameData.GetLong();
                entry.visibleUntil = gameData.GetLong();
                entry.priority = gameData.GetInt();
                entry.text = gameData.GetString();
                entry.url = gameData.GetString();
                // Entries saved with version 2 or lower have no windsock flag, so it defaults to
                // false.
                if (gameDataVersion > 2)
                {
                    entry.showWindsocks = gameData.GetBool();
                }
                else
                {
                    entry.showWindsocks = false;
                }
                // This is the file position before sorting; GetVisibleChallenges later rewrites it
                // to the sorted position.
                entry.index = i;

                DateTime dtActiveFrom = new DateTime(entry.activeFrom);
                DateTime dtActiveUntil = new DateTime(entry.activeUntil);
                DateTime dtVisibleFrom = new DateTime(entry.visibleFrom);
                DateTime dtVisibleUntil = new DateTime(entry.visibleUntil);

                // facets
                int facetCount = gameData.GetInt();
                if (facetCount < 0)
                {
                    facetCount = 0;
                }
                for (int j = 0; j < facetCount; j++)
                {
                    FacetEntry facet = new FacetEntry();
                    facet.name = gameData.GetString();
                    facet.type = gameData.GetString();
                    // Builds the relative path Challenges/<challenge name>/<facet name>. A facet
                    // of type LOGO is loaded as the challenge logo from that path.
                    facet.fileName = Path.Combine(Path.Combine("Challenges", entry.name), facet.name);
                    entry.facets.Add(facet);

                    if (facet.type.Equals("LOGO"))
                    {
                        entry.logo = BALoadSave.LoadTexture(facet.fileName);
                    }
                }

                challenges.Add(entry);
            }

            SortChallenges();

            if (challenges.Count > 0)
            {
                // If the stored name matches no challenge, index 0 is used, which after sorting is
                // the highest-priority entry.
                activeChallenge = challenges[GetActiveChallengeIndex()];
            }

            // highscore data
            highscoreSeed1 = gameData.GetInt();
            highscoreSeed2 = gameData.GetInt();
            highscoreCRC = gameData.GetByte();
            highscoreTransferedIndex = gameData.GetInt();

            savedVersion = gameData.GetInt();
            if (savedVersion < 0)
            {
                savedVersion = 0;
            }

            if (gameDataVersion > 1)
            {
                joystick = gameData.GetBool();
            }

            if (gameDataVersion > 3)
            {
                adProbability = gameData.GetFloat();
            }
        }
        else // no game data exists
        {
            // init game data
            InitScoreData();

            // init ticker
            Ticker = UILocalization.Instance.Localize("DefaultNewsTicker", "Kulm Skiflug WM 2016 - Willkommen zum offiziellen Spiel der FIS Skiflug WM 2016 am Kulm in Bad Mitterndorf!");
            Credits = String.Empty;
            // Set on the field directly, so it is persisted by the Save triggered through
            // ClientToken just below.
            firstLanding = true;
        }

        if (string.IsNullOrEmpty(clientToken))
        {
            // Created once per install. The ClientToken setter calls Save, so a fresh install
            // writes game.dat here.
            ClientToken = Guid.NewGuid().ToString();
        }

        // Reached only when no challenge was loaded. Afterwards the list holds just this entry,
        // whose name matches the initial activeChallengeName.
        if (activeChallenge == null)
        {
            activeChallenge = new ChallengeEntry();
            activeChallenge.displayName = UILocalization.Instance.Localize("DefaultChallengeName", "FIS Skiflug WM 2016");
            // Minimum and maximum ticks make every visibility and activity check pass for this
            // entry.
            activeChallenge.activeFrom = DateTime.MinValue.Ticks;
            activeChallenge.activeUntil = DateTime.MaxValue.Ticks;
            activeChallenge.visibleFrom = DateTime.MinValue.Ticks;
            activeChallenge.visibleUntil = DateTime.MaxValue.Ticks;
            activeChallenge.name = "default";
            activeChallenge.priority = -1;
            activeChallenge.text = String.Empty;
            activeChallenge.url = String.Empty;
            activeChallenge.index = 0;
            activeChallenge.logo = null;
            if (challenges.Count == 0)
            {
                challenges.Add(activeChallenge);
            }
        }

        // load highscore
        highscore.Clear();
        // Uses the seeds and check byte just read from game.dat, or the newly generated ones on a
        // fresh install.
        scoreData.Load(highscoreSeed1, highscoreSeed2, highscoreCRC);
        int scoreDataVersion = scoreData.GetInt();
        if (scoreDataVersion > 0) // score data exists
        {
            // Reads as many entries as game.dat recorded; with no game data this is 0, so nothing
            // is read.
            for (int i = 0; i < savedVersion; i++)
            {
                HighscoreEntry entry = new HighscoreEntry();
                entry.challengeName = scoreData.GetString();
                entry.nickname = scoreData.GetString();
                entry.timestamp = scoreData.GetLong();
                entry.jumpDistance = scoreData.GetFloat();
                entry.windDistance = scoreData.GetFloat();
                entry.rankingPoints = scoreData.GetFloat();
                entry.totalPoints = scoreData.GetFloat();
                entry.posePoints = scoreData.GetFloat();
                entry.adDisplay = scoreData.GetByteArray();

                highscore.Add(entry);
            }
        }
        else // no score data exists
        {
            // init score data
            InitScoreData();
            Save();

            // write data for states in header
            scoreData.InitBuffer(highscoreSeed1, highscoreSeed2);
            scoreData.AddInt(versionScoreData); // save score data version
        }
    }

    void Save()
    {
        gameData.InitSave();

        // game data version
        gameData.AddInt(versionGameData);

        // user settings
        gameData.AddBool(sound);
        gameData.AddBool(moderator);
        gameData.AddBool(tutorial);
        gameData.AddInt(userid);
        gameData.AddString(email);
        gameData.AddString(nickname);
        gameData.AddString(loginToken);
        gameData.AddString(clientToken);
        gameData.AddString(ticker);
        gameData.AddString(credits);
        gameData.AddLong(lastUpdateTimestamp);
        gameData.AddString(activeChallengeName);
        gameData.AddBool(firstLanding);

        // save challenges
        gameData.AddInt(challenges.Count);
        for (int i = 0; i < challenges.Count; i++)
        {
            ChallengeEntry entry = challenges[i];
            gameData.AddString(entry.name);
            gameData.AddString(entry.displayName);
            gameData.AddLong(entry.activeFrom);
            gameData.AddLong(entry.activeUntil);
            gameData.AddLong(entry.visibleFrom);
            gameData.AddLong(entry.visibleUntil);
            gameData.AddInt(entry.priority);
            gameData.AddString(entry.text);
            gameData.AddString(entry.url);
            gameData.AddBool(entry.showWindsocks);

            // save facets
            gameData.AddInt(entry.facets.Count);
            for (int j = 0; j < entry.facets.Count; j++)
            {
                FacetEntry facet = entry.facets[j];
                gameData.AddString(facet.name);
                gameData.AddString(facet.type);
            }
        }

        // highscore data
        gameData.AddInt(highscoreSeed1);
        gameData.AddInt(highscoreSeed2);
        gameData.AddByte(highscoreCRC);
        gameData.AddInt(highscoreTransferedIndex);

        // amount of highscore entries
        gameData.AddInt(highscore.Count);

        // joystick
        gameData.AddBool(Joystick);

        // ad probability
        gameData.AddFloat(adProbability);

        // Every saving setter rewrites the whole file, so setting several fields causes several
        // writes.
        gameData.SaveAsync();
    }

    private void InitScoreData()
    {
        // Eight random bytes become two ints, and masking with int.MaxValue keeps them
        // non-negative: bytes giving -5 yield 2147483643.
        byte[] seedBytes = new byte[8];
        using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            rng.GetBytes(seedBytes);
        }
        highscoreSeed1 = BitConverter.ToInt32(seedBytes, 0) & int.MaxValue;
        highscoreSeed2 = BitConverter.ToInt32(seedBytes, 4) & int.MaxValue;
        highscoreCRC = 101;
    }


    #region Challenge
    /// <summary>
    /// Sorts by descending priority, so priorities 1, 5, 3 become 5, 3, 1. List.Sort is not stable,
    /// so entries with equal priority may change order.
    /// </summary>
    public void SortChallenges()
    {
        // sort challenges by priority
        challenges.Sort(delegate(ChallengeEntry x, ChallengeEntry y)
        {
            if (x.priority == y.priority)
            {
                return 0;
            }
            else if (x.priority > y.priority)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });
    }

    public void SetActiveChallenge(int index)
    {
        // An index outside the list is ignored. A valid one also saves the new name through
        // ActiveChallengeName.
        if (index >= 0 && index < challenges.Count)
        {
            activeChallenge = challenges[index];
            ActiveChallengeName = activeChallenge.name;
        }
    }

    /// <summary>
    /// Returns the first entry whose name matches, otherwise 0, even for an empty list.
    /// </summary>
    public int GetActiveChallengeIndex()
    {
        for (int i = 0; i < challenges.Count; i++)
        {
            if (challenges[i].name.Equals(activeChallengeName))
            {
                Debug.Log("active challenge: " + activeChallengeName);
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Uses strict bounds on the visibility window and sets each returned entry's index to its
    /// position in challenges, so it can be passed to SetActiveChallenge.
    /// </summary>
    public List<ChallengeEntry> GetVisibleChallenges()
    {
        List<ChallengeEntry> result = new List<ChallengeEntry>();

        for (int i = 0; i < challenges.Count; i++)
        {
            if (challenges[i].visibleFrom < DateTime.Now.Ticks && challenges[i].visibleUntil > DateTime.Now.Ticks)
            {
                challenges[i].index = i;
                result.Add(challenges[i]);
            }
        }

        return result;
    }

    /// <summary>
    /// Resets all counts, then looks for ads-1.jpg, ads-2.jpg and so on in the challenge folder
    /// under persistentDataPath. It stops at the first missing file and tries at most one file per
    /// facet.
    /// </summary>
    public void SetAdFiles()
    {
        for (int i = 0; i < adDisplay.Length; i++)
        {
            adDisplay[i] = 0;
        }

        if (activeChallenge != null)
        {
            List<string> adFiles = new List<string>();
            List<string> adSkiFiles = new List<string>();
            for (int i = 1; i <= activeChallenge.facets.Count; i++)
            {
                string challengeFolder = Path.Combine(Application.persistentDataPath, Path.Combine("Challenges", activeChallenge.name));
                string fileName = Path.Combine(challengeFolder, "ads-" + i + ".jpg");
                if (File.Exists(fileName))
                {
                    adFiles.Add(fileName);

                    // Each ad found is paired with adski-<same number>.jpg, or with null when that
                    // file is absent, so both lists stay index-aligned.
                    fileName = Path.Combine(challengeFolder, "adski-" + i + ".jpg");
                    if (File.Exists(fileName))
                    {
                        adSkiFiles.Add(fileName);
                    }
                    else
                    {
                        adSkiFiles.Add(null);
                    }
                }
                else
                {
                    break;
                }
            }

            if (adFiles.Count > 0)
            {
                // With ads-1 and ads-2 present and ads-3 missing, number is 0 or 1, and slot 12
                // records 1 or 2.
                int number = UnityEngine.Random.Range(0, adFiles.Count);
                adDisplay[12] = (byte)(number + 1);
                // The old texture is cleared from every AdScript before it is destroyed, so none
                // keeps a destroyed texture.
                if (adTexture)
                {
					foreach (AdScript scrpt in adScripts)
					{
						scrpt.ClearTexture();
                    }
                    Destroy(adTexture);
                }
                adTexture = BALoadSave.LoadTexture(adFiles[number]);
                foreach (AdScript scrpt in adScripts)
                {
                    adDisplay[scrpt.SetAd(adTexture)]++;
                }

                if (adSkiTexture)
                {
					foreach (AdSki adSki in adSkies)
					{
						adSki.ClearTexture();
					}
                    Destroy(adSkiTexture);
                }
                adSkiTexture = BALoadSave.LoadTexture(adSkiFiles[number]);
                // The integer overload of Range excludes the upper bound, so the ski variant is 0
                // to 3.
                int index = UnityEngine.Random.Range(0, 4);
                adDisplay[13] = (byte)index;
                foreach (AdSki adSki in adSkies)
                {
                    adSki.SetAd(adSkiTexture, index);
                }
            }
            else
            {
                DefaultAds();
            }

            // aktiviereung des wingwatchers
            foreach(GameObject brireRoObject in brireRoObjects)
            {
                brireRoObject.SetActive(activeChallenge.showWindsocks);
            }
        }
        else
        {
            // aktiviereung des wingwatchers abhängig von der challenge
            foreach (GameObject brireRoObject in brireRoObjects)
            {
                brireRoObject.SetActive(false);
            }

            DefaultAds();
        }
    }

    /// <summary>
    /// Each AdScript gets a null ad, and the ski objects reuse whatever adSkiTexture currently
    /// holds. Slot 12 stays 0 from the reset in SetAdFiles.
    /// </summary>
    private void DefaultAds()
    {
        foreach (AdScript adScript in adScripts)
        {
            adDisplay[adScript.SetAd(null)]++;
        }
        int index = UnityEngine.Random.Range(0, 4);
        adDisplay[13] = (byte)index;
        foreach (AdSki adSki in adSkies)
        {
            adSki.SetAd(adSkiTexture, index);
        }
    }
    #endregion


    #region Highscore
    // fügt den übergebenen Highscore in die Highscoredaten & in die Datenablage ein
    private void SaveHighscore()
    {
        // Writes only the last entry, so it must follow directly after highscore.Add.
        int index = highscore.Count - 1;

        scoreData.AddString(highscore[index].challengeName);
        scoreData.AddString(highscore[index].nickname);
        scoreData.AddLong(highscore[index].timestamp);
        scoreData.AddFloat(highscore[index].jumpDistance);
        scoreData.AddFloat(highscore[index].windDistance);
        scoreData.AddFloat(highscore[index].rankingPoints);
        scoreData.AddFloat(highscore[index].totalPoints);
        scoreData.AddFloat(highscore[index].posePoints);
        scoreData.AddByteArray(highscore[index].adDisplay);

        // Append returns the new check byte before Save runs, so game.dat gets a byte and count
        // that match score.dat.
        highscoreCRC = scoreData.Append(highscoreCRC);

        Save();
    }

    public void AddToHighscore(float jumpDistance, float windDistance, float rankingPoints, float totalPoints, float posePoints)
    {
        HighscoreEntry entry = new HighscoreEntry();
        entry.challengeName = activeChallengeName;
        entry.nickname = Nickname;
        if (string.IsNullOrEmpty(entry.nickname))
        {
            entry.nickname = "Player";
        }
        entry.timestamp = DateTime.Now.Ticks;
        entry.jumpDistance = jumpDistance;
        entry.windDistance = windDistance;
        entry.rankingPoints = rankingPoints;
        entry.totalPoints = totalPoints;
        entry.posePoints = posePoints;
        // Copied so that later SetAdFiles calls do not change what this entry recorded.
        entry.adDisplay = (byte[])adDisplay.Clone();

        highscore.Add(entry);
        SaveHighscore();

        highscoreRank = 0;

        // ermittle beste punkte und avg scores
        HighscoreEntry best = null;
        // Because max starts at 0 and the test is strict, an entry only becomes best with more
        // than 0 points and more than any earlier entry. A new entry that ties the old best gives
        // bestScore false.
        float max = 0;
        float avg = 0;
        foreach (HighscoreEntry x in highscore)
        {
            if (x.rankingPoints > max)
            {
                max = x.rankingPoints;
                best = x;
            }

            avg += x.rankingPoints;
        }

        bestScore = best == entry;
        // highscore has just gained an entry, so the count is at least 1.
        avgScore = avg / highscore.Count;

        resultMessageHandler.SendResult(activeChallengeName, rankingPoints, totalPoints, Rating.Instance.GetJumpDistanceRounded(), windDistance, posePoints);
    }

    /// <summary>
    /// Includes entries from all challenges. They are sorted by descending exactPoints, with
    /// near-equal values treated as ties.
    /// </summary>
    public List<HighscoreDisplayEntry> GetSortedHighscore()
    {
        List<HighscoreDisplayEntry> entries = new List<HighscoreDisplayEntry>();

        foreach (HighscoreEntry it in highscore)
        {
            entries.Add(new HighscoreDisplayEntry(it.nickname, it.jumpDistance, it.totalPoints, it.rankingPoints, false, 0));
        }

        entries.Sort(delegate(HighscoreDisplayEntry x, HighscoreDisplayEntry y)
        {
            if (Mathf.Approximately(x.exactPoints, y.exactPoints))
            {
                return 0;
            }
            else if (x.exactPoints > y.exactPoints)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        });

        int rank = 0;
        highscoreRankIndex = 0;

        // Ranks start at 1. highscoreRankIndex becomes the first rank whose points approximately
        // match Rating's current rankingPoints, or stays 0 if none does.
        foreach (HighscoreDisplayEntry it in entries)
        {
            it.rank = ++rank;
            if (highscoreRankIndex == 0 && Mathf.Approximately(it.exactPoints, Rating.Instance.rankingPoints))
            {
                highscoreRankIndex = rank;
            }

        }

        return entries;
    }
    #endregion

    #region Versionssicherheit
    public void SetUserData(String token, String nickname, String email)
    {
        // Fields are set directly so the three values cost one Save instead of three.
        this.loginToken = token;
        this.nickname = nickname;
        this.email = email;

        Save();
    }
    #endregion

    #region Switch privat/challenge
    public void SetActiveChallengeIsValid()
    {
        int idx = GetActiveChallengeIndex();
        long ticks = DateTimeUtils.fromEpochSeconds(lastUpdateTimestamp).Ticks;
        // Valid when the last update time falls inside the active window of the current challenge,
        // with both bounds inclusive.
        activeChallengeIsValid = challenges.Count > 0 && ticks >= challenges[idx].activeFrom && ticks <= challenges[idx].activeUntil;
    }

    public void ChangeActiveChallengeIfNecessary()
    {
        int idx = GetActiveChallengeIndex();
        // Switches when now is outside the visibility window, or when the challenge was valid and
        // now is outside its active window. It picks the first challenge, in priority order, that
        // is active now. If none is, nothing changes.
        if (DateTime.Now.Ticks < challenges[idx].visibleFrom ||
            DateTime.Now.Ticks > challenges[idx].visibleUntil ||
            (activeChallengeIsValid && (DateTime.Now.Ticks < challenges[idx].activeFrom ||
            DateTime.Now.Ticks > challenges[idx].activeUntil)))
        {
            for (int i = 0; i < challenges.Count; i++)
            {
                if (DateTime.Now.Ticks >= challenges[i].activeFrom && DateTime.Now.Ticks <= challenges[i].activeUntil)
                {
                    SetActiveChallenge(i);
                    break;
                }
            }
        }
    }
    #endregion
}
