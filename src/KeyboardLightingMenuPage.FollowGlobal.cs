/*
 * Handles the follow-global-pattern toggle for individual keys: it marks personal settings as
 * needing a save, rejects the toggle when individual keys are off, and otherwise applies the
 * follow-global pattern under a wait cursor and refreshes the per-key UI.
 */
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.ComponentModel;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Input;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        private void btnIndivFollowGlobalPattern_Click(object sender, RoutedEventArgs e)
        {
            // Set before the mode check, so even a rejected click marks personal settings as
            // changed.
            bNeedToSavePersonal = true;

            if (bSetIndividualKeys == false)
            {
                // Reverts the toggle because there are no individual keys to apply the pattern to.
                IndivFollowGlobalPattern.IsChecked = false;
                return;
            }

            Cursor oldCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;

            ApplyPatternToIndividualKeys(CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_FollowGlobal);

            // Runs after the pattern is applied so the controls show the new per-key state.
            UpdateIndividualControlUI();

            Mouse.OverrideCursor = oldCursor;
        }

    }
}
