// Stand-in for UnityEngine's Input: no devices, so no key is ever down.
namespace UnityEngine
{
	public enum KeyCode { A }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }
	}
}
