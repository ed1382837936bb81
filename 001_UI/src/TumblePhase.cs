using UnityEngine;

/// <summary>
/// Represents how the player tumbles if getting to late to the landing hill.
/// </summary>
public class TumblePhase : JumperPhase
{
    public float drag = 0.2f;

    /// <summary>
    /// Sets rating factors to 0. Also starts display of the rating.
    /// </summary>
    public override void OnPhaseBegin()
    {
        Rating.Instance.SetLandingFactor(0f);
        Rating.Instance.SetExitFactor(0f);
        GameController.Instance.Tumbled(false);
    }
    
    /// <summary>
    /// Called when player tumbles, finishes the player.
    /// </summary>
    protected override void processUpdate()
    {
        // Finishes on every update while this phase is current.
        jumper.Finish();
    }

    /// <summary>
    /// Overrides GetResistanceArea for an appropriate tumbling performance.
    /// </summary>
    /// <returns>The resistance area.</returns>
    protected override float GetResistanceArea()
    {
        return 1f;
    }

    /// <summary>
    /// Overrides GetAscendingForceArea for an appropriate tumbling performance.
    /// </summary>
    /// <returns>The area of the ascending force.</returns>
    protected override float GetAscendingForceArea()
    {
        return 0f;
    }
}
