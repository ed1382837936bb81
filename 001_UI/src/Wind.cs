/*
 * Simulates a wandering wind. Every updateDuration seconds it picks a new heading around the Z
 * axis and a new speed in [0,2], and Update eases toward them while the game is not paused. The
 * heading drives the transform's rotation. The direction, the speed and their horizontal product
 * are exposed through fields and getters, and GetCurrentWindDirection sorts the angle into three
 * categories.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    
    public float rotationAngle;
    private float startAngle, angle;
    private Quaternion oldRotation, newRotation;
    private float oldSpeed, newSpeed;
    public Vector3 windDirection;
    public float windSpeed;
    public float windDirectionAndSpeed;
    private float time;

    public float windUpdateRange = 20f;
    public float updateDuration = 1.0f;

    void OnEnable()
    {
        startAngle = UnityEngine.Random.Range(0.0f, 360.0f);
        angle = startAngle;
        newRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        newSpeed = UnityEngine.Random.Range(0.0f, 2.0f);
        NextRotation();
    }

    void OnDisable()
    {
        // Only this field is cleared here; windDirection and windSpeed keep their last values.
        windDirectionAndSpeed = 0.0f;
    }
    
    void Update()
    {
        if (!GameController.Instance.IsPaused())
        {
            time += Time.deltaTime;
            // NextRotation resets time to 0, so the Lerp below starts again from the previous
            // target.
            if (time > updateDuration)
            {
                NextRotation();
            }
            transform.rotation = Quaternion.Lerp(oldRotation, newRotation, time/updateDuration);
            var windVector = transform.rotation * Vector3.right;
            windDirection = windVector;
            windSpeed = Mathf.Lerp(oldSpeed, newSpeed, time/updateDuration);
            // This is the x part of the heading times the speed; it is positive when the wind
            // points toward +x.
            windDirectionAndSpeed = windVector.x * windSpeed;
            rotationAngle = transform.rotation.eulerAngles.z;
        }
    }

    private void NextRotation()
    {
        oldRotation = newRotation;
        // This term pulls the drift back toward startAngle. With a range of 20 and the angle 90°
        // past the start, curveComp is -5, so the step is drawn from [-25, 15].
        float curveComp = windUpdateRange*(startAngle-angle)/360.0f;
        angle += UnityEngine.Random.Range(-windUpdateRange + curveComp, windUpdateRange + curveComp);
        newRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        oldSpeed = newSpeed;
        newSpeed = UnityEngine.Random.Range(0.0f, 2.0f);
        
        time = 0;
    }

    public float GetWindDirectionAndSpeed()
    {
        return windDirectionAndSpeed;
    }

    public Vector3 GetWindDirection()
    {
        return windDirection;
    }

    public float GetWindSpeed()
    {
        return windSpeed;
    }
    
    public WindDirection GetCurrentWindDirection()
    {
        // eulerAngles.z lies in [0,360). Angles within 45° of 0 count as upwind and 135–225 as
        // tailwind; for example, 100° falls through to sidewind.
        if (rotationAngle <= 45f || rotationAngle >= 315f)
        {
            return WindDirection.upwind;
        }
        if (rotationAngle >= 135f && rotationAngle <= 225f)
        {
            return WindDirection.tailwind;
        }
        return WindDirection.sidewind;
    }
}
