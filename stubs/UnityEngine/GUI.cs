// Stand-in for Unity's engine: immediate-mode GUI (GUI.Box is recorded in Player.GuiBoxes, nothing is drawn) (not the real engine).
using UnityStandIn;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
    }

    public static class GUI
    {
        public static void Box(Rect position, string text, GUIStyle style) { Player.GuiBoxes.Add(text); }
    }
}
