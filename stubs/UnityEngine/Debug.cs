// Stand-in for UnityEngine's Debug and Gizmos: log lines go to Debug.Output (stand-in only, standard
// output by default); gizmos draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static Action<string> Output = Console.WriteLine;

		public static void Log(object message) { Output?.Invoke(message == null ? "Null" : message.ToString()); }
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
