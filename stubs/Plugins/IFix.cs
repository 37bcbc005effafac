// Stand-in for InjectFix (IFix): the patch loader, its attributes, and the wrapper manager that the generated "IFix patch" blocks in src/ ask; it runs no IL, so no method is ever patched.
using System;
using System.IO;
using UnityEngine;

namespace IFix.Core
{
	public static class PatchManager
	{
		// Applies nothing: there is no IL interpreter here, so the patch stream is closed unread
		// and every method keeps its own code.
		public static void Load(Stream stream)
		{
			stream.Dispose();
			Debug.Log("IFix: patch not applied (the stand-in runs no patch code)");
		}
	}

	// Marks a method that a patch may enter by name (Invoke), with its id.
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class IDTagAttribute : Attribute
	{
		public IDTagAttribute(int id)
		{
		}
	}
}

namespace IFix
{
	// Marks a method whose new body a patch carries.
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class PatchAttribute : Attribute
	{
	}

	// Asked by each patchable method (by its id) whether a loaded patch replaces it.
	public static class WrappersManagerImpl
	{
		public static bool IsPatched(int id)
		{
			// PatchManager.Load applies no patch, so no id has one.
			return false;
		}

		public static ILFixDynamicMethodWrapper GetPatch(int id)
		{
			throw new InvalidOperationException("IFix: method " + id + " has no patch");
		}
	}

	// The generated entry points into patched code, one per signature (reference types pass as
	// object). None is ever handed out, since no method is patched.
	public sealed class ILFixDynamicMethodWrapper
	{
		public void __Gen_Wrap_1(object P0)
		{
			throw NoPatch();
		}

		public void __Gen_Wrap_8(object P0, object P1)
		{
			throw NoPatch();
		}

		public void __Gen_Wrap_13(object P0, int P1)
		{
			throw NoPatch();
		}

		public void __Gen_Wrap_15(object P0, bool P1)
		{
			throw NoPatch();
		}

		public void __Gen_Wrap_33(object P0, int P1, bool P2)
		{
			throw NoPatch();
		}

		public void __Gen_Wrap_49(object P0, bool P1, object P2)
		{
			throw NoPatch();
		}

		public bool __Gen_Wrap_64(object P0, object P1)
		{
			throw NoPatch();
		}

		private static Exception NoPatch()
		{
			return new InvalidOperationException("IFix: no patch code runs here");
		}
	}
}
