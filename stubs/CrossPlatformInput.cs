// Stand-in for the Standard Assets' UnityStandardAssets.CrossPlatformInput: the on-screen stick's
// virtual axes and buttons, set by the host and kept apart from Input. A button is down for one frame.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static string buttonDown;

        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetButtonDown(string name) => name == buttonDown;
    }
}
