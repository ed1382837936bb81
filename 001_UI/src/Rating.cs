using UnityEngine;

/// <summary>
/// The judge of each jump, scored as in ski flying: distance points from the K-point, five style
/// marks of which the highest and the lowest are struck out, and the wind compensation.
/// </summary>
public class Rating : MonoBehaviour
{
    public static Rating Instance { get; private set; }

    /// <summary>
    /// The distance is measured from here.
    /// </summary>
    public Transform takeOffEdge;
    /// <summary>
    /// A jump to the K-point earns 120 distance points, each metre beyond or short of it 1.2 more
    /// or less.
    /// </summary>
    public float kPoint = 200.0f;
    public float pointsPerMeter = 1.2f;
    /// <summary>
    /// Points for each unit of the flight's average wind: a headwind takes them off, a tailwind
    /// adds them.
    /// </summary>
    public float windFactor = 10.8f;

    public float[] singlePosePoints = new float[5];
    public bool[] usedSinglePosePoints = new bool[5];
    public float windDistance;
    public float totalPoints;
    public float rankingPoints;

    private float jumpDistance;
    private float flightFactor;
    private float landingFactor;
    private float exitFactor;
    private float windSpeed;
    private bool scored;

    void Awake()
    {
        Instance = this;
    }

    public void Reset()
    {
        jumpDistance = 0;
        flightFactor = 0;
        landingFactor = 0;
        exitFactor = 0;
        windSpeed = 0;
        windDistance = 0;
        totalPoints = 0;
        rankingPoints = 0;
        scored = false;
        for (int i = 0; i < 5; ++i)
        {
            singlePosePoints[i] = 0;
            usedSinglePosePoints[i] = true;
        }
    }

    /// <summary>
    /// Once the jump is scored, its distance stays until Reset.
    /// </summary>
    public void CalcuateJumpDistance(Vector3 position)
    {
        if (scored)
        {
            return;
        }
        jumpDistance = (position - takeOffEdge.position).magnitude;
    }

    /// <summary>
    /// To the half metre, as measured on the hill.
    /// </summary>
    public float GetJumpDistanceRounded()
    {
        return Mathf.Round(jumpDistance * 2.0f) / 2.0f;
    }

    public void SetFlightFactor(float factor)
    {
        flightFactor = factor;
    }

    public float GetFlightFactor()
    {
        return flightFactor;
    }

    public void SetLandingFactor(float factor)
    {
        landingFactor = factor;
    }

    public float GetLandingFactor()
    {
        return landingFactor;
    }

    public void SetExitFactor(float factor)
    {
        exitFactor = factor;
    }

    public float GetExitFactor()
    {
        return exitFactor;
    }

    /// <summary>
    /// The flight's average wind, negative for a headwind.
    /// </summary>
    public void SetWindSpeed(float speed)
    {
        windSpeed = speed;
    }

    /// <summary>
    /// Scores the jump and records it in the high score.
    /// </summary>
    public void CalcRating()
    {
        // Each judge marks the flight, the landing and the out-run, up to a point either way.
        float style = 20.0f * (0.4f * flightFactor + 0.35f * landingFactor + 0.25f * exitFactor);
        int highest = 0;
        int lowest = 1;
        for (int i = 0; i < 5; ++i)
        {
            float mark = Mathf.Clamp(style + Random.Range(-1.0f, 1.0f), 0.0f, 20.0f);
            singlePosePoints[i] = Mathf.Round(mark * 2.0f) / 2.0f;
            if (singlePosePoints[i] > singlePosePoints[highest])
            {
                highest = i;
            }
        }
        if (lowest == highest)
        {
            lowest = 0;
        }
        for (int i = 0; i < 5; ++i)
        {
            if (i != highest && singlePosePoints[i] < singlePosePoints[lowest])
            {
                lowest = i;
            }
        }
        float posePoints = 0;
        for (int i = 0; i < 5; ++i)
        {
            usedSinglePosePoints[i] = i != highest && i != lowest;
            if (usedSinglePosePoints[i])
            {
                posePoints += singlePosePoints[i];
            }
        }

        float distancePoints = Mathf.Max(0.0f, 120.0f + (GetJumpDistanceRounded() - kPoint) * pointsPerMeter);
        windDistance = windSpeed * windFactor;
        rankingPoints = distancePoints + posePoints + windDistance;
        totalPoints = Mathf.Round(rankingPoints * 10.0f) / 10.0f;
        scored = true;

        GameSettings.Instance.AddToHighscore(GetJumpDistanceRounded(), windDistance, rankingPoints, totalPoints, posePoints);
    }
}
