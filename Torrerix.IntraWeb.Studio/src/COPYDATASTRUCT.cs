using System;
using System.Runtime.InteropServices;

namespace Torrerix.IntraWeb.Studio
{
	/// <summary>
	/// Sequential layout keeps the field order of the native COPYDATASTRUCT, so do not reorder
	/// these fields.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct COPYDATASTRUCT
	{
		public IntPtr dwData;
		public int cbData;
		public IntPtr lpData;
	}
}
