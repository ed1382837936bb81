using UnityEngine;

/// <summary>
/// Diese Klasse steuert das Verhalten des Jumpers (Spielers).
/// Abhängig von der Phase passt sie die Parameterwerte im Rigid-Body an.
/// </summary>
public class Jumper : MonoBehaviour {

    /// <summary>
    /// Luftdichte
    /// </summary>
    public float airDensity = 1.15f;
    /// <summary>
    /// Divides input per physics step; a full value of 1 moves position across its -1..1 range in
    /// 30 steps.
    /// </summary>
    public float updateRate = 30;

    public float windFactor = 0.1f;

    //********************************************************************
    // Jumper aktuellen Koordinaten(x,y,z)
    //********************************************************************
    // Debug
    public bool debug = false;
    public Vector3 velocity;
    public float speed;
    /// <summary>
    /// Also lowers lift in JumperPhase and adds drag in InRunPhase, by its absolute value.
    /// </summary>
    public float position = 0; // -1 = links, 0 = mitte, 1 rechts

    // Erzwinge Gravitation und verhindere Kipppen
    private Rigidbody rigidbody;

    // current state of jumper
    public JumperPhase currentPhase = null;

    // wind
    public Wind wind;
    public float windValue;

    // Höhe
    public float height;

    private InRunPhase inRunPhase;
    private TakeOffMovePhase takeOffMovePhase;
    private FlyedPhase flyedPhase;
    private LandingPhase landingPhase;
    private ExitPhase exitPhase;
    private FinishPhase finishPhase;
    private TumblePhase tumblePhase;
    
    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        // Gravity stays off until InRunPhase turns it on, so the jumper waits at the start.
        rigidbody.useGravity = false;

        inRunPhase = GetComponent<InRunPhase>();
        takeOffMovePhase = GetComponent<TakeOffMovePhase>();
        flyedPhase = GetComponent<FlyedPhase>();
        landingPhase = GetComponent<LandingPhase>();
        exitPhase = GetComponent<ExitPhase>();
        finishPhase = GetComponent<FinishPhase>();
        tumblePhase = GetComponent<TumblePhase>();
    }

    void FixedUpdate()
    {
        if (!debug)
        {
            windValue = wind.GetWindDirectionAndSpeed();

            // change position by wind
            float windOffset = wind.GetWindDirection().y * wind.GetWindSpeed() * windFactor;

            // wind has less influence while ending transition
            if (currentPhase != null && currentPhase.Equals(exitPhase))
            {
                windOffset = windOffset * 0.5f;
            }
            UpdatePosition(windOffset);
        }

        velocity = rigidbody.velocity;
        speed = velocity.magnitude;


        RaycastHit hit;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit))
        {
            // Assumes the body's lowest point is 0.5 below its center; height is unchanged if the
            // ray hits nothing.
            height = hit.distance - 0.5f;
        }
    }

    void switchPhase(JumperPhase newPhase)
    {
        // Switching to the current phase does nothing, so its counter is not reset.
        if (currentPhase == null || !currentPhase.Equals(newPhase))
        {
            if (currentPhase != null)
            {
                currentPhase.StopPhase();
            }

            currentPhase = newPhase;

            if (currentPhase != null)
            {
                currentPhase.StartPhase();
            }
        }
    }

    // Setzt den Spieler auf die Startposition zurück
    public void Reset(Transform startTransform)
    {
        // reset position
        transform.position = startTransform.position;
        transform.rotation = startTransform.rotation;

        rigidbody.velocity = Vector3.zero;
        rigidbody.useGravity = false;
        position = 0;
        // Removes any physics material set during a landing or fall.
        GetComponent<SphereCollider>().material = null;

        // reset phase
        switchPhase(null);
    }

    /// <summary>
    /// Wird aufgerufen um die physikalischen Eigenchaften des Spielers auf den Lauf anzupassen
    /// </summary>
    public void StartJump()
    {
        switchPhase(inRunPhase);
    }

    /// <summary>
    /// Wird aufgerufen um den Spieler auf den Absprungpunkt vorzubereiten
    /// </summary>
    public void JumpOff(float forcePersentage)
    {
        TakeOffMovePhase so = GetComponent<TakeOffMovePhase>();

        switchPhase(takeOffMovePhase);

        // The phase starts first, since StartPhase resets its counter before the jump force.
        so.Jump(forcePersentage);
    }

    public void EnterFlyedPosition()
    {
        switchPhase(flyedPhase);
    }

    /// <summary>
    /// Wird aufgerufen um dem Jumper und damit dem Spieler die Eigenschaften für die Landestaltung zuzuweisen.
    /// </summary>
    public void EnterLandingPosition()
    {
        switchPhase(landingPhase);
    }

    public void Landed()
    {
        switchPhase(exitPhase);
    }

    public void Finish()
    {
        switchPhase(finishPhase);
    }

    public void Tumble()
    {
        switchPhase(tumblePhase);
    }

    public bool IsStarting()
    {
        return inRunPhase.IsActive();
    }
    public bool IsFlying()
    {
        return takeOffMovePhase.IsActive() || flyedPhase.IsActive();
    }
    public bool isLow()
    {
        return IsFlying() && height < 2;
    }
    public bool IsLanded()
    {
        // True both before the run and after reset, not only after landing.
        return currentPhase == null;
    }

    public void UpdatePosition(float value)
    {
        float normValue = Mathf.Clamp(value, -1, 1);

        if (debug == false)
        {
            // Input is clamped before scaling, so one step moves at most 1/updateRate.
            position += normValue / updateRate;
            position = Mathf.Clamp(position, -1, 1);
        }
    }

    public float GetHeight()
    {
        return height;
    }
}
