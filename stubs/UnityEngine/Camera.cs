// Stand-in for UnityEngine.Camera (the Unity engine is not to be had here): a component; nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
