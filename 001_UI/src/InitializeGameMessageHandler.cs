/*
 * Initialize sends the last stored update timestamp, and Handle applies the reply. Handle stores
 * ticker and credits text, writes localization files, sets the ad probability, merges challenges
 * into settings by name and writes each challenge's facets as files under Challenges/<name>. It
 * then sorts the challenges, stores the message timestamp and lets settings change the active
 * challenge. IsInsideFolder keeps every name the server sends inside its target folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class InitializeGameMessageHandler : MessageHandler<InitializeGameMessage>
{
    public override void Handle(InitializeGameMessage message)
    {
        GameSettings settings = GameSettings.Instance;
        settings.SetActiveChallengeIsValid();

        if (message.configs != null)
        {
            foreach (Config config in message.configs)
            {
                // Config types not listed here are ignored.
                switch (config.type)
                {
                    case "TICKER":
                        settings.Ticker = System.Text.Encoding.UTF8.GetString(config.value, 0, config.value.Length);
                        break;
                    case "CREDITS":
                        settings.Credits = System.Text.Encoding.UTF8.GetString(config.value, 0, config.value.Length);
                        break;
                    case "MESSAGES":
                        string fileName = config.name;
                        byte[] buffer = config.value;

                        string folder = Path.Combine(Application.persistentDataPath, "Localization");
                        fileName = Path.Combine(folder, fileName);
                        // The server's file name is saved only if its resolved full path stays
                        // under the Localization folder, so a name such as "../x" is dropped.
                        if (IsInsideFolder(folder, fileName))
                        {
                            // fileName is already absolute here, and Path.Combine returns a rooted
                            // second argument unchanged, so SaveFile writes to exactly this path;
                            // an empty value deletes the file.
                            BALoadSave.SaveFile(fileName, buffer);
                        }
                        break;
                    case "ADS":
                        string adValue = System.Text.Encoding.UTF8.GetString(config.value, 0, config.value.Length);
                        Debug.LogError("ADS: " + adValue);
                        float adValueFloat = 0.2f;
                        // AdProbability changes only when the text parses as a float; otherwise it
                        // keeps its old value.
                        if (float.TryParse(adValue, NumberStyles.Float, CultureInfo.InvariantCulture, out adValueFloat))
                        {
                            settings.AdProbability = adValueFloat;
                            Debug.LogError("AdProbability: " + settings.AdProbability);
                        }
                        break;
                }
            }
        }

        if (message.challenges != null)
        {
            for (int i = 0; i < message.challenges.Count; i++)
            {
                Challenge challenge = message.challenges[i];

                string challengesRoot = Path.Combine(Application.persistentDataPath, "Challenges");
                // A challenge whose name would resolve outside the Challenges folder is skipped
                // before any entry is created.
                if (!IsInsideFolder(challengesRoot, Path.Combine(challengesRoot, challenge.name)))
                {
                    continue;
                }

                // Entries are matched by name, so repeated messages update a challenge in place
                // instead of adding a duplicate.
                ChallengeEntry entry = settings.challenges.Find(x => x.name.Equals(challenge.name));
                if (entry == null)
                {
                    entry = new ChallengeEntry();
                    settings.challenges.Add(entry);
                }

                entry.name = challenge.name;
                entry.displayName = challenge.displayName;
                // Times are stored as DateTime ticks.
                entry.activeFrom = Convert.ToDateTime(challenge.activeFrom).Ticks;
                entry.activeUntil = Convert.ToDateTime(challenge.activeUntil).Ticks;
                entry.visibleFrom = Convert.ToDateTime(challenge.visibleFrom).Ticks;
                entry.visibleUntil = Convert.ToDateTime(challenge.visibleUntil).Ticks;
                entry.priority = challenge.priority;

                string folder = Path.Combine("Challenges", challenge.name);
                // The folder is created before any facet file is written into it.
                BALoadSave.CreateDirectory(folder);

                if (challenge.facets != null)
                {
                    for (int j = 0; j < challenge.facets.Count; j++)
                    {
                        Facet facet = challenge.facets[j];

                        string challengeRoot = Path.Combine(Application.persistentDataPath, folder);
                        if (!IsInsideFolder(challengeRoot, Path.Combine(challengeRoot, facet.name)))
                        {
                            continue;
                        }

                        string fileName = Path.Combine(folder, facet.name);
                        // This runs before the null check, so a facet with no data deletes its
                        // file through SaveFile.
                        BALoadSave.SaveFile(fileName, facet.obj);

                        FacetEntry facetEntry = entry.facets.Find(x => x.name.Equals(facet.name));
                        if (facetEntry == null)
                        {
                            facetEntry = new FacetEntry();
                            entry.facets.Add(facetEntry);
                        }

                        // A facet without data removes its entry, including one that was created
                        // just above.
                        if (facet.obj == null)
                        {
                            entry.facets.Remove(facetEntry);
                        }
                        else
                        {
                            facetEntry.name = facet.name;
                            facetEntry.type = facet.type;
                            facetEntry.fileName = fileName;

                            // LOGO is decoded into a texture in memory. PROMO_TEXT and URL are
                            // decoded as UTF-8. WIND_SOCK counts as on only for the exact text
                            // "true". Other types are only recorded as files.
                            if (facet.type.Equals("LOGO"))
                            {
                                entry.logo = BALoadSave.BufferToTexture(facet.obj);
                            }

                            if (facet.type.Equals("PROMO_TEXT"))
                            {
                                entry.text = System.Text.Encoding.UTF8.GetString(facet.obj, 0, facet.obj.Length);
                            }

                            if (facet.type.Equals("URL"))
                            {
                                entry.url = System.Text.Encoding.UTF8.GetString(facet.obj, 0, facet.obj.Length);
                            }

                            if (facet.type.Equals("WIND_SOCK"))
                            {
                                string value = System.Text.Encoding.UTF8.GetString(facet.obj, 0, facet.obj.Length);
                                entry.showWindsocks = value.Equals("true");
                            }
                        }
                    }
                }
            }

            // Sorting runs once, after all challenges are merged.
            settings.SortChallenges();
        }

        // Initialize sends this value back with the next request.
        settings.LastUpdateTimestamp = message.timestamp;
        settings.ChangeActiveChallengeIfNecessary();
    }

    public void Initialize()
    {
        Send(new InitializeGameCommand(GameSettings.Instance.LastUpdateTimestamp));
    }

    private static bool IsInsideFolder(string baseFolder, string path)
    {
        // Both paths are resolved to full paths, and the root is forced to end with one separator,
        // so a sibling such as "Challenges2" does not match "Challenges". A name like "." resolves
        // to the folder itself without a trailing separator and is rejected. The comparison is
        // ordinal and so case-sensitive.
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Initialization errors are ignored.
    /// </summary>
    public override void HandleError(MessageHandler<InitializeGameMessage>.Error error)
    {
    }
}
