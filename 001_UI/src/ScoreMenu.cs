/*
 * Shows the highscore in pages of six rows. Start maps each row's texts by their parent's name,
 * loads the local sorted list and checks the server connection. While connected, the page buttons
 * request a page from HighScoreMessageHandler and OnHighscoreReceived draws highscoreDisplay.
 * Offline, ShowLocalPage slices the local list. After any request error the menu stays on local
 * data. HighscoreDisplayEntry holds one row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using DralaLin.UI;

public class ScoreMenu : SimpleMenu<ScoreMenu>
{
    public Text highscoreText;
    public Text challengeText;
    public Transform[] scoreEntry;
	
	public List<HighscoreDisplayEntry> highscoreDisplay = new List<HighscoreDisplayEntry>();
	/// <summary>
	/// One slot per row; Start reads scoreEntry[0] to [5], so at least six entries are needed.
	/// </summary>
	Text[] scoreRankText = new Text[6];
	Text[] scoreNicknameText = new Text[6];
	Text[] scoreMetersText = new Text[6];
	Text[] scorePointsText = new Text[6];
	Color playerScoreColor = new Color(245.0f / 255.0f, 175.0f / 255.0f, 1.0f / 255.0f, 0.8f);
	
	/// <summary>
	/// nextIndex is the requested page start, index is the shown page start, and count is the total
	/// number of entries.
	/// </summary>
	int nextIndex;
	int index;
    int count;
	List<HighscoreDisplayEntry> sortedHighscore;
	HighScoreMessageHandler highScoreMessageHandler;
    bool connected;
	
	// Use this for initialization
	void Start ()
	{
		highScoreMessageHandler = GameObject.Find("Canvas").GetComponent<HighScoreMessageHandler>();
		for (int i = 0; i < 6; ++i)
		{
			Text[] texts = scoreEntry[i].GetComponentsInChildren<Text>();
			foreach (Text text in texts)
			{
				// A text lands in the first matching slot among Rank, Nickname, Meters and Points,
				// tested on its parent's name; texts under other parents are ignored.
				string name = text.transform.parent.name;
				if (name.Contains("Rank"))
				{
					scoreRankText[i] = text;
				}
				else if (name.Contains("Nickname"))
				{
					scoreNicknameText[i] = text;
				}
				else if (name.Contains("Meters"))
				{
					scoreMetersText[i] = text;
				}
				else if (name.Contains("Points"))
				{
					scorePointsText[i] = text;
				}
			}
		}
		
		sortedHighscore = GameSettings.Instance.GetSortedHighscore();
        // This local total is replaced by the server's count once OnHighscoreReceived runs.
        count = sortedHighscore.Count;
        ClearHighscore();
        connected = ServerCommunication.Instance.IsConnected();
        if (connected)
		{
			highscoreText.text = UILocalization.Instance.Localize("HIGHSCORE", "BESTENLISTE");
			challengeText.text = UILocalization.Instance.Localize("KULM", "SKIFLUGSCHANZE KULM") + " - " + GameSettings.Instance.activeChallenge.displayName;
		}
        OnFirstPressed();
    }
	
	void ClearHighscore()
	{
		for (int i = 0; i < 6; ++i)
		{
			scoreRankText[i].text = string.Empty;
			scoreNicknameText[i].text = string.Empty;
			scoreMetersText[i].text = string.Empty;
			scorePointsText[i].text = string.Empty;
		}
	}
	
	void ShowHighscore()
	{
		ClearHighscore();
		// Made 0-based so that it can be compared with index + i.
		int rank = GameSettings.Instance.highscoreRankIndex - 1; // rank is 1-based
		for (int i = 0; i < highscoreDisplay.Count; ++i)
		{
			// The shown rank is the page start plus the row: index 12, row 0 shows "13".
			scoreRankText[i].text = (index + i + 1).ToString();
			scoreNicknameText[i].text = highscoreDisplay[i].nickname;
			scoreMetersText[i].text = string.Format("{0:0.0}", highscoreDisplay[i].meters);
			scorePointsText[i].text = string.Format("{0:0}", highscoreDisplay[i].exactPoints);
			// Online the entry's own flag picks the highlight; offline the row's position is
			// compared with the stored rank.
			if ((connected && highscoreDisplay[i].currentPlayer) || (!connected && (index + i == rank)))
			{
				scoreNicknameText[i].color = playerScoreColor;
				scoreMetersText[i].color = playerScoreColor;
				scorePointsText[i].color = playerScoreColor;
			}
			else
			{
				scoreNicknameText[i].color = highscoreDisplay[i].color;
				scoreMetersText[i].color = highscoreDisplay[i].color;
				scorePointsText[i].color = highscoreDisplay[i].color;
			}
		}
	}
	
	void ShowLocalPage()
	{
		index = nextIndex;
        if (count > 0)
        {
            // Takes at most six entries: count 14 and index 12 give two.
            highscoreDisplay = sortedHighscore.GetRange(index, Mathf.Min(count - index, 6));
        }
        else
        {
            highscoreDisplay.Clear();
        }
		ShowHighscore();
	}
	
	Color HexToColor(string hex)
	{
		hex = hex.Replace("0x", string.Empty); //in case the string is formatted 0xFFFFFF
		hex = hex.Replace("#", string.Empty);  //in case the string is formatted #FFFFFF
		// Alpha defaults to 255 unless eight digits remain: "#FF8000" gives 255, 128, 0, 255.
		byte a = 255;
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.AllowHexSpecifier);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.AllowHexSpecifier);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.AllowHexSpecifier);
		if (hex.Length == 8)
			a = byte.Parse(hex.Substring(6, 2), NumberStyles.AllowHexSpecifier);
		return new Color32(r, g, b, a);
	}

	public static Color32 IntToColor(int aCol)
	{
		// The top byte is red and the lowest is alpha: 0x00FF0080 gives r 0, g 255, b 0, a 128.
		return new Color32((byte)((aCol >> 24) & 0xFF), (byte)((aCol >> 16) & 0xFF), (byte)((aCol >> 8) & 0xFF), (byte)(aCol & 0xFF));
    }

    uint ColorToInt(Color color)
    {
		Color32 color32 = color;
        uint retVal = 0;
        // Same byte layout as IntToColor, so the two round-trip.
        retVal |= ((uint)color32.r) << 24;
        retVal |= ((uint)color32.g) << 16;
        retVal |= ((uint)color32.b) << 8;
        retVal |=  (uint)color32.a;

        return retVal;
    }

    public void OnFirstPressed()
    {
        nextIndex = 0;
        if (connected)
		{
            highScoreMessageHandler.GetHighScore(GameSettings.Instance.ActiveChallengeName, false, nextIndex);
		}
        else
        {
            ShowLocalPage();
        }
    }

    public void OnNextPressed()
    {
        nextIndex = index;
        // Advances only if another page starts before count: with count 14, index 6 moves to 12,
        // and index 12 stays at 12.
        if (nextIndex + 6 < count)
            nextIndex += 6;
        if (connected)
		{
            highScoreMessageHandler.GetHighScore(GameSettings.Instance.ActiveChallengeName, false, nextIndex);
		}
        else
        {
            ShowLocalPage();
        }
    }

    public void OnPreviousPressed()
    {
        nextIndex = index;
        // Steps back six from any start above zero; page 0 stays.
        if (nextIndex > 0)
            nextIndex -= 6;
        if (connected)
		{
            highScoreMessageHandler.GetHighScore(GameSettings.Instance.ActiveChallengeName, false, nextIndex);
		}
        else
        {
            ShowLocalPage();
        }
    }

    public void OnLastPressed()
    {
        // Last page start: count 14 gives (13 / 6) * 6 = 12, and count 0 gives 0 because integer
        // division truncates toward zero.
        nextIndex = ((count - 1) / 6) * 6;
        if (connected)
		{
            highScoreMessageHandler.GetHighScore(GameSettings.Instance.ActiveChallengeName, false, nextIndex);
		}
        else
        {
            ShowLocalPage();
        }
    }

    public void OnMyPagePressed()
    {
        // highscoreRankIndex counts from 1.
        nextIndex = ((GameSettings.Instance.highscoreRankIndex - 1) / 6) * 6;
        if (connected)
		{
            highScoreMessageHandler.GetHighScore(GameSettings.Instance.ActiveChallengeName, true, nextIndex);
		}
        else
        {
            ShowLocalPage();
        }
    }

    public void OnHighscoreReceived(int count, int index)
    {
        // The server's totals replace the local ones, so the Next and Last arithmetic follows
        // them.
        this.count = count;
        this.index = index;
        ShowHighscore();
    }

    public void OnHighscoreError()
    {
        // Once a request fails the menu falls back to local scores for the rest of its life, from
        // their first page.
        connected = false;
        count = sortedHighscore.Count;
        nextIndex = 0;
        ShowLocalPage();
		highscoreText.text = UILocalization.Instance.Localize("LOCALHIGHSCORE", "LOKALE BESTENLISTE");
		challengeText.text = UILocalization.Instance.Localize("KULM", "SKIFLUGSCHANZE KULM");
    }
}

public class HighscoreDisplayEntry
{
	public int rank;
    public string nickname;
    public float meters;
    public float points;
	public float exactPoints;
	public bool currentPlayer;
	public Color color;
	
	public HighscoreDisplayEntry(string nickname, float meters, float points, float exactPoints, bool currentPlayer = false, int color = 0)
	{
		rank = 0;
		this.nickname = nickname;
		this.meters = meters;
		this.points = points;
		this.exactPoints = exactPoints;
		this.currentPlayer = currentPlayer;
		// Zero selects white at 0.8 alpha; any other value is unpacked as RGBA, so fully
		// transparent black cannot be chosen.
		if (color == 0)
			this.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
		else
			this.color = ScoreMenu.IntToColor(color);
    }
}
