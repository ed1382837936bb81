/*
 * Plain data holders: a ChallengeEntry carries its active and visible time bounds, display fields
 * and a list of FacetEntry items, which starts empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChallengeEntry
{
    public string name;
    public string displayName;
    public long activeFrom;
    public long activeUntil;
    public long visibleFrom;
    public long visibleUntil;
    public int priority;
    public string text;
    public string url;
    public Texture logo;
    public int index;
    public bool showWindsocks;
    public List<FacetEntry> facets = new List<FacetEntry>();
}

public class FacetEntry
{
    public string name;
    public string type;
    public string fileName;
}
