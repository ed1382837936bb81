using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Phase representing the post-landing state of the jump where all resistance is maxed out eventually causing the
/// jump object to stop
/// </summary>
public class FinishPhase : JumperPhase
{
    public float resistanceArea = 1.0f;                // resistance area of the jumper
    private Stopwatch stopwatch = new Stopwatch();
    public float breakDrag = 0.5f;
    public float dragDifference = .1f;
    public int periode = 1000;
	
	/// <summary>
	/// Start the timer for braking
	/// </summary>
    public override void OnPhaseBegin() {
        stopwatch.Reset();
        stopwatch.Start();
    }

    protected override float GetResistanceArea() {     // Return the resistance area of the jumper
        return resistanceArea;
    }

    protected override float GetAscendingForceArea() {
        return 0;           // No ascending force in this state
    }

    /// <summary>
    /// Process the drag
    /// </summary>
    protected override void processUpdate() {
        if ( stopwatch.IsRunning && stopwatch.ElapsedMilliseconds > periode )
        {
            if ( rigidbody.drag > breakDrag )
            {
                stopwatch.Stop();
            }
            else
            {
                rigidbody.drag += dragDifference;
            }
        }
    }
}
