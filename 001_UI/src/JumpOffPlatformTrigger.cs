using UnityEngine;

/// <summary>
/// A trigger that executes the takeoff when triggered. Takes into account the players jump and adjusts the jump force accordingly.
/// </summary>
public class JumpOffPlatformTrigger : MonoBehaviour
{
    private float jumpPersentage = 0f;
    private bool insideJumpOffTrigger;
    private bool tooSoon;

    /// <summary>
    /// Calculates the jump percentage from the jump position.
    /// </summary>
    /// <param name="position">Position of the jumper.</param>
    public void Jump(Vector3 position)
    {
        float maxPosX = this.transform.position.x;

        // Trigger when jumper is within the trigger.
        if (this.insideJumpOffTrigger)
        {
            // Calculate force.
            float trigerX = maxPosX - position.x;
            // Positive means the jumper is still before this trigger's x position, so the take-off
            // counts as too early.
            this.tooSoon = trigerX > 0.0f;

            // Make takeoff depending on jump position.
            this.jumpPersentage = 1.0f - Mathf.Abs(trigerX / (this.transform.localScale.x * 0.5f));
        }
        else
        {
            // Outside the trigger, too soon means the jumper has not reached it yet.
            this.tooSoon = maxPosX > position.x;
        }
    }

    /// <summary>
    /// Executed when collider enters trigger.
    /// </summary>
    /// <param name="other">Collider of the jumper.</param>
    private void OnTriggerEnter(Collider other)
    {
        this.insideJumpOffTrigger = true;
        // Reset on entry so a jumper who never taps inside the trigger takes off with zero
        // percentage.
        this.jumpPersentage = 0f;
        GameController.Instance.JumpOffPlatformTriggerEntered();
    }

    private void OnTriggerExit(Collider other)
    {
        this.insideJumpOffTrigger = false;

        // Save player speed and make takeoff.
        Jumper jumper = other.gameObject.GetComponent<Jumper>();
        float jobSpeed = 0f;

        if (jumper != null)
        {
            jumper.JumpOff(this.jumpPersentage);
            // Converts m/s to km/h; 100.5 km/h is the threshold between fast and slow commentary
            // below.
            jobSpeed = jumper.speed * 3.6f;
        }

        GameController.Instance.JumpOffPlatformTriggerExited();

        // Start moderation according to velocity and timing.
        if (this.jumpPersentage >= 0.8f)
        {
            if (jobSpeed >= 100.5f)
            {
                AudioController.Instance.PlayModeration(ModerationState.Absprung_Optimal_Schnell, 0f);
            }
            else
            {
                AudioController.Instance.PlayModeration(ModerationState.Absprung_Optimal_Langsam, 0f);
            }
        }
        else if (this.tooSoon)
        {
            if (jobSpeed >= 100.5f)
            {
                AudioController.Instance.PlayModeration(ModerationState.Absprung_Frueh_Schnell, 0f);
            }
            else
            {
                AudioController.Instance.PlayModeration(ModerationState.Absprung_Frueh_Langsam, 0f);
            }
        }
        else
        {
            if (jobSpeed >= 100.5f)
            {
                AudioController.Instance.PlayModeration(ModerationState.Absprung_Spaet_Schnell, 0f);
            }
            else
            {
                AudioController.Instance.PlayModeration(ModerationState.Absprung_Spaet_Langsam, 0f);
            }
        }

        // Cleared so the next run does not inherit an early verdict.
        this.tooSoon = false;
    }
}
