/*
 * Opaque 24-byte native tagVARIANT; three nested union blocks of equal shape reserve space but
 * expose no fields, so managed code sees only the struct's size.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct tagVARIANT
{
	/// <summary>
	/// Explicit 24-byte block whose one long sits at offset 0, the start of the union.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 24), NativeCppClass, UnsafeValueType]
	internal struct VariantBlockA
	{
		/// <summary>
		/// Sequential 24-byte wrapper that holds a 16-byte explicit core.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
		internal struct VariantBlockAInner
		{
			[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
			internal struct VariantBlockACore
			{
				/// <summary>
				/// Innermost 16-byte leaf; nested type declarations add no instance fields to the
				/// types that enclose them.
				/// </summary>
				[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
				internal struct VariantBlockALeaf
				{
					private long storage;
				}

				[FieldOffset(0)]
				private long storage;
			}

			private long storage;
		}

		[FieldOffset(0)]
		private long storage;
	}

	/// <summary>
	/// Same 24/16/16-byte nesting as VariantBlockA, under different names.
	/// </summary>
	[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Explicit, Size = 24)]
	internal struct VariantBlockB
	{
		[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
		internal struct VariantBlockBInner
		{
			[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
			internal struct VariantBlockBCore
			{
				[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
				internal struct VariantBlockBLeaf
				{
					private long storage;
				}

				[FieldOffset(0)]
				private long storage;
			}

			private long storage;
		}

		[FieldOffset(0)]
		private long storage;
	}

	/// <summary>
	/// Third block with that same 24/16/16-byte nesting.
	/// </summary>
	[UnsafeValueType, StructLayout(LayoutKind.Explicit, Size = 24), NativeCppClass]
	internal struct VariantBlockC
	{
		[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
		internal struct VariantBlockCInner
		{
			[StructLayout(LayoutKind.Explicit, Size = 16), NativeCppClass]
			internal struct VariantBlockCCore
			{
				[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
				internal struct VariantBlockCLeaf
				{
					private long storage;
				}

				[FieldOffset(0)]
				private long storage;
			}

			private long storage;
		}

		[FieldOffset(0)]
		private long storage;
	}

	/// <summary>
	/// This is the outer struct's only instance field; the Size attribute, not this long, makes it
	/// 24 bytes.
	/// </summary>
	private long storage;
}
