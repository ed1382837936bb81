/*
 * Shows an ad on a ski mesh, or its own original texture when none is given, and shifts the mesh's
 * UVs sideways by a quarter per index.
 */
using UnityEngine;

public class AdSki : MonoBehaviour
{
    private Mesh mesh;
    private Vector2[] meshUV;
    private Texture assetTexture;

    private void Awake()
    {
        assetTexture = GetComponent<Renderer>().materials[0].mainTexture;
    }

    public void SetAd(Texture adTexture, int index)
    {
        if (mesh == null)
        {
            mesh = this.GetComponent<MeshFilter>().mesh;
            meshUV = mesh.uv;
        }

        if (adTexture != null)
        {
            GetComponent<Renderer>().materials[0].mainTexture = adTexture;
        }
        else
        {
            GetComponent<Renderer>().materials[0].mainTexture = assetTexture;
        }

        Vector2[] uv = mesh.uv;
        for (int i = 0; i < uv.Length; ++i)
        {
            // Offsets start from the UVs cached on the first call, so repeated calls don't add up;
            // index 2 shifts u by 0.5.
            uv[i].x = meshUV[i].x + 0.25f * index;
        }
        mesh.uv = uv;
    }

    public void ClearTexture()
    {
        GetComponent<Renderer>().materials[0].mainTexture = null;
    }
}
