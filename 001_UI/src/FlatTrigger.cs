using UnityEngine;

/// <summary>
/// Changes the music from the main game sound to the flat sound when the trigger at the middle of the flat runway is reached
/// and sets the game state to finished
/// </summary>
public class FlatTrigger : MonoBehaviour
{
    /// <summary>
    /// Checks if the other gameobject is the player
    /// </summary>
    /// <param name="other">collider from another object</param>
    void OnTriggerEnter(Collider other)
    {
        // Only the player's own game object counts; colliders on its children or on other objects
        // are ignored.
        if (other.gameObject == GameController.Instance.player)
        {
            GameController.Instance.FlatReached();
        }
    }
}
