// Stand-in for the game's server, which can't be had here: its configs and challenges come from a
// plain folder (see README.md) and are read afresh whenever a client asks for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Protocol;

/// <summary>
/// The data folder: TICKER.txt, CREDITS.txt, ADS.txt, Localization/*.txt and
/// Challenges/NAME/challenge.txt with the challenge's facets beside it.
/// </summary>
internal class DataFolder
{
    private static readonly string[] TextConfigs = { "TICKER", "CREDITS", "ADS" };
    private static readonly string[] FacetTypes = { "LOGO", "PROMO_TEXT", "URL", "WIND_SOCK" };
    private static readonly string[] TextFacetTypes = { "PROMO_TEXT", "URL", "WIND_SOCK" };
    private const string ChallengeFile = "challenge.txt";

    private readonly string root;

    public DataFolder(string root)
    {
        this.root = Path.GetFullPath(root);
        if (!Directory.Exists(this.root))
        {
            throw new DirectoryNotFoundException("No data folder " + this.root);
        }
    }

    /// <summary>
    /// The newest write time of the folder, its subfolders and files, in epoch seconds.
    /// </summary>
    public long LastChange()
    {
        DateTime newest = Directory.GetLastWriteTimeUtc(root);
        foreach (string entry in Directory.EnumerateFileSystemEntries(root, "*", SearchOption.AllDirectories))
        {
            DateTime time = File.GetLastWriteTimeUtc(entry);
            if (time > newest)
            {
                newest = time;
            }
        }
        return new DateTimeOffset(newest).ToUnixTimeSeconds();
    }

    public List<Config> ReadConfigs()
    {
        List<Config> configs = new List<Config>();
        foreach (string name in TextConfigs)
        {
            string file = Path.Combine(root, name + ".txt");
            if (File.Exists(file))
            {
                configs.Add(NewConfig(name, name, Encoding.UTF8.GetBytes(File.ReadAllText(file).Trim())));
            }
        }
        string localization = Path.Combine(root, "Localization");
        if (Directory.Exists(localization))
        {
            foreach (string file in Sorted(Directory.GetFiles(localization)))
            {
                configs.Add(NewConfig(Path.GetFileName(file), "MESSAGES", File.ReadAllBytes(file)));
            }
        }
        return configs;
    }

    public List<Challenge> ReadChallenges()
    {
        List<Challenge> challenges = new List<Challenge>();
        string folder = Path.Combine(root, "Challenges");
        if (!Directory.Exists(folder))
        {
            return challenges;
        }
        foreach (string dir in Sorted(Directory.GetDirectories(folder)))
        {
            Dictionary<string, string> values = ReadValues(Path.Combine(dir, ChallengeFile));
            Challenge challenge = new Challenge();
            challenge.name = Path.GetFileName(dir);
            challenge.displayName = Value(values, "displayName", challenge.name);
            challenge.visibleFrom = IsoDate(Value(values, "visibleFrom", null));
            challenge.visibleUntil = IsoDate(Value(values, "visibleUntil", null));
            challenge.activeFrom = IsoDate(Value(values, "activeFrom", null));
            challenge.activeUntil = IsoDate(Value(values, "activeUntil", null));
            challenge.priority = int.Parse(Value(values, "priority", "0"), CultureInfo.InvariantCulture);
            challenge.facets = new List<Facet>();
            foreach (string file in Sorted(Directory.GetFiles(dir)))
            {
                string name = Path.GetFileName(file);
                if (name != ChallengeFile)
                {
                    challenge.facets.Add(NewFacet(name, file));
                }
            }
            challenges.Add(challenge);
        }
        return challenges;
    }

    private static Config NewConfig(string name, string type, byte[] value)
    {
        Config config = new Config();
        config.name = name;
        config.type = type;
        config.value = value;
        return config;
    }

    /// <summary>
    /// LOGO.*, PROMO_TEXT.*, URL.* and WIND_SOCK.* are facets of that type, any other file
    /// (ads-N.jpg, adski-N.jpg) an IMAGE. Text facets are sent trimmed.
    /// </summary>
    private static Facet NewFacet(string name, string file)
    {
        string type = Path.GetFileNameWithoutExtension(name).ToUpperInvariant();
        if (Array.IndexOf(FacetTypes, type) < 0)
        {
            type = "IMAGE";
        }
        Facet facet = new Facet();
        facet.name = name;
        facet.type = type;
        if (Array.IndexOf(TextFacetTypes, type) >= 0)
        {
            facet.obj = Encoding.UTF8.GetBytes(File.ReadAllText(file).Trim());
        }
        else
        {
            facet.obj = File.ReadAllBytes(file);
        }
        return facet;
    }

    /// <summary>
    /// key=value lines; blank lines and lines starting with # are skipped.
    /// </summary>
    private static Dictionary<string, string> ReadValues(string file)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        if (!File.Exists(file))
        {
            return values;
        }
        foreach (string line in File.ReadAllLines(file))
        {
            int equals = line.IndexOf('=');
            if (line.TrimStart().StartsWith("#") || equals < 0)
            {
                continue;
            }
            values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
        }
        return values;
    }

    private static string Value(Dictionary<string, string> values, string key, string fallback)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : fallback;
    }

    /// <summary>
    /// Any date the invariant culture reads, sent as yyyy-MM-ddTHH:mm:ss.
    /// </summary>
    private static string IsoDate(string text)
    {
        if (text == null)
        {
            throw new InvalidDataException("A challenge.txt lacks a date");
        }
        return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToString("s", CultureInfo.InvariantCulture);
    }

    private static string[] Sorted(string[] paths)
    {
        Array.Sort(paths, StringComparer.Ordinal);
        return paths;
    }
}
