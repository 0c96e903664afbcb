// Stand-ins for Unity's art and sound assets (the Unity engine is not to be had here): nothing is drawn or
// played; each keeps what is set on it.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Material : Object
    {
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }
}
