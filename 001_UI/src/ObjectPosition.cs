/*
 * Editor helper that also runs in edit mode: each boolean acts as a one-shot inspector button,
 * handled on the next Update and then reset.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("DralaLin/Editor/ObjectPosition")]
public class ObjectPosition : MonoBehaviour 
{
#region Class variables
	public Vector3 			newPosition = new Vector3();
	public bool 			getWordPosition = false;
	public bool 			setWordPosition = false;
	public bool 			setXPosition = false;
	public bool 			setYPosition = false;
	public bool 			setZPosition = false;
#endregion

#region Private methods
	void Update()
	{
		// Reading copies the current world position into newPosition, where it can be edited and
		// written back.
		if (this.getWordPosition)
		{
			this.newPosition = transform.position;
			this.getWordPosition = false;
		}
		
		// The get step runs first, so ticking get and set in one frame writes the current position
		// back unchanged.
		if (this.setWordPosition)
		{
			this.transform.position = this.newPosition;
			this.setWordPosition = false;
		}
		
		// Each axis flag replaces only its own coordinate with the matching one from newPosition
		// and keeps the other two.
		if (this.setXPosition)
		{
			this.transform.position = new Vector3 (this.newPosition.x, 
			                                       this.transform.position.y, 
			                                       this.transform.position.z);
			this.setXPosition = false;
		}
		
		if (this.setYPosition)
		{
			this.transform.position = new Vector3 (this.transform.position.x,
			                                       this.newPosition.y, 
			                                       this.transform.position.z);
			this.setYPosition = false;
		}
		
		if (this.setZPosition)
		{
			this.transform.position = new Vector3 (this.transform.position.x,
			                                       this.transform.position.y,
			                                       this.newPosition.z);
			this.setZPosition = false;
		}
	}
#endregion
}
