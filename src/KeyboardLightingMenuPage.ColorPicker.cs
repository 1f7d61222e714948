/*
 * Connects the keyboard lighting page's colour swatches to the device, in both directions.
 * Show_colorpicker runs when a swatch is clicked. It opens a modal picker that starts on the
 * colour stored in df, sends the accepted ARGB bytes to hidCtrl under a named layer, repaints the
 * swatch and stores the colour back in df. After that it either reapplies the active pattern and
 * redraws the on-screen simulation, or, for the solo swatch, takes a separate path that depends on
 * the key zone option. GetColorFromHID goes the other way: it reads the LED state, pattern mode,
 * pattern, direction, timing and colours from hidCtrl, then sets the page's radio buttons, panels,
 * swatches and df colours to match. It holds bUpdateUI at true while it runs and restores the
 * previous value at the end.
 */
namespace Meltazo
{
    using static CTHIDRpALibrary;
    using Microsoft.Samples.CustomControls;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        #region ColorPicker
        /// <summary>
        /// Click handler shared by the colour swatches. The sender picks the branch, and a sender
        /// that matches no swatch does nothing. Nothing is sent or stored unless the dialog returns
        /// true.
        /// </summary>
        private void Show_colorpicker(object sender, MouseButtonEventArgs e)
        {
            // When hidCtrl exists and reports that a firmware update is needed, the handler
            // returns before any dialog opens. A null hidCtrl passes this check.
            if (hidCtrl != null && hidCtrl.NeedFWUpdate())
                return;

            // Set to true only by the numbered swatches and the colorBlasterX swatch on an
            // accepted dialog. It gates the shared apply step at the end of the method.
            bool bChanged = false;
            if (sender == rtlfill)
            {
                // Every branch builds a fresh dialog in the same order: translate its text, seed
                // the starting colour, set the owner, then show it modally.
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                // Seeding from df makes the picker open on the colour last stored for this swatch,
                // which GetColorFromHID also writes from the device.
                dlg.StartingColor = df.ChooseColor;
                dlg.Owner = mainWin;
                // The four bytes stay zero unless the dialog is accepted, and they are only used
                // inside the accepted block.
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                // ShowDialog returns a nullable bool, so the "== true" test treats both false and
                // null as a cancel.
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    // The layer name ties this swatch to device slot zero. The other branches pass
                    // "ColorLayerOne" to "ColorLayerSix", "ColorLayerSeven" and "ColorLayerSolo"
                    // in the same way.
                    hidCtrl.FillClolorByLayer("ColorLayerZero", nColorA, nColorR, nColorG, nColorB);
                    rtlfill.Fill = new SolidColorBrush(dlg.SelectedColor);
                    // The colour goes through its string form and back. For A=255, R=16, G=32,
                    // B=48, ToString gives "#FF102030", and ConvertFromString parses that back to
                    // the same four channels.
                    df.ChooseColor = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfill1)
            {
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor1;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    // Same steps as the first swatch, but with the ChooseColor1 value and layer
                    // one.
                    hidCtrl.FillClolorByLayer("ColorLayerOne", nColorA, nColorR, nColorG, nColorB);
                    rtlfill1.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfill2)
            {
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor2;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;
                    // Same steps, with ChooseColor2 and layer two.
                    hidCtrl.FillClolorByLayer("ColorLayerTwo", nColorA, nColorR, nColorG, nColorB);
                    rtlfill2.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfill3)
            {
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor3;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    // Same steps, with ChooseColor3 and layer three.
                    hidCtrl.FillClolorByLayer("ColorLayerThree", nColorA, nColorR, nColorG, nColorB);
                    rtlfill3.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfill4)
            {
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor4;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    // Same steps, with ChooseColor4 and layer four.
                    hidCtrl.FillClolorByLayer("ColorLayerFour", nColorA, nColorR, nColorG, nColorB);
                    rtlfill4.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfill5)
            {
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor5;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    // Same steps, with ChooseColor5 and layer five.
                    hidCtrl.FillClolorByLayer("ColorLayerFive", nColorA, nColorR, nColorG, nColorB);
                    rtlfill5.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfill6)
            {
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor6;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    // Same steps, with ChooseColor6 and layer six.
                    hidCtrl.FillClolorByLayer("ColorLayerSix", nColorA, nColorR, nColorG, nColorB);
                    rtlfill6.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == colorBlasterX)
            {
                // The click arrives from colorBlasterX, but the swatch repainted below is
                // rtlfillBlasterX. Its data is ChooseColor7 and layer seven.
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.ChooseColor7;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerSeven", nColorA, nColorR, nColorG, nColorB);
                    rtlfillBlasterX.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());
                    bChanged = true;
                }
            }
            else if (sender == rtlfillSolo)
            {
                // The solo swatch applies its own change and never lets the shared apply step at
                // the end run.
                ColorPickerDialog dlg = new ColorPickerDialog();
                MeltazoUtil.TranslateColorPicker(dlg);
                dlg.StartingColor = df.SoloColor;
                dlg.Owner = mainWin;
                byte nColorA = 0x00;
                byte nColorR = 0x00;
                byte nColorG = 0x00;
                byte nColorB = 0x00;
                dialogResult = dlg.ShowDialog();
                if (dialogResult == true)
                {
                    nColorA = dlg.SelectedColorA;
                    nColorR = dlg.SelectedColorR;
                    nColorG = dlg.SelectedColorG;
                    nColorB = dlg.SelectedColorB;

                    hidCtrl.FillClolorByLayer("ColorLayerSolo", nColorA, nColorR, nColorG, nColorB);
                    rtlfillSolo.Fill = new SolidColorBrush(dlg.SelectedColor);
                    df.SoloColor = (Color)ColorConverter.ConvertFromString(dlg.SelectedColor.ToString());

                    // A wait cursor is forced while the device calls run. Afterwards the override
                    // is set to the page's own Cursor value, which was captured here.
                    Cursor oldCursor = Cursor;
                    Mouse.OverrideCursor = Cursors.Wait;
                    // If the LED on/off switch is shown and unchecked, it is checked and
                    // UpdateOnOFFMode is called before any colour work, so the device lighting is
                    // switched on first.
                    bool needsMouseInverstion = cbLEDONOF.Visibility == Visibility.Visible && cbLEDONOF.IsChecked == false;
                    if (needsMouseInverstion)
                    {
                        cbLEDONOF.IsChecked = true;
                        UpdateOnOFFMode();
                    }

                    // Marks the personal settings as needing a save. Any zone option sets this
                    // flag, including options that send nothing further to the device.
                    bNeedToSavePersonal = true;
                    // Per-key colouring is used only in the Custom key zone. With All
                    // zones the keyboard is switched to solo grouping and then read back, so the
                    // page shows what the device now holds. Any other zone option only records the
                    // pending save.
                    if (bSetIndividualKeys && GetKeyZoneOptionFromUI() == KeyZoneOptions.Custom)
                    {
                        // Custom zone with individual-key mode on: the colour is applied key by
                        // key instead of through a grouping call.
                        ApplyColorToIndividualKeys();
                    }
                    else if (GetKeyZoneOptionFromUI() == KeyZoneOptions.All)
                    {
                        // The solo grouping call is followed by a full GetColorFromHID refresh.
                        // That refresh rewrites every swatch, df colour and pattern control from
                        // what the device reports.
                        hidCtrl.LEDGrouping_SoloForKeyboard();
                        GetColorFromHID();
                    }

                    Mouse.OverrideCursor = oldCursor;

                    // bChanged is never set to true in this branch, so this explicit false only
                    // confirms that the shared apply block below is skipped.
                    bChanged = false;
                }
            }

            // Shared apply step for the numbered swatches and the colorBlasterX swatch after an
            // accepted dialog. It uses the same wait cursor and LED switch handling as the solo
            // branch.
            if (bChanged)
            {
                Cursor oldCursor = Cursor;
                Mouse.OverrideCursor = Cursors.Wait;
                bool needsMouseInverstion = cbLEDONOF.Visibility == Visibility.Visible && cbLEDONOF.IsChecked == false;
                if (needsMouseInverstion)
                {
                    cbLEDONOF.IsChecked = true;
                    UpdateOnOFFMode();
                }

                bNeedToSavePersonal = true;
                // Only the static pattern turns pattern use off. Every other value, including
                // Unknown, passes true. For example, an active Wave pattern sends true with the
                // current direction, flag and time.
                bool bUsePattern = true;
                if (hidCtrl.activeKBPattern == CTLED_Pattern.CTLED_Pattern_Static)
                    bUsePattern = false;

                // Reapplies the pattern currently held by hidCtrl, with the page's
                // activeDirection, activeDirectionFlag and the time read from the UI, so the new
                // layer colour is used by the running effect.
                hidCtrl.LEDGrouping_PatternForKeyboard(bUsePattern, hidCtrl.activeKBPattern, activeDirection, activeDirectionFlag, GetTimeFromUI());

                // The simulation always redraws the pattern. Only outside global pattern mode does
                // it also redraw the per-key view.
                SimulatePatternsOnUI(hidCtrl.activeKBPattern);
                if (!hidCtrl.bGlobalPatternMode)
                {
                    SimulateIndividualKeyOnUI();
                }

                Mouse.OverrideCursor = oldCursor;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Reads the keyboard's current lighting from hidCtrl and sets the page controls and df
        /// colours to match. It is also called from the solo swatch path after a grouping change.
        /// </summary>
        private void GetColorFromHID()
        {
            // bUpdateUI is forced to true for the whole refresh, and its previous value is put
            // back as the last step.
            bool oldValue = bUpdateUI;
            bUpdateUI = true;

            // The LED state is queried only when the on/off switch is visible. UpdateOnOFFMode
            // runs in both cases, using whatever the switch now shows.
            if (cbLEDONOF.Visibility == Visibility.Visible)
            {
                bool LEDState = false;
                hidCtrl.GetIsKeyboardLEDOn(ref LEDState);

                cbLEDONOF.IsChecked = LEDState;
            }

            UpdateOnOFFMode();

            bool bIsGlobal = false;
            // The call's return value only decides whether a debug line is printed. bIsGlobal
            // starts false and is used below whether or not the call succeeds.
            if (hidCtrl.GetIsLEDPatternModeGlobal(ref bIsGlobal))
            {
                Util.PrintDebug($"bGlobalPatternMode ={bIsGlobal}");
            }

            // This local value drives the speed and direction panels. hidCtrl.bGlobalPatternMode,
            // read separately, drives SoloPattern, the motion grids and the solo swatch path.
            var bGlobalPatternMode = bIsGlobal;

            // If GetGlobalLEDColorForKeyboard returns false, pattern stays Unknown. In that case
            // activeDirection and activeDirectionFlag keep their earlier values.
            CTLED_Pattern pattern = CTLED_Pattern.CTLED_Pattern_Unknown;

            bool bIsLoading = true;
            if (hidCtrl.GetGlobalLEDColorForKeyboard(bIsLoading, this))
            {
                pattern = hidCtrl.activeKBPattern;
                activeDirection = hidCtrl.activeKBPatternDirection;
                activeDirectionFlag = hidCtrl.activeKBDirectionFlag;
                // The pattern enum is cast by its numeric value to the page's index enum. The same
                // cast is repeated after the radio buttons are set.
                activePatternindex = (ActivePattenIndex)pattern;
            }

            // The avatar image is chosen by the pattern's integer value, and Unknown is passed
            // through as is.
            CurrentPersonalImage = GetAvatarImageWithPattern((int)pattern);

            AuroraPattern.IsChecked = pattern == CTLED_Pattern.CTLED_Pattern_Aurora;
            WavePattern.IsChecked = pattern == CTLED_Pattern.CTLED_Pattern_Wave;
            PulsatePattern.IsChecked = pattern == CTLED_Pattern.CTLED_Pattern_Pulsate;
            CyclePattern.IsChecked = pattern == CTLED_Pattern.CTLED_Pattern_ColourCycle;
            // The Solo radio button is checked only for a static pattern while hidCtrl reports
            // global pattern mode. A static pattern outside global mode leaves every pattern
            // button unchecked.
            SoloPattern.IsChecked = pattern == CTLED_Pattern.CTLED_Pattern_Static && hidCtrl.bGlobalPatternMode;

            activePatternindex = (ActivePattenIndex)pattern;

            if (bGlobalPatternMode)
            {
                // In global mode, the static speed panel shows for the static pattern and the
                // other speed panel shows for the six animated patterns listed. An Unknown or
                // Cosmic pattern leaves both collapsed.
                StaticSpeed.Visibility = pattern == CTLED_Pattern.CTLED_Pattern_Static ? Visibility.Visible : Visibility.Collapsed;
                AuroraSpeed.Visibility = pattern == CTLED_Pattern.CTLED_Pattern_Wave ||
                                         pattern == CTLED_Pattern.CTLED_Pattern_ColourCycle ||
                                         pattern == CTLED_Pattern.CTLED_Pattern_Pulsate ||
                                         pattern == CTLED_Pattern.CTLED_Pattern_Blink ||
                                         pattern == CTLED_Pattern.CTLED_Pattern_Morph ||
                                         pattern == CTLED_Pattern.CTLED_Pattern_Aurora ?
                                         Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                StaticSpeed.Visibility = Visibility.Visible;
                AuroraSpeed.Visibility = Visibility.Collapsed;
            }

            if (AuroraSpeed.Visibility == Visibility.Visible)
            {
                // The slider value and its text both come from the active timing BPM. The value is
                // cast to int for the slider and formatted with ToString for the label.
                SldAuroraSpeed.Value1 = (int)hidCtrl.activeKBTimingBPM;
                SldAuroraSpeed.ValueText = hidCtrl.activeKBTimingBPM.ToString();
            }

            if (bGlobalPatternMode)
            {
                WaveDirection.Visibility = pattern == CTLED_Pattern.CTLED_Pattern_Wave ? Visibility.Visible : Visibility.Collapsed;
                // The default direction panel always takes the opposite visibility of the wave
                // direction panel, so exactly one of the two is shown.
                DefaultDirection.Visibility = WaveDirection.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }
            else
            {
                WaveDirection.Visibility = Visibility.Collapsed;
                DefaultDirection.Visibility = Visibility.Visible;
            }

            if (WaveDirection.Visibility == Visibility.Visible)
            {
                // Each direction button is checked only when the direction flag is None and the
                // direction matches. With any other flag, all six buttons end up unchecked.
                RadioButton_LoopLeft.IsChecked = activeDirectionFlag == CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_None && activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft;
                RadioButton_LoopRight.IsChecked = activeDirectionFlag == CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_None && activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight;
                RadioButton_LoopUp.IsChecked = activeDirectionFlag == CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_None && activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop;
                RadioButton_LoopDown.IsChecked = activeDirectionFlag == CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_None && activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom;

                RadioButton_Clockwise.IsChecked = activeDirectionFlag == CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_None && activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_Clockwise;
                RadioButton_AntiClockwise.IsChecked = activeDirectionFlag == CTLED_PatternDirectionFlag.CTLED_PatternDirectionFlag_None && activeDirection == CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise;
            }

            // The motion grids follow hidCtrl's global mode flag rather than the local
            // bGlobalPatternMode, and exactly one of the two is visible.
            gridMotion.Visibility = hidCtrl.bGlobalPatternMode ? Visibility.Visible : Visibility.Collapsed;
            gridIndividualMotion.Visibility = hidCtrl.bGlobalPatternMode ? Visibility.Collapsed : Visibility.Visible;
            // colorBlasterX is always collapsed here, even though its colour slot is still filled
            // from the device below.
            colorBlasterX.Visibility = Visibility.Collapsed;

            switch (pattern)
            {
                // These three patterns carry no editable colours. Both colour panels are hidden,
                // the no-colour panel is shown, and only the simulation is redrawn.
                case CTLED_Pattern.CTLED_Pattern_Aurora:
                case CTLED_Pattern.CTLED_Pattern_Cosmic:
                case CTLED_Pattern.CTLED_Pattern_WaveCycleBounce:
                    {
                        DefaultColor.Visibility = Visibility.Collapsed;
                        SoloColor.Visibility = Visibility.Collapsed;
                        NoDefaultColor.Visibility = Visibility.Visible;
                        SimulatePatternsOnUI(pattern);
                    }
                    break;

                default:
                    {
                        NoDefaultColor.Visibility = Visibility.Collapsed;

                        // The channel bytes start at zero and are overwritten from either the solo
                        // values or the group-zero values, depending on the Solo radio button set
                        // above.
                        byte nAlpha0 = 0x00;
                        byte nRed0 = 0x00;
                        byte nGreen0 = 0x00;
                        byte nBlue0 = 0x00;

                        if (SoloPattern.IsChecked == true)
                        {
                            nAlpha0 = hidCtrl.KBSoloAlpha0;
                            nRed0 = hidCtrl.KBSoloRed0;
                            nGreen0 = hidCtrl.KBSoloGreen0;
                            nBlue0 = hidCtrl.KBSoloBlue0;

                            // FromArgb takes alpha first, so the four solo bytes map to A, R, G, B
                            // in that order.
                            Color color = Color.FromArgb(nAlpha0, nRed0, nGreen0, nBlue0);
                            rtlfillSolo.Fill = new SolidColorBrush(color);
                            df.SoloColor = (Color)ColorConverter.ConvertFromString(color.ToString());

                            // The solo path shows only the solo colour panel and does not call
                            // SimulatePatternsOnUI.
                            DefaultColor.Visibility = Visibility.Collapsed;
                            SoloColor.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Group-zero slots 0 to 7 fill rtlfill through rtlfill6 and then
                            // rtlfillBlasterX. The matching df values ChooseColor to ChooseColor7
                            // are written in the same order.
                            nAlpha0 = hidCtrl.KBGroup0Alpha0;
                            nRed0 = hidCtrl.KBGroup0Red0;
                            nGreen0 = hidCtrl.KBGroup0Green0;
                            nBlue0 = hidCtrl.KBGroup0Blue0;

                            Color color = Color.FromArgb(nAlpha0, nRed0, nGreen0, nBlue0);
                            rtlfill.Fill = new SolidColorBrush(color);
                            df.ChooseColor = (Color)ColorConverter.ConvertFromString(color.ToString());

                            var nAlpha1 = hidCtrl.KBGroup0Alpha1;
                            var nRed1 = hidCtrl.KBGroup0Red1;
                            var nGreen1 = hidCtrl.KBGroup0Green1;
                            var nBlue1 = hidCtrl.KBGroup0Blue1;

                            Color color1 = Color.FromArgb(nAlpha1, nRed1, nGreen1, nBlue1);
                            rtlfill1.Fill = new SolidColorBrush(color1);
                            df.ChooseColor1 = (Color)ColorConverter.ConvertFromString(color1.ToString());

                            var nAlpha2 = hidCtrl.KBGroup0Alpha2;
                            var nRed2 = hidCtrl.KBGroup0Red2;
                            var nGreen2 = hidCtrl.KBGroup0Green2;
                            var nBlue2 = hidCtrl.KBGroup0Blue2;

                            Color color2 = Color.FromArgb(nAlpha2, nRed2, nGreen2, nBlue2);
                            rtlfill2.Fill = new SolidColorBrush(color2);
                            df.ChooseColor2 = (Color)ColorConverter.ConvertFromString(color2.ToString());

                            var nAlpha3 = hidCtrl.KBGroup0Alpha3;
                            var nRed3 = hidCtrl.KBGroup0Red3;
                            var nGreen3 = hidCtrl.KBGroup0Green3;
                            var nBlue3 = hidCtrl.KBGroup0Blue3;

                            Color color3 = Color.FromArgb(nAlpha3, nRed3, nGreen3, nBlue3);
                            rtlfill3.Fill = new SolidColorBrush(color3);
                            df.ChooseColor3 = (Color)ColorConverter.ConvertFromString(color3.ToString());

                            var nAlpha4 = hidCtrl.KBGroup0Alpha4;
                            var nRed4 = hidCtrl.KBGroup0Red4;
                            var nGreen4 = hidCtrl.KBGroup0Green4;
                            var nBlue4 = hidCtrl.KBGroup0Blue4;

                            Color color4 = Color.FromArgb(nAlpha4, nRed4, nGreen4, nBlue4);
                            rtlfill4.Fill = new SolidColorBrush(color4);
                            df.ChooseColor4 = (Color)ColorConverter.ConvertFromString(color4.ToString());

                            var nAlpha5 = hidCtrl.KBGroup0Alpha5;
                            var nRed5 = hidCtrl.KBGroup0Red5;
                            var nGreen5 = hidCtrl.KBGroup0Green5;
                            var nBlue5 = hidCtrl.KBGroup0Blue5;

                            Color color5 = Color.FromArgb(nAlpha5, nRed5, nGreen5, nBlue5);
                            rtlfill5.Fill = new SolidColorBrush(color5);
                            df.ChooseColor5 = (Color)ColorConverter.ConvertFromString(color5.ToString());

                            var nAlpha6 = hidCtrl.KBGroup0Alpha6;
                            var nRed6 = hidCtrl.KBGroup0Red6;
                            var nGreen6 = hidCtrl.KBGroup0Green6;
                            var nBlue6 = hidCtrl.KBGroup0Blue6;

                            Color color6 = Color.FromArgb(nAlpha6, nRed6, nGreen6, nBlue6);
                            rtlfill6.Fill = new SolidColorBrush(color6);
                            df.ChooseColor6 = (Color)ColorConverter.ConvertFromString(color6.ToString());

                            var nAlpha7 = hidCtrl.KBGroup0Alpha7;
                            var nRed7 = hidCtrl.KBGroup0Red7;
                            var nGreen7 = hidCtrl.KBGroup0Green7;
                            var nBlue7 = hidCtrl.KBGroup0Blue7;

                            Color color7 = Color.FromArgb(nAlpha7, nRed7, nGreen7, nBlue7);
                            // Slot seven is painted onto rtlfillBlasterX and stored in
                            // ChooseColor7, the same pair that the colorBlasterX click branch
                            // uses.
                            rtlfillBlasterX.Fill = new SolidColorBrush(color7);
                            df.ChooseColor7 = (Color)ColorConverter.ConvertFromString(color7.ToString());

                            // The default colour panel is shown only for the All key zone. The
                            // no-colour panel takes the opposite visibility, so other zones show
                            // it instead.
                            DefaultColor.Visibility = GetKeyZoneOptionFromUI() == KeyZoneOptions.All ? Visibility.Visible : Visibility.Collapsed;
                            NoDefaultColor.Visibility = DefaultColor.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                            SoloColor.Visibility = Visibility.Collapsed;

                            SimulatePatternsOnUI(pattern);
                        }
                    }
                    break;
            }

            // Restores the bUpdateUI value saved at entry, so a caller that already had it set to
            // true keeps it true.
            bUpdateUI = oldValue;
        }
        #endregion
    }
}
