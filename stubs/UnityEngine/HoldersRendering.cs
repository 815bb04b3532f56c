// Stand-in for Unity's rendering holders (Renderer, MeshRenderer, Material, Texture, Texture2D, Light,
// Camera, ParticleSystem, QualitySettings): plain state, nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // The first material; as in Unity, reading it gives this renderer a material of its own.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[] { new Material { name = "Default-Material" } };
                return m_Materials[0];
            }
            set { m_Materials = new Material[] { value }; }
        }

        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_Aspect = 16f / 9f;

        public float aspect
        {
            get { return m_Aspect; }
            set { m_Aspect = value; }
        }

        // A ray from the screen point straight into the scene along the camera's forward axis, with the
        // screen centre on the camera's position and one world unit per pixel (nothing is projected here).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = new Vector3(position.x - Screen.width * 0.5f, position.y - Screen.height * 0.5f, 0f);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }

    public class ParticleSystem : Component
    {
    }

    public static class QualitySettings
    {
        // The one quality level here.
        public static int GetQualityLevel() { return 0; }
    }
}
