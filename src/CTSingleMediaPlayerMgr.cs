/*
 * Keeps at most one CTMediaPlayerWindow in a static field, creates it owned by a given window and
 * hands it out to callers. Stop and pause requests reach it only while it reports an active
 * player, and closing it clears the field so that it can be created again.
 */
using System.Windows.Forms;

using System.Windows;
using System.Windows.Controls;

namespace Meltazo
{
    public class CTSingleMediaPlayerMgr
    {
        /// <summary>
        /// Null until CreateCTMediaPlayerWindow succeeds, and null again after
        /// CloseCTMediaPlayerWindow.
        /// </summary>
        static CTMediaPlayerWindow CTMediaPlayerWin;

        // functions
        public static void CreateCTMediaPlayerWindow(Window AOwnerWindow)
        {
            // A second call keeps the existing window and ignores the new owner.
            if (CTMediaPlayerWin != null)
                return;
            
            // If construction or setup throws, the field is reset to null and the failure is not
            // reported.
            try
            {
                CTMediaPlayerWin = new CTMediaPlayerWindow();
                CTMediaPlayerWin.ShowInTaskbar = false;
                CTMediaPlayerWin.Owner = AOwnerWindow;
            }
            catch
            {
                CTMediaPlayerWin = null;
            }
        }
        public static void CloseCTMediaPlayerWindow()
        {
            if (CTMediaPlayerWin != null)
            {
                CTMediaPlayerWin.Close();
                // Cleared after closing, so that a later create call builds a new window.
                CTMediaPlayerWin = null;
            }
        }
        public static CTMediaPlayerWindow GetCTMediaPlayerWindow()
        {
            return CTMediaPlayerWin;
        }

        public static void StopAllCTMediaPlayers()
        {
            if (CTMediaPlayerWin != null)
            {
                if (CTMediaPlayerWin.IsPlayerActive)
                {
                    CTMediaPlayerWin.Stop();
                }
            }
        }
        public static void PauseAllCTMediaPlayers()
        {
            if (CTMediaPlayerWin != null)
            {
                // A paused player still reports itself active, so it is paused again rather than
                // skipped.
                if (CTMediaPlayerWin.IsPlayerActive)
                {
                    CTMediaPlayerWin.Pause();
                }
            }
        }
    }
}
