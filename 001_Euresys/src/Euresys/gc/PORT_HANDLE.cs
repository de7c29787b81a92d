/*
 * Wraps one native pointer; every handle struct here holds one of these.
 */
using System;

namespace Euresys.gc
{
	public struct PORT_HANDLE
	{
		public IntPtr ptr;
	}
}
