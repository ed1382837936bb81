/*
 * Holds one highscore row: distances and points as floats, plus a preallocated 13-byte adDisplay
 * array.
 */
using System;

public class HighscoreEntry
{
    public String challengeName;
    public String nickname;
    public long timestamp;
    public float jumpDistance;
    public float windDistance;
    public float rankingPoints;
    public float totalPoints;
    public float posePoints;
    public byte[] adDisplay = new byte[13];
}
