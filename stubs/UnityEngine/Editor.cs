// Engine stand-in: plays the part of the game engine's editor API (Unity 4.x, namespace UnityEditor).
// Editor types only: there is no editor, so nothing calls them.
namespace UnityEditor
{
    public class Editor : UnityEngine.ScriptableObject { public UnityEngine.Object target; public virtual void OnInspectorGUI() {} }
    public class EditorWindow : UnityEngine.ScriptableObject {}
    public sealed class MenuItem : System.Attribute { public MenuItem(string p) {} }
    public sealed class CustomEditor : System.Attribute { public CustomEditor(System.Type t) {} }
}
