/*
 * Makes this camera skip layer 9 beyond cullDistance; zero entries keep other layers at the far
 * plane.
 */
using UnityEngine;

public class AudienceLayerCulling : MonoBehaviour {

    public int cullDistance = 15;

	void Start () {
        Camera camera = GetComponent<Camera>();
        float[] distance = new float[32];
        distance[9] = cullDistance;
        camera.layerCullDistances = distance;
	}
}
