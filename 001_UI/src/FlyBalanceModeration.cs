/*
 * Plays a flight moderation clip when the jumper passes through this trigger. It reacts only while
 * GameController is in the jump state and the jumper's height is at least 2.5. The absolute jumper
 * position picks the Gut or Schlecht clip group, the wind direction picks the wind group, and a
 * wind speed up to 1 picks Leicht, above it Stark. Every clip is passed 0.3f to PlayModeration.
 */
using UnityEngine;

/// <summary>
/// Moderation Fly depending on balance
/// </summary>
public class FlyBalanceModeration : MonoBehaviour
{
    /// <summary>
    /// Hidden in the inspector, yet OnTriggerEnter calls it, so it needs a value before the jumper
    /// reaches the trigger.
    /// </summary>
    [HideInInspector]
    public Wind wind;
    /// <summary>
    /// Supplies the height and position read on each trigger entry.
    /// </summary>
    public Jumper jumper;

    void Start()
    {
    }

    /// <summary>
    /// Method that checks if a trigger is entered and if the conditons are true, calls the Audio Controller
    /// </summary>
    /// <param name="other">collider from another object</param>
    void OnTriggerEnter(Collider other)
    {
        // Both checks must hold or nothing plays; a jumper at height 2.4 passes the trigger
        // silently.
        if (GameController.Instance.state == GameState.jump && jumper.height >= 2.5f)
        {
            // Positions from -0.3 to 0.3 inclusive count as balanced: -0.25 selects the Gut clips,
            // 0.31 the Schlecht clips below.
            if (Mathf.Abs(jumper.position) <= 0.3f)
            {
                // The switch has no default, so a direction outside these three cases plays
                // nothing.
                switch (wind.GetCurrentWindDirection())
                {
                    case WindDirection.upwind:
                        // The speed bound is inclusive: exactly 1 still picks the Leicht clip.
                        if (wind.GetWindSpeed() <= 1f)
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Gut_Aufwind_Leicht, 0.3f);
                        }
                        else
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Gut_Aufwind_Stark, 0.3f);
                        }
                        break;
                    case WindDirection.tailwind:
                        if (wind.GetWindSpeed() <= 1f)
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Gut_Rueckenwind_Leicht, 0.3f);
                        }
                        else
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Gut_Rueckenwind_Stark, 0.3f);
                        }
                        break;
                    case WindDirection.sidewind:
                        if (wind.GetWindSpeed() <= 1f)
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Gut_Seitenwind_Leicht, 0.3f);
                        }
                        else
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Gut_Seitenwind_Stark, 0.3f);
                        }
                        break;
                }
            }
            else
            {
                // Same wind direction and speed selection as above, using the Schlecht clips.
                switch (wind.GetCurrentWindDirection())
                {
                    case WindDirection.upwind:
                        if (wind.GetWindSpeed() <= 1f)
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Schlecht_Aufwind_Leicht, 0.3f);
                        }
                        else
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Schlecht_Aufwind_Stark, 0.3f);
                        }
                        break;
                    case WindDirection.tailwind:
                        if (wind.GetWindSpeed() <= 1f)
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Schlecht_Rueckenwind_Leicht, 0.3f);
                        }
                        else
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Schlecht_Rueckenwind_Stark, 0.3f);
                        }
                        break;
                    case WindDirection.sidewind:
                        if (wind.GetWindSpeed() <= 1f)
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Schlecht_Seitenwind_Leicht, 0.3f);
                        }
                        else
                        {
                            AudioController.Instance.PlayModeration(ModerationState.Flug_Balance_Schlecht_Seitenwind_Stark, 0.3f);
                        }
                        break;
                }
            }
        }
    }
}
