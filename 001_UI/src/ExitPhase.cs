using UnityEngine;

/// <summary>
/// Phase that simulates the exit of the jumper from the ramp
/// </summary>
public class ExitPhase : JumperPhase
{
    public float resistanceArea = 1.0f;                // resistance area of the jumper
    public float discrepancy;
    public float avgDiscrepancy;

    /// <summary>
    /// The state left by the previous phase decides the outcome: a jumper tumbled in the air stays
    /// tumbled, otherwise he counts as landed.
    /// </summary>
    public override void OnPhaseBegin()
    {
        base.OnPhaseBegin();                         // Mark the phase count and state as initial

        discrepancy = 0f;
        
        // If the previous state is tumbled -> tumbled the jumper
        if (GameController.Instance.state == GameState.tumbledAir)
        {
            GameController.Instance.Tumbled(false);
        }
        else
        {
            GameController.Instance.Landed();        // Otherwise landed it
        }
    }

    /// <summary>
    /// With no updates counted, avgDiscrepancy keeps its earlier value. Example: discrepancy 20
    /// over 100 updates gives 0.2 and an exit factor of 0.8.
    /// </summary>
    public override void  OnPhaseEnd()
    {
        if(count > 0)
        {
            avgDiscrepancy = discrepancy / count;
        }
        Rating.Instance.SetExitFactor(1F - avgDiscrepancy);
    }

    protected override float GetResistanceArea()     // Return the resistance area of the jumper
    {
        return resistanceArea;
    }

    protected override float GetAscendingForceArea() // No ascending force in this state
    {
        return 0f;
    }

    /// <summary>
    /// Check the direction the ski jumper to the end of the jump runway
    /// </summary>
    protected override void processUpdate()
    {
        // Every update adds the offset, even after a tumble.
        var tmp = Mathf.Abs(jumper.position);
        discrepancy += tmp;
        // An offset beyond 0.99 on either side tumbles the jumper.
        if (tmp > 0.99f)
        {
            GameController.Instance.Tumbled(false);  // Tumbled state
        }
    }
}
