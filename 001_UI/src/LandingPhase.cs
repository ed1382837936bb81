/*
 * Landing physics for the jumper: records the jumper's height when the phase begins and turns it
 * into a landing rating factor when it ends. A collision while this phase is current computes the
 * jump distance and reports the landing.
 */
using UnityEngine;

public class LandingPhase : JumperPhase
{
    public float breakDrag = 0.5f;
    public float resistanceArea = 1f;
    public float ascendingForceArea = 0.3f;
    public float optimalLandingHeight = 1.0f;

    private float playerHeight = 0;

    public override void OnPhaseBegin()
    {
        base.OnPhaseBegin();
        playerHeight = 0;
        playerHeight = jumper.GetHeight();
    }

    public override void OnPhaseEnd()
    {
        // With optimalLandingHeight 1 and a start height of 0.8, heightDiff is 0.3 and the factor
        // is 0.7. The factor never drops below 0.5, except after a tumble in the air, where it is
        // 0.
        float heightDiff = playerHeight + 0.5f - this.optimalLandingHeight;
        if (heightDiff > this.optimalLandingHeight) { heightDiff = this.optimalLandingHeight; }
        float factor = 1.0f - (Mathf.Abs(heightDiff / this.optimalLandingHeight));

        if (factor < 0.5f) { factor = 0.5f; }
        if (GameController.Instance.state == GameState.tumbledAir) { factor = 0; }
        
        Rating.Instance.SetLandingFactor (factor);
    }

    protected override float GetResistanceArea()
    {
        return this.resistanceArea;
    }

    protected override float GetAscendingForceArea()
    {
        return 0f;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (this.Equals (jumper.currentPhase)) {

			Rating.Instance.CalcuateJumpDistance(base.transform.position);

            jumper.Landed();
        }
    }

    protected override void processUpdate()
    {
        
    }
}
