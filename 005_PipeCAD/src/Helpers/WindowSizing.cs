using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

/// <summary>
/// Keeps a main window on the work area of the screen, that is off the taskbar: called once the
/// window's native handle exists (SourceInitialized), it fits the window's size and position into
/// the work area and makes a maximized window fill the work area. A window with its own frame, such
/// as a RibbonWindow, would otherwise be maximized over the whole screen.
/// In the global namespace, as PipeCAD and RemoteSW both compile this file.
/// </summary>
public static class WindowSizing
{
    private const int WM_GETMINMAXINFO = 0x0024;

    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
        public int x;
        public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }

    public static void WindowInitialized(Window window)
    {
        Rect workArea = SystemParameters.WorkArea;

        if (window.Width > workArea.Width)
        {
            window.Width = workArea.Width;
        }
        if (window.Height > workArea.Height)
        {
            window.Height = workArea.Height;
        }
        if (!double.IsNaN(window.Left) && !double.IsNaN(window.Width))
        {
            window.Left = Math.Max(workArea.Left, Math.Min(window.Left, workArea.Right - window.Width));
        }
        if (!double.IsNaN(window.Top) && !double.IsNaN(window.Height))
        {
            window.Top = Math.Max(workArea.Top, Math.Min(window.Top, workArea.Bottom - window.Height));
        }

        HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(window).Handle);
        if (source != null)
        {
            source.AddHook(WindowProc);
        }
    }

    /// <summary>
    /// Answers Windows' question for the maximized size and position with the work area, in pixels.
    /// </summary>
    private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == WM_GETMINMAXINFO)
        {
            HwndSource source = HwndSource.FromHwnd(hwnd);
            if (source != null && source.CompositionTarget != null)
            {
                Point topLeft = source.CompositionTarget.TransformToDevice.Transform(SystemParameters.WorkArea.TopLeft);
                Point bottomRight = source.CompositionTarget.TransformToDevice.Transform(SystemParameters.WorkArea.BottomRight);

                MINMAXINFO info = Marshal.PtrToStructure<MINMAXINFO>(lParam);
                info.ptMaxPosition.x = (int)topLeft.X;
                info.ptMaxPosition.y = (int)topLeft.Y;
                info.ptMaxSize.x = (int)(bottomRight.X - topLeft.X);
                info.ptMaxSize.y = (int)(bottomRight.Y - topLeft.Y);
                Marshal.StructureToPtr(info, lParam, true);
            }
        }
        return IntPtr.Zero;
    }
}
