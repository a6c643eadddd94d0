// Stand-in for UnityEngine's Input: no devices; the host presses a key, which is down for one frame.
namespace UnityEngine
{
	public enum KeyCode { A }

	public static class Input
	{
		static KeyCode pressedKey;
		internal static int pressFrame = -1;

		public static bool GetKeyDown(KeyCode key) { return key == pressedKey && Time.frameCount == pressFrame; }

		/// <summary>Stand-in only: press the key; GetKeyDown answers true for it during the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			pressedKey = key;
			pressFrame = Time.frameCount + 1;
		}
	}
}
