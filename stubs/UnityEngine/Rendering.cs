// Stand-in for the Unity engine, which can't run here: nothing is drawn. Textures take the size
// of the image they load, materials, meshes and cameras keep what the game sets on them.
using System;
using StbImageSharp;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Decodes a PNG or JPEG and takes its size; false when the data is no image.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            return sprite;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] private Material[] instances;

        /// <summary>
        /// Copies of the shared materials, made on first use, for this renderer alone.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (instances == null)
                {
                    instances = new Material[sharedMaterials.Length];
                    for (int i = 0; i < sharedMaterials.Length; i++)
                    {
                        instances[i] = new Material();
                        instances[i].name = sharedMaterials[i].name;
                        instances[i].mainTexture = sharedMaterials[i].mainTexture;
                    }
                }
                return instances;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        private Vector2[] uvs = new Vector2[0];

        public Vector3[] vertices = new Vector3[0];

        /// <summary>
        /// A copy each way, as in Unity.
        /// </summary>
        public Vector2[] uv
        {
            get { return (Vector2[])uvs.Clone(); }
            set { uvs = (Vector2[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] private Mesh instance;

        /// <summary>
        /// A copy of the shared mesh of this object's own, made on first use.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (instance == null)
                {
                    instance = new Mesh();
                    instance.name = sharedMesh.name;
                    instance.vertices = (Vector3[])sharedMesh.vertices.Clone();
                    instance.uv = sharedMesh.uv;
                }
                return instance;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances { get; set; } = new float[32];
    }
}
