/*
 * Adds random offsets to the local position, rotation and scale of each direct child when
 * setTransform is ticked, in edit mode or play mode. The flag is cleared first, so each tick
 * applies exactly one pass.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomTransform : MonoBehaviour 
{
    public Vector3 positionFrom = new Vector3();
    public Vector3 positionTo = new Vector3();
    public Vector3 rotationFrom = new Vector3 ();
    public Vector3 rotationTo = new Vector3 ();
    public Vector3 scaleFrom = new Vector3();
    public Vector3 scaleTo = new Vector3();
    public bool setTransform = false;

    void Update()
    {
        if (setTransform)
        {
            setTransform = false;

            // Only direct children are visited; deeper descendants keep their transforms.
            foreach(Transform child in transform)
            {
                // A group is skipped when both of its bounds are zero. Otherwise each component
                // gets Random.Range(from, to) added to its current value, so repeated passes add
                // up.
                if (this.positionFrom != Vector3.zero || this.positionTo != Vector3.zero)
                {
                    child.localPosition += new Vector3(Random.Range(this.positionFrom.x, this.positionTo.x), Random.Range(this.positionFrom.y, this.positionTo.y), Random.Range(this.positionFrom.z, this.positionTo.z));
                }

                if (this.rotationFrom != Vector3.zero || this.rotationTo != Vector3.zero)
                {
                    Quaternion rotation = new Quaternion();
                    // The rotation offsets, in degrees, are added to the current Euler angles and
                    // then rebuilt into a quaternion.
                    rotation.eulerAngles = new Vector3(child.localRotation.eulerAngles.x + Random.Range(this.rotationFrom.x, this.rotationTo.x), child.localRotation.eulerAngles.y + Random.Range(this.rotationFrom.y, this.rotationTo.y), child.localRotation.eulerAngles.z + Random.Range(this.rotationFrom.z, this.rotationTo.z));
                    child.localRotation = rotation;
                }

                if (this.scaleFrom != Vector3.zero || this.scaleTo != Vector3.zero)
                {
                    child.localScale += new Vector3(Random.Range(this.scaleFrom.x, this.scaleTo.x), Random.Range(this.scaleFrom.y, this.scaleTo.y), Random.Range(this.scaleFrom.z, this.scaleTo.z));
                }
            }
        }
    }
}
