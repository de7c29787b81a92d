/*
 * Opaque 24-byte native tagPROPVARIANT; its nested blocks reserve union space but expose no
 * fields, so managed code sees only its size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct tagPROPVARIANT
{
	/// <summary>
	/// Explicit 24-byte union block; its only field sits at offset 0.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 24), NativeCppClass, UnsafeValueType]
	internal struct PropBlockA
	{
		/// <summary>
		/// Sequential 24-byte wrapper around a 16-byte explicit core.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
		internal struct PropBlockAInner
		{
			[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
			internal struct PropBlockACore
			{
				[FieldOffset(0)]
				private long storage;
			}

			private long storage;
		}

		[FieldOffset(0)]
		private long storage;
	}

	/// <summary>
	/// Second union block, with the same 24/16-byte nesting as PropBlockA.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 24), UnsafeValueType, NativeCppClass]
	internal struct PropBlockB
	{
		[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
		internal struct PropBlockBInner
		{
			[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
			internal struct PropBlockBCore
			{
				[FieldOffset(0)]
				private long storage;
			}

			private long storage;
		}

		[FieldOffset(0)]
		private long storage;
	}

	/// <summary>
	/// This is the outer struct's only instance field; nested type declarations add none.
	/// </summary>
	private long storage;
}
