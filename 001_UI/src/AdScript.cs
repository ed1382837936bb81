/*
 * Shows a random ad on a four-vertex quad by swapping its texture and rewriting its UVs to one
 * cell of a shared atlas. adType picks the band: large banners use v 0.5–1, squares v 0.25–0.5 and
 * small banners v 0–0.25. SetAd returns the chosen cell as one slot number from 0 to 11 across all
 * bands.
 */
using UnityEngine;

public class AdScript : MonoBehaviour
{
    public enum AdType
    {
        LargeBanner,
        Square,
        SmallBanner
    }

    /// <summary>
    /// Sets the slot range SetAd returns: LargeBanner 0–3, Square 4–7, SmallBanner 8–11.
    /// </summary>
    public AdType adType;
    /// <summary>
    /// MeshFilter.mesh gives this object its own mesh instance, so the UV edits stay on this
    /// object.
    /// </summary>
    private Mesh mesh;

    public int SetAd(Texture adTexture)
    {
        if (mesh == null)
        {
            mesh = this.GetComponent<MeshFilter>().mesh;
        }

        // Integer Random.Range excludes its upper bound, so index is 0 to 3.
        int index = Random.Range(0, 4);
        if (adTexture != null)
        {
            GetComponent<Renderer>().materials[0].mainTexture = adTexture;
        }

        // The mesh must have exactly four vertices, since Unity rejects a uv array of any other
        // length.
        Vector2[] uv = new Vector2[4];

        switch (adType)
        {
            case AdType.LargeBanner:
                // Cells are half wide and a quarter high: 0 and 1 sit at v 0.75–1, and 2 and 3 at
                // v 0.5–0.75, left then right.
                switch (index)
                {
                    case 0:
                        uv[0] = new Vector2(0.5f, 1);
                        uv[2] = new Vector2(0f, 0.75f);
                        uv[3] = new Vector2(0f, 1f);
                        uv[1] = new Vector2(0.5f, 0.75f);
                        break;

                    case 1:
                        uv[0] = new Vector2(1, 1);
                        uv[2] = new Vector2(0.5f, 0.75f);
                        uv[3] = new Vector2(0.5f, 1f);
                        uv[1] = new Vector2(1f, 0.75f);
                        break;

                    case 2:
                        uv[0] = new Vector2(0.5f, 0.75f);
                        uv[2] = new Vector2(0f, 0.5f);
                        uv[3] = new Vector2(0f, 0.75f);
                        uv[1] = new Vector2(0.5f, 0.5f);
                        break;

                    case 3:
                        uv[0] = new Vector2(1f, 0.75f);
                        uv[2] = new Vector2(0.5f, 0.5f);
                        uv[3] = new Vector2(0.5f, 0.75f);
                        uv[1] = new Vector2(1f, 0.5f);
                        break;
                }
                break;

            case AdType.Square:
                // Quarter-wide cells in a single row; for example, index 2 spans u 0.5–0.75 and
                // the method returns 6.
                uv[0] = new Vector2(0.25f*(index+1), 0.5f);
                uv[2] = new Vector2(0.25f*index, 0.25f);
                uv[3] = new Vector2(0.25f * index, 0.5f);
                uv[1] = new Vector2(0.25f*(index+1), 0.25f);

                index += 4;
                break;

            case AdType.SmallBanner:
                // Cells are half wide and an eighth high: 0 and 1 sit at v 0.125–0.25, and 2 and 3
                // at v 0–0.125. The corners go to the vertices in a different rotation than for
                // large banners.
                switch (index)
                {
                    // 16/128
                    case 0:
                        uv[0] = new Vector2(0.5f, 0.125f);
                        uv[2] = new Vector2(0f, 0.25f);
                        uv[3] = new Vector2(0.5f, 0.25f);
                        uv[1] = new Vector2(0f, 0.125f);
                        break;

                    case 1:
                        uv[0] = new Vector2(1f, 0.125f);
                        uv[2] = new Vector2(0.5f, 0.25f);
                        uv[3] = new Vector2(1f, 0.25f);
                        uv[1] = new Vector2(0.5f, 0.125f);
                        break;

                    case 2:
                        uv[0] = new Vector2(0.5f, 0f);
                        uv[2] = new Vector2(0f, 0.125f);
                        uv[3] = new Vector2(0.5f, 0.125f);
                        uv[1] = new Vector2(0f, 0f);
                        break;

                    case 3:
                        uv[0] = new Vector2(1f, 0f);
                        uv[2] = new Vector2(0.5f, 0.125f);
                        uv[3] = new Vector2(1f, 0.125f);
                        uv[1] = new Vector2(0.5f, 0f);
                        break;
                }
                index += 8;
                break;
        }

        mesh.uv = uv;
        return index;
    }

    public void ClearTexture()
    {
        GetComponent<Renderer>().materials[0].mainTexture = null;
    }
}
