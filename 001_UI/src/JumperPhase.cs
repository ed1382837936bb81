using UnityEngine;
using System;

/// <summary>
/// Basisklasse für Phasen des Springers.
/// Eine Veränderung des Physikparameter wird über alle Phasen mit dem Airdrag berechnet.
/// Jede Phase definiert welche Fläche für die Kalkulation genutzt wird und wann der 
/// Vortrieb genutzt wird.
/// </summary>
public abstract class JumperPhase : MonoBehaviour
{
    /// <summary>
    /// Physics steps since the phase began; reset on each start.
    /// </summary>
    public int count = 0;
    protected Jumper jumper;
    protected Rigidbody rigidbody;

    public bool IsActive()
    {
        return this.Equals(jumper.currentPhase);
    }

    public void StartPhase()
    {
        count = 0;

        OnPhaseBegin();
    }

    public void StopPhase()
    {
        OnPhaseEnd();
    }

    protected abstract void processUpdate();
    protected abstract float GetResistanceArea();
    protected abstract float GetAscendingForceArea();

    public virtual void OnPhaseBegin()
    {
    }

    public virtual void OnPhaseEnd()
    {
    }


    void Awake()
    {
        jumper = GetComponent<Jumper>();
        rigidbody = GetComponent<Rigidbody>();
    }


    void FixedUpdate()
    {
        // Each phase runs only while it is the jumper's current one.
        if (this.Equals(jumper.currentPhase))
        {
            count++;

            processUpdate();
            calculateForce();
        }
    }

    private void calculateForce()
    {
        //  1. Ermittle die aktuelle Geschwindigkeit des Spielers
        float velocity = rigidbody.velocity.magnitude;

        //  1. Bewegungsrichtung des Spielers ermitteln
        Vector3 direction = rigidbody.velocity.normalized;

        //  2. Ermittle die Luftgeschwindigkeit mit dem Wind
        float airVelocity = velocity + jumper.windValue;

        //  3. Bestimme die Flugkraft, sofern ausreichend Geschwindigkeit vorhanden ist
        float forceArea = GetAscendingForceArea() - Mathf.Abs(jumper.position) / 10.0f;
        // Lift 0.5·area·density·v²; example: area 0.5, density 1.15, 25 m/s gives about 180 N.
        float ascendingForce = forceArea * jumper.airDensity * airVelocity * airVelocity / 2.0f;
        // Rotating travel direction 90° about z, assuming the path runs in the x-y plane.
        rigidbody.AddForce(Quaternion.AngleAxis(90, Vector3.forward) * direction * ascendingForce, ForceMode.Force);

        //  4. Bestimme die Luftreibung mit der Fläche
        float resistanceVelocity = airVelocity;
        // Squaring loses the sign, so drag always works against travel.
        float resistanceForce = GetResistanceArea() * jumper.airDensity * resistanceVelocity * resistanceVelocity / 2.0f;
        rigidbody.AddForce(direction * -1 * resistanceForce, ForceMode.Force);
    }
}
