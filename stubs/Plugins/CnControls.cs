/*
 * Stand-in for the CnControls on-screen joystick plug-in: the axis values are set by the start's
 * `axis` command (or by tests) instead of a touch screen.
 */
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Stand-in only: where the joystick stands on that axis, -1 to 1.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }
}
