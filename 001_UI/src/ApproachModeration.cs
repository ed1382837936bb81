/*
 * Picks an approach commentary by the current wind direction whenever any collider enters this
 * trigger, leaving about three entries in ten silent.
 */
using UnityEngine;

public class ApproachModeration : MonoBehaviour
{
    /// <summary>
    /// This is hidden from the inspector, so code must assign it before the first trigger entry.
    /// </summary>
    [HideInInspector]
    public Wind wind;

    private void OnTriggerEnter(Collider other)
    {
        switch (wind.GetCurrentWindDirection())
        {
            case WindDirection.upwind:
                AudioController.Instance.PlayModeration(ModerationState.Anlauf_Gut, 0.3f);
                break;

            case WindDirection.tailwind:
                AudioController.Instance.PlayModeration(ModerationState.Anlauf_Schlecht, 0.3f);
                break;

            case WindDirection.sidewind:
                AudioController.Instance.PlayModeration(ModerationState.Anlauf_Mittel, 0.3f);
                break;
        }
    }
}
