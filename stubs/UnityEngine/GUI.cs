// Stand-in for the Unity engine (UnityEngine), written for this project: the immediate-mode GUI.
// Nothing is drawn; TextArea returns the text with this frame's typed characters when it has the focus.
namespace UnityEngine
{
    public enum FocusType { Keyboard }
    public enum ScaleMode { StretchToFill }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        static string nextName, focused;

        internal static void Reset() { matrix = Matrix4x4.identity; color = Color.white; nextName = null; focused = null; GUIUtility.keyboardControl = 0; }

        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, string text, GUIStyle style) { }

        public static string TextArea(Rect position, string text, int maxLength) => TextArea(position, text, maxLength, null);
        /// <summary>
        /// Until a control is focused, every TextArea in the frame gets the typed text; in Unity a
        /// text field edits only while it holds keyboard focus.
        /// </summary>
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
        {
            string name = nextName;
            nextName = null;
            text = text ?? "";
            if (focused != null && name != focused) return text;
            foreach (char ch in Engine.typed.Replace("\r\n", "\n").Replace('\r', '\n'))
            {
                if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
                else if (maxLength <= 0 || text.Length < maxLength) text += ch;
            }
            return text;
        }

        public static void SetNextControlName(string name) => nextName = name;
        public static void FocusControl(string name) => focused = name;
    }

    public static class GUIUtility
    {
        internal static int lastId;
        public static int keyboardControl;
        public static int GetControlID(FocusType focus) => ++lastId;

        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            GUI.matrix = Matrix4x4.TRS(pivotPoint, Quaternion.identity, new Vector3(scale.x, scale.y, 1))
                * Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public class GUIStyleState { }

    public class GUIStyle
    {
        public static GUIStyle none { get; } = new GUIStyle();
        public Font font;
        public GUIStyleState normal = new GUIStyleState(), onNormal = new GUIStyleState(), onActive = new GUIStyleState();
        public bool wordWrap;
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }
}
