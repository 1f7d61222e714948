using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Linq;


namespace WPF.Controls.Utilities
{
    //
    // Summary:
    //     Provides static mouse utility methods
    public class MouseUtilities
    {

        // 
        // Summary:
        //     Returns the mouse position relative to a visual object
        //
        // Parameters:
        //   relativeTo:
        //     Visual object used for relative coordinate reference
        //
        // Returns:
        //     Mouse position relative to the Visual object
        public static Point GetMousePosition(Visual relativeTo)
        {
            // GetCursorPos gives physical screen pixels; PointFromScreen converts them into the
            // visual's own units.
            Win32Point mouse = new Win32Point();

            // Get the mouse cursor position
            GetCursorPos(ref mouse);

            // Convert from screen to the visual object
            return relativeTo.PointFromScreen(new Point(mouse.X, mouse.Y));
        }

        #region Win32 imports

        /// <summary>
        /// Sequential layout of two 32-bit ints matches the native POINT that GetCursorPos fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Win32Point
        {
            public Int32 X;
            public Int32 Y;
        };

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(ref Win32Point pt);
        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);

        #endregion
    }
}
