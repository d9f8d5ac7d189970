/*
 * Declares User32 imports for a window's system menu: getting the menu, showing it as a popup at a
 * point, posting a window message, and enabling or graying a menu item.
 */
using System;
using System.Runtime.InteropServices;

namespace Evvofen.Discover.Styles
{
	internal static class NativeMethods
	{
		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr GetSystemMenu(IntPtr hWnd, [MarshalAs(UnmanagedType.Bool)] bool bRevert);

		[DllImport("User32.dll")]
		internal static extern int TrackPopupMenuEx(IntPtr hmenu, uint fuFlags, int x, int y, IntPtr hwnd, IntPtr lptpm);

		[DllImport("User32.dll")]
		internal static extern IntPtr PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("User32.dll")]
		internal static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
	}
}
