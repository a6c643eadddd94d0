// Stand-in for UnityEngine's Input: no devices; the host presses keys with the stand-in PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, A = 97
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		// Stand-in only: GetKeyDown(key) is true during the next frame only.
		public static void PressKey(KeyCode key) { pressed.Add(key); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void EndFrame() { down.Clear(); }

		internal static void ResetState()
		{
			pressed.Clear();
			down.Clear();
		}
	}
}
