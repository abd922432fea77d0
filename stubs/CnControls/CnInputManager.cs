// Stands in for the on-screen joystick asset's input manager: the host sets the axes and buttons.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();

        public static float GetAxis(string name)
        {
            // An axis that was never set reads 0 here; the asset instead falls back to Unity's
            // Input.GetAxis.
            return axes.TryGetValue(name, out float value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            return buttons.TryGetValue(name, out bool down) && down;
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetButton(string name, bool down)
        {
            buttons[name] = down;
        }
    }
}
