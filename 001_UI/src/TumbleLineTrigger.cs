using UnityEngine;

/// <summary>
/// Represents the area of the tumble line. When the player enters this area he will be finished.
/// </summary>
public class TumbleLineTrigger : MonoBehaviour
{
    /// <summary>
    /// Stops the player after touching the tumbling trigger. Called by Unity.
    /// </summary>
    /// <param name="other">The Collider of the player.</param>
    void OnTriggerEnter(Collider other)
    {
        // Only the player object ends the run; other colliders pass through.
        if (other.gameObject == GameController.Instance.player)
        {
            other.GetComponent<Jumper>().Finish();
            GameController.Instance.TumbleLineReached();
        }
    }
}
