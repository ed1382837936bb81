using System;
using UnityEngine;

/// <summary>
/// Represents to the take off phase of the ski jumper.
/// </summary>
public class TakeOffMovePhase : JumperPhase
{
    public float realJumpForce;
    public float ascendingForceArea = 0.5f;
    public float resistanceArea = 1f;
    public float jumpForce = 200.0f;

    private bool first = true;

    /// <summary>
    /// Used to calculate the start of the take off phase. Called once at the start of the phase. 
    /// </summary>
    public override void OnPhaseBegin()
    {
        base.OnPhaseBegin();
        this.first = true;
    }

    /// <summary>
    /// Getter of the resistance area.
    /// </summary>
    /// <returns>The resistance area as float.</returns>
    protected override float GetResistanceArea()
    {
        return this.resistanceArea;
    }

    /// <summary>
    /// Getter of the ascending force area.
    /// </summary>
    /// <returns>The ascending force area as float.</returns>
    protected override float GetAscendingForceArea()
    {
        return this.ascendingForceArea;
    }

    /// <summary>
    /// Jumps the player if this phase is current phase. Adds a force to x and y axis towards the lift over, decreases this force, after jumping is done.
    /// </summary>
    protected override void processUpdate()
    {
        if (this.first)
        {
            // One impulse split equally between x and y, pushing the jumper forward and up.
            rigidbody.AddForce(this.realJumpForce*0.5f, this.realJumpForce*0.5f, 0f, ForceMode.Impulse);
        }
        else if (this.count > 30)
        {
            jumper.EnterFlyedPosition();
        }
       
        this.first = false;
    }

    /// <summary>
    /// Calculates the real jumpforce, bases on the current force.
    /// </summary>
    /// <param name="forcePersentage">Used to real jump force value.</param>
    public void Jump(float forcePersentage)
    {
        // Base force is 40% of jumpForce plus up to 60% for timing: 200 with 0.5 gives 80 + 60 =
        // 140. Negative percentages drop it below 40%.
        this.realJumpForce = jumpForce * 0.4f + jumpForce*0.6f* forcePersentage;
        // Debug always uses the full force, ignoring timing.
        if (jumper.debug)
        {
            this.realJumpForce = jumpForce;
        }
        this.first = true;
    }

    /// <summary>
    /// Handles collision on wall or in some cases the ground and starts the tumble phase. Must be called by physic engine.
    /// </summary>
    /// <param name="collision"></param>
    void OnCollisionEnter(Collision collision)
    {
        // Touching anything during take-off counts as a crash and triggers a tumble after the
        // distance is measured.
        if (this.Equals(jumper.currentPhase))
        {
			Rating.Instance.CalcuateJumpDistance(base.transform.position);
            jumper.Tumble();
        }
    }
}
