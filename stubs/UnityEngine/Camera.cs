// Stand-in for UnityEngine.Camera (the Unity engine is not to be had here): a component keeping its settings;
// nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        float[] m_layerCullDistances = new float[32];

        /// <summary>Per layer, how far away things are still drawn (0: as far as the camera sees).</summary>
        public float[] layerCullDistances
        {
            get { return (float[])m_layerCullDistances.Clone(); }
            set { m_layerCullDistances = (float[])value.Clone(); }
        }

        /// <summary>
        /// Where a world point shows on the screen through this perspective camera (looking down its z axis over the
        /// whole screen): x, y in pixels from the bottom left, z the distance in front of the camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (local.z == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
            float halfHeight = local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width, (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>The first enabled camera tagged "MainCamera", as in Unity; null when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                    if (((Camera)o).gameObject.CompareTag("MainCamera")) return (Camera)o;
                return null;
            }
        }
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        Forward = 1,
    }
}
