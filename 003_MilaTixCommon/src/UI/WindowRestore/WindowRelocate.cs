/*
 * Moves and sizes a window through the Win32 window placement calls, and reads its placement back
 * as a rectangle. The signs of the size carry state. GetPlace negates the width of a maximized
 * window. Relocate treats a negative width as maximize, a negative height as minimize, and a zero
 * width or height as keep the current size. A rectangle from GetPlace can therefore be passed
 * straight back to Relocate.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MilaTix.Common.UI.WindowRestore;

public static class WindowRelocate
{
	public static void Relocate(IntPtr windowHandle, Rectangle position)
	{
		var placement = default(WindowsApi.WindowPlacement.WINDOWPLACEMENT);
		// The placement calls expect Length to hold the struct's size before the struct is filled.
		placement.Length = Marshal.SizeOf(typeof(WindowsApi.WindowPlacement.WINDOWPLACEMENT));

		WindowsApi.WindowPlacement.GetWindowPlacement(windowHandle, ref placement);
		var w = placement.NormalPosition.Width;
		var h = placement.NormalPosition.Height;

		placement.ShowCmd = WindowsApi.WindowPlacement.ShowWindowCommands.Restore; //<- для восстановления нормального состояния
		
		placement.Flags = 0;
		placement.NormalPosition.Top = position.Top;
		placement.NormalPosition.Left = position.Left;

		var newW = position.Width;
		var newH = position.Height;
		
        // For example, 100,50,0,0 keeps the current normal size and only moves the corner to
        // 100,50.
        if (newW == 0 || newH == 0)
	    {
		    newW = w; 
		    newH = h;
	    }
	    else if (newW < 0 && newH < 0)
	    {
		    newW*=-1; 
            newH*=-1;
	    }
	    else if (newW < 0)
	    {
		    newW*=-1;
		    placement.ShowCmd = WindowsApi.WindowPlacement.ShowWindowCommands.Maximize; //<- для максимизации
	    }
	    else if (newH < 0)
	    {
		    newH*=-1;
		    placement.ShowCmd = WindowsApi.WindowPlacement.ShowWindowCommands.ShowMinimized; //<- для минимизации
	    }
	    
        // The normal bounds are stored as edges, so left 100 and width 800 give right 900.
        placement.NormalPosition.Bottom = placement.NormalPosition.Top + newH;
		placement.NormalPosition.Right = placement.NormalPosition.Left + newW;
		WindowsApi.WindowPlacement.SetWindowPlacement(windowHandle, ref placement);
		WindowsApi.WindowPlacement.SetForegroundWindow(windowHandle);
	}

	public static void Relocate(IntPtr windowHandle, int left, int top)
	{
		// A zero width and height make Relocate keep the window's current normal size.
		Relocate(windowHandle, new Rectangle(left, top, 0, 0));
	}

	public static Rectangle GetPlace(IntPtr windowHandle)
	{
		var placement = default(WindowsApi.WindowPlacement.WINDOWPLACEMENT);
		placement.Length = Marshal.SizeOf(typeof(WindowsApi.WindowPlacement.WINDOWPLACEMENT));

		WindowsApi.WindowPlacement.GetWindowPlacement(windowHandle, ref placement);
		var rect = placement.NormalPosition;
		var isMaximized = placement.ShowCmd == WindowsApi.WindowPlacement.ShowWindowCommands.Maximize;

		  
		// Only the width is negated, for a maximized window; the height stays positive, so this
		// result never asks Relocate to minimize.
		return new Rectangle(rect.Left, rect.Top,  (isMaximized ? -1 : 1) * (rect.Right - rect.Left), rect.Bottom - rect.Top);
	}
}
