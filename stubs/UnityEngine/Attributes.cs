// Stand-in for UnityEngine's script attributes. RequireComponent is only a marker here: the scene
// code adds every component itself.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}
