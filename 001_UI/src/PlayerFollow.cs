using UnityEngine;

/// <summary>
/// An object this script is attached to follows the player.
/// </summary>
public class PlayerFollow : MonoBehaviour
{
    private Transform playerTransform;

    // Use this for initialization
    private void Start()
    {
        // Cached once; the player object must exist before this Start runs.
        this.playerTransform = GameController.Instance.player.transform;
    }

    // Update this every frame. Called after update.
    private void LateUpdate()
    {
        this.transform.position = this.playerTransform.position;
    }
}
