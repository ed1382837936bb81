using UnityEngine;

/// <summary>
/// Diese Klasse wird wenn der Spieler im Anlauf ist benutzt. 
/// Setzt die zuständigen Parameter und aktualisiert den Luftwiderstand.
/// </summary>
public class InRunPhase : JumperPhase
{
    /// <summary>
    /// Area for drag while on the run-up; this phase gives no lift.
    /// </summary>
    public float resistanceArea = 0.1f;

    public override void OnPhaseBegin()
    {
        base.OnPhaseBegin();

        rigidbody.drag = 0;
        rigidbody.useGravity = true;
        jumper.position = 0;

        Rating.Instance.Reset();
    }

    protected override void processUpdate()
    {
        // Any sideways position adds drag: full position ±1 gives drag 0.02.
        rigidbody.drag = Mathf.Abs(jumper.position) / 100 * 2;
    }

    protected override float GetResistanceArea()
    {
        return resistanceArea;
    }

    protected override float GetAscendingForceArea()
    {
        return 0.0f;
    }

    public override void OnPhaseEnd()
    {
        base.OnPhaseEnd();

        // Clears the extra drag so it does not carry into take-off.
        rigidbody.drag = 0;
    }
}
