// Stand-ins for Unity's drawing calls (Gizmos, GUI, GUIStyle, Graphics, RenderSettings; the Unity engine is not to
// be had here): nothing is drawn, so the draw calls do nothing; the settings they draw with are kept.
namespace UnityEngine
{
    /// <summary>Editor gizmos: the colour and matrix are kept, the shapes are not drawn.</summary>
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>The immediate-mode GUI: nothing is shown and no button is ever clicked.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }

        public static bool Button(Rect position, string text) { return false; }
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    /// <summary>Drawing meshes by hand: nothing is drawn.</summary>
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera) { }

        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }

    /// <summary>The scene's render settings, kept as set.</summary>
    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
    }
}
