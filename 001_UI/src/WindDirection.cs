/// <summary>
/// How the wind blows against the jumper, as Wind.GetCurrentWindDirection classes it.
/// </summary>
public enum WindDirection
{
    upwind,
    tailwind,
    sidewind
}
