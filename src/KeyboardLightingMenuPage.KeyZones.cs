/*
 * Handles the key-zone list on the keyboard lighting page and builds staggered colour animations
 * for it. WaveBouncingFuntion takes 21 ColorAnimations and gives each a start delay that grows in
 * equal steps. It adds them all to one storyboard, aimed at the same named brush and property.
 * GetKeyZoneOptionFromUI and GetKeyZoneIndex convert between list positions and KeyZoneOptions
 * values through each item's Tag. The selection handler uses the first of these to switch between
 * per-key and whole-keyboard patterns, and it does nothing while bUpdateUI is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
namespace Meltazo
{
	/// <summary>
	/// Interaction logic for KeyboardLightingMenuPage.xaml
	/// </summary>

    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Staggers the 21 animations so that ColorN begins at N × time milliseconds. For example,
        /// time = 50 gives Color1 at 50 ms, Color10 at 500 ms and Color20 at 1000 ms. Each
        /// animation is then appended to AStoryBoard and bound to the element named strBrush
        /// through the class's ppSolidColurBrushProp path. All animations share that one target, so
        /// only their begin times separate them.
        /// </summary>
        private void WaveBouncingFuntion(Storyboard AStoryBoard, ColorAnimation Color0, ColorAnimation Color1, ColorAnimation Color2, ColorAnimation Color3, ColorAnimation Color4, ColorAnimation Color5, ColorAnimation Color6, ColorAnimation Color7, ColorAnimation Color8, ColorAnimation Color9, ColorAnimation Color10, ColorAnimation Color11, ColorAnimation Color12, ColorAnimation Color13, ColorAnimation Color14, ColorAnimation Color15, ColorAnimation Color16, ColorAnimation Color17, ColorAnimation Color18, ColorAnimation Color19, ColorAnimation Color20, int time, String strBrush)
        {
            // Color0 always starts at once, whatever time is, so the sequence has no lead-in
            // delay.
            Color0.BeginTime = TimeSpan.FromMilliseconds(0);
            Color1.BeginTime = TimeSpan.FromMilliseconds(time);
            Color2.BeginTime = TimeSpan.FromMilliseconds(time * 2);
            Color3.BeginTime = TimeSpan.FromMilliseconds(time * 3);
            Color4.BeginTime = TimeSpan.FromMilliseconds(time * 4);
            Color5.BeginTime = TimeSpan.FromMilliseconds(time * 5);
            Color6.BeginTime = TimeSpan.FromMilliseconds(time * 6);
            Color7.BeginTime = TimeSpan.FromMilliseconds(time * 7);
            Color8.BeginTime = TimeSpan.FromMilliseconds(time * 8);
            Color9.BeginTime = TimeSpan.FromMilliseconds(time * 9);
            Color10.BeginTime = TimeSpan.FromMilliseconds(time * 10);
            Color11.BeginTime = TimeSpan.FromMilliseconds(time * 11);
            Color12.BeginTime = TimeSpan.FromMilliseconds(time * 12);
            Color13.BeginTime = TimeSpan.FromMilliseconds(time * 13);
            Color14.BeginTime = TimeSpan.FromMilliseconds(time * 14);
            Color15.BeginTime = TimeSpan.FromMilliseconds(time * 15);
            Color16.BeginTime = TimeSpan.FromMilliseconds(time * 16);
            Color17.BeginTime = TimeSpan.FromMilliseconds(time * 17);
            Color18.BeginTime = TimeSpan.FromMilliseconds(time * 18);
            Color19.BeginTime = TimeSpan.FromMilliseconds(time * 19);
            Color20.BeginTime = TimeSpan.FromMilliseconds(time * 20);

            // Children are appended, not replaced, so AStoryBoard keeps any timelines it already
            // held.
            AStoryBoard.Children.Add(Color0);
            AStoryBoard.Children.Add(Color1);
            AStoryBoard.Children.Add(Color2);
            AStoryBoard.Children.Add(Color3);
            AStoryBoard.Children.Add(Color4);
            AStoryBoard.Children.Add(Color5);
            AStoryBoard.Children.Add(Color6);
            AStoryBoard.Children.Add(Color7);
            AStoryBoard.Children.Add(Color8);
            AStoryBoard.Children.Add(Color9);
            AStoryBoard.Children.Add(Color10);
            AStoryBoard.Children.Add(Color11);
            AStoryBoard.Children.Add(Color12);
            AStoryBoard.Children.Add(Color13);
            AStoryBoard.Children.Add(Color14);
            AStoryBoard.Children.Add(Color15);
            AStoryBoard.Children.Add(Color16);
            AStoryBoard.Children.Add(Color17);
            AStoryBoard.Children.Add(Color18);
            AStoryBoard.Children.Add(Color19);
            AStoryBoard.Children.Add(Color20);

            // strBrush is only a name, which WPF resolves when the storyboard begins. It must
            // therefore match an element registered in the name scope where the storyboard is
            // started.
            Storyboard.SetTargetName(Color0, strBrush);
            Storyboard.SetTargetName(Color1, strBrush);
            Storyboard.SetTargetName(Color2, strBrush);
            Storyboard.SetTargetName(Color3, strBrush);
            Storyboard.SetTargetName(Color4, strBrush);
            Storyboard.SetTargetName(Color5, strBrush);
            Storyboard.SetTargetName(Color6, strBrush);
            Storyboard.SetTargetName(Color7, strBrush);
            Storyboard.SetTargetName(Color8, strBrush);
            Storyboard.SetTargetName(Color9, strBrush);
            Storyboard.SetTargetName(Color10, strBrush);
            Storyboard.SetTargetName(Color11, strBrush);
            Storyboard.SetTargetName(Color12, strBrush);
            Storyboard.SetTargetName(Color13, strBrush);
            Storyboard.SetTargetName(Color14, strBrush);
            Storyboard.SetTargetName(Color15, strBrush);
            Storyboard.SetTargetName(Color16, strBrush);
            Storyboard.SetTargetName(Color17, strBrush);
            Storyboard.SetTargetName(Color18, strBrush);
            Storyboard.SetTargetName(Color19, strBrush);
            Storyboard.SetTargetName(Color20, strBrush);

            // Every animation uses the same property path field, so all 21 write to one property
            // of the named target.
            Storyboard.SetTargetProperty(Color0, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color1, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color2, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color3, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color4, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color5, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color6, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color7, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color8, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color9, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color10, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color11, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color12, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color13, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color14, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color15, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color16, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color17, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color18, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color19, ppSolidColurBrushProp);
            Storyboard.SetTargetProperty(Color20, ppSolidColurBrushProp);
        }

        /// <summary>
        /// Acts only when a HID controller object exists and reports that firmware needs updating.
        /// A click anywhere on the page then makes the main window flash its error message. If
        /// hidCtrl is null, clicks are ignored.
        /// </summary>
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (hidCtrl != null && hidCtrl.NeedFWUpdate())
            {
				mainWin.FlashErrorMessage();
            }
        }

        /// <summary>
        /// A SelectedIndex of -1 means nothing is selected, and the method then returns
        /// KeyZoneOptions.Invalid. Otherwise the selected item's uint Tag is cast straight to the
        /// enum. Each list item must be a Task1, because the `as` cast would yield null and reading
        /// Tag would then throw.
        /// </summary>
        private KeyZoneOptions GetKeyZoneOptionFromUI()
        {
            if (listBoxKeyZone.SelectedIndex >= 0)
            {
                uint iTag = (listBoxKeyZone.Items[listBoxKeyZone.SelectedIndex] as Task1).Tag;
                return (KeyZoneOptions)iTag;
            }

            return KeyZoneOptions.Invalid;
        }

        /// <summary>
        /// Does a linear scan in list order and returns the index of the first item whose Tag
        /// matches AOption. It returns -1 when no item matches or the list is empty. For example,
        /// with Tags [All, Custom], asking for Custom returns 1.
        /// </summary>
        private int GetKeyZoneIndex(KeyZoneOptions AOption)
        {
            int iIndex = -1;
            for (int i = 0; i < listBoxKeyZone.Items.Count; i++)
            {
                Task1 objTask1 = (listBoxKeyZone.Items[i] as Task1);
                KeyZoneOptions option = (KeyZoneOptions)objTask1.Tag;

                if (option == AOption)
                {
                    iIndex = i;
                    break;
                }
            }

            return iIndex;
        }

        /// <summary>
        /// When bUpdateUI is true the whole handler is skipped. Code that sets the flag can
        /// therefore change the selection without turning on patterns or marking settings as
        /// needing a save.
        /// </summary>
        private void listBoxKeyZone_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!bUpdateUI)
            {
                Cursor saved = Cursor;
                // Shows the wait cursor application-wide while the pattern controls are being
                // switched.
                Mouse.OverrideCursor = Cursors.Wait;

				KeyZoneOptions selectedOption = GetKeyZoneOptionFromUI();

                // Only Custom and All trigger any action. Both mark personal settings as needing a
                // save, and Custom enables per-key patterns while All enables global patterns. Any
                // other value, including Invalid from an empty selection, leaves everything
                // unchanged apart from the cursor.
                switch (selectedOption)
                {
                    case KeyZoneOptions.Custom:
                        bNeedToSavePersonal = true;
                        EnableIndividualPatterns(true);
                        break;

                    case KeyZoneOptions.All:
                        bNeedToSavePersonal = true;
                        EnableGlobalPatterns(true);
                        break;
                }

                // Puts back the cursor value captured before the switch.
                Mouse.OverrideCursor = saved;
            }
        }

    }
}
