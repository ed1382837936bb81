using UnityEngine;

/// <summary>
/// The jump state for flying
/// </summary>
public class FlyedPhase : JumperPhase
{
    public float resistanceArea = 0.52f;		// resistance area 
    public float ascendingForceArea = 0.8f;  

    public float discrepancy;
    public float avgDiscrepancy;

    public float windSpeed;
    
    /// <summary>
    /// All sums are reset so one flight's averages never include updates from an earlier flight.
    /// </summary>
    public override void OnPhaseBegin() {
        base.OnPhaseBegin(); 
        windSpeed = 0;
        discrepancy = 0;
        avgDiscrepancy = 0;
    }
    public override void OnPhaseEnd()
    {
        if (count > 0)
        {
            avgDiscrepancy = discrepancy / count;
            // The average wind value is negated before rating. Example: a sum of 50 over 100
            // updates gives -0.5.
            Rating.Instance.SetWindSpeed(windSpeed / count * -1);
        }
        // With no updates avgDiscrepancy stays 0 from OnPhaseBegin, so the flight factor is 1.
        Rating.Instance.SetFlightFactor(1F - avgDiscrepancy);
    }
    protected override float GetResistanceArea() { // Return the resistance area of the jumper
        return resistanceArea;
    }

    protected override float GetAscendingForceArea() { // Return the ascending force area
        return ascendingForceArea;
    }

    /// <summary>
    /// Update the jumper position
    /// </summary>
    protected override void processUpdate() {
        var tmp = Mathf.Abs(jumper.position);
        discrepancy += tmp;
        windSpeed += jumper.windValue;
        // An offset beyond 0.99 on either side tumbles the jumper in the air and switches him to
        // the landing position.
        if (tmp > 0.99f)
        {
            GameController.Instance.TumbleAir();
            jumper.EnterLandingPosition();
        }
    }

    /// <summary>
    /// collition detection on ground
    /// </summary>
    /// <param name="collision">collider</param>
    private void OnCollisionEnter(Collision collision) {
        // Only reacts while this is the jumper's current phase. The distance is taken from this
        // object's position at first ground contact.
        if (Equals(jumper.currentPhase))
        { 
            Rating.Instance.CalcuateJumpDistance(transform.position);
            if (jumper.debug)
            {
                jumper.Landed();
            }
            else
            {
                jumper.Tumble();
            }
        }
    }
}
