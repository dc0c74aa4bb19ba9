// Stand-in for the standard assets' UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager:
// reads the one input state that the host sets (Host.Hold, Host.Release, Host.Axis).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => Engine.axes.TryGetValue(name, out float v) ? v : 0;
		public static bool GetButton(string name) => Engine.held.Contains(name);
		public static bool GetButtonDown(string name) => Engine.down.Contains(name);
		public static bool GetButtonUp(string name) => Engine.up.Contains(name);
	}
}
