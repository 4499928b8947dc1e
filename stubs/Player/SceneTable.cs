// Stand-in for the scene and prefab files, which are not written: for each scene, the components
// it starts with, and the few inspector values the code reads and nothing computes.
using System;
using UnityEngine;

namespace Player
{
	public static class SceneTable
	{
		/// <summary>
		/// Builds the named scene's objects.
		/// </summary>
		public static void Build(string _Scene)
		{
		}

		/// <summary>
		/// Sets the inspector values of a component that the scene or prefab would hold.
		/// </summary>
		public static void Inspect(Component _Component)
		{
		}

		/// <summary>
		/// The length of a serialized array that a loop depends on, or null for the default.
		/// </summary>
		public static int? ArrayLength(Type _Owner, string _Field)
		{
			return null;
		}

		/// <summary>
		/// The placeholder prefab at a Prefab/ path, or null.
		/// </summary>
		public static GameObject Prefab(string _Path)
		{
			return null;
		}
	}
}
