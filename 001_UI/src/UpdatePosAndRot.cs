/*
 * Moves a transform smoothly in local space toward targets that build up from a remembered last
 * pose, and can snap back to its start pose. Awake records the starting local pose and the first
 * child's local pose, so at least one child is required. UpdatePositionAndRotation adds an offset
 * and a rotation to the last target and starts an interpolation, which Update advances each frame.
 * Reset and SetToLastPositionAndRotation snap to the start pose or the latest target, and they
 * also restore the child's pose.
 */
using UnityEngine;

public class UpdatePosAndRot : MonoBehaviour
{
    
    private Vector3 fromPosition, toPosition, resetPosition, lastPosition, resetChildPosition;
    private Quaternion fromRotation, toRotation, resetRotation, resetChildRotation, lastRotation;

    private bool update;
    private float updateTime, updateDuration;
    
    void Awake()
    {
        resetPosition = transform.localPosition;
        lastPosition = resetPosition;
        resetRotation = transform.localRotation;
        lastRotation = resetRotation;
        resetChildPosition = transform.GetChild(0).localPosition;
        resetChildRotation = transform.GetChild(0).localRotation;
    }

    void Update()
    {
        if (update) {
            updateTime += Time.deltaTime;
            // Progress can pass 1 on the final frame. Lerp clamps it, so with duration 0.5 and
            // updateTime 0.52 the value 1.04 lands exactly on the target.
            float progress = updateTime / updateDuration;
            transform.localPosition = Vector3.Lerp(fromPosition, toPosition, progress);
            transform.localRotation = Quaternion.Lerp(fromRotation, toRotation, progress);
            if (updateTime >= updateDuration)
            {
                update = false;
            }
        }
    }

    void ResetTo(Vector3 position, Quaternion rotation)
    {
        transform.localPosition = position;
        transform.localRotation = rotation;
        transform.GetChild(0).localPosition = resetChildPosition;
        transform.GetChild(0).localRotation = resetChildRotation;
    }

    public void Reset()
    {
        lastPosition = resetPosition;
        lastRotation = resetRotation;
        update = false;
        ResetTo(resetPosition, resetRotation);
    }

    public void UpdatePositionAndRotation(Vector3 position, Vector3 rotation, float duration)
    {
        // A zero duration is ignored entirely: the targets are not advanced and Update never
        // divides by it.
        if (!Mathf.Approximately(duration, 0)) {
            // compute the next position
            fromPosition = transform.localPosition;
            Vector3 currRelPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            transform.localPosition = lastPosition;
            transform.Translate(position);
            toPosition = transform.localPosition;
            transform.localPosition = currRelPos;
            lastPosition = toPosition;
            // compute the next rotation
            fromRotation = transform.localRotation;
            Quaternion currRelRot = new Quaternion(transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w);
            transform.localRotation = lastRotation;
            // Same approach for rotation: the Euler angles in degrees are applied on top of
            // lastRotation, then the current rotation is restored.
            transform.Rotate(rotation);
            toRotation = transform.localRotation;
            transform.localRotation = currRelRot;
            lastRotation = toRotation;

            // In the jump state the targets still advance but no animation starts; the pose can
            // later be applied with SetToLastPositionAndRotation.
            if (GameController.Instance.state != GameState.jump)
            {
                update = true;
                updateTime = 0f;
                updateDuration = duration;
            }
        }
    }

    public void Stop()
    {
        update = false;
    }

    public void SetToLastPositionAndRotation()
    {
        ResetTo(lastPosition, lastRotation);
    }
}
