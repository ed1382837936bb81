/// <summary>
/// The moments of a jump that the commentator speaks about; AudioController.PlayModeration picks
/// a clip for each.
/// </summary>
public enum ModerationState
{
    /// <summary>
    /// Members take values from 0 in listed order, so this one is 0 and Wertung_Schlecht is 35;
    /// inserting a member shifts every value after it.
    /// </summary>
    Absprung_Frueh_Langsam,
    Absprung_Frueh_Schnell,
    Absprung_Optimal_Langsam,
    Absprung_Optimal_Schnell,
    Absprung_Spaet_Langsam,
    Absprung_Spaet_Schnell,
    Anlauf_Gut,
    Anlauf_Mittel,
    Anlauf_Schlecht,
    Balken_Beginner,
    Balken_Erfahrener,
    Balken_Start,
    Balken_Warten,
    /// <summary>
    /// The twelve Flug_Balance members, values 13 to 24, cover each pairing of Gut or Schlecht,
    /// three wind kinds, and Leicht or Stark.
    /// </summary>
    Flug_Balance_Gut_Aufwind_Leicht,
    Flug_Balance_Gut_Aufwind_Stark,
    Flug_Balance_Gut_Rueckenwind_Leicht,
    Flug_Balance_Gut_Rueckenwind_Stark,
    Flug_Balance_Gut_Seitenwind_Leicht,
    Flug_Balance_Gut_Seitenwind_Stark,
    Flug_Balance_Schlecht_Aufwind_Leicht,
    Flug_Balance_Schlecht_Aufwind_Stark,
    Flug_Balance_Schlecht_Rueckenwind_Leicht,
    Flug_Balance_Schlecht_Rueckenwind_Stark,
    Flug_Balance_Schlecht_Seitenwind_Leicht,
    Flug_Balance_Schlecht_Seitenwind_Stark,
    Landung_Kurz,
    Landung_Kurz_Telemark,
    Landung_Mittel,
    Landung_Mittel_Telemark,
    Landung_Sturz,
    Landung_Weit,
    Landung_Weit_Telemark,
    Wertung_Bester_Sprung,
    Wertung_Erster_Sprung,
    Wertung_Mittel,
    Wertung_Schlecht
}
