/*
 * Partial WPF page class that turns lighting-pattern buttons, a speed slider, wave-direction radio
 * buttons and a profile list into calls on hidCtrl, the keyboard controller object. Most handlers
 * follow one sequence: show a wait cursor, set bNeedToSavePersonal, call SetKeyboadPatternAllKey,
 * record activePatternindex, read colours back with GetColorFromHID, save through
 * SavePersonalProfileIfNecessary, then restore the cursor. The bUpdateUI flag is shared state:
 * code that changes controls itself sets it so the slider and selection handlers return before
 * sending anything to the keyboard. ProfileIDComparisonFunction supplies the ordering for LED
 * presets, and the image helpers map a pattern index to button art.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Automation;
using static CTHIDRpALibrary;
using System.Windows.Automation.Peers;
using System.Windows.Threading;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenu.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is subscribed, so calling it
        /// before any binding exists does nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Static, so every page instance reads and writes the same _SourceB; the setter raises no
        /// change notification.
        /// </summary>
        public static UInt32 SourceB
        {
            get { return _SourceB; }
            set { _SourceB = value; }
        }

        /// <summary>
        /// Static like SourceB and backed by _SourceA; bindings are not told when it changes.
        /// </summary>
        public static UInt32 SourceA
        {
            get { return _SourceA; }
            set { _SourceA = value; }
        }
        
        /// <summary>
        /// Sets bUpdateUI and clears it with nothing in between, so bUpdateUI ends false whatever
        /// its earlier value was.
        /// </summary>
        void UpdateControls()
        {
            bUpdateUI = true;
            bUpdateUI = false;
        }

        /// <summary>
        /// Runs on each Loaded event, which can fire more than once; bFirstLaunch makes
        /// InitializePage run once, and later loads take the UpdateControls branch.
        /// </summary>
        private void LightingPg_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception from CTGA.SendView is caught and dropped, so the rest of the load
            // still runs.
            try
            {
                CTGA.SendView("Lighting");
            }
            catch
            {
            }

            if (bFirstLaunch == true)
            {
                // Cleared before InitializePage runs, so a later Loaded never reaches
                // InitializePage again, even if it throws.
                bFirstLaunch = false;
                InitializePage();
            }
            else
            {
                UpdateControls();
            }


            // Runs on both branches so the grid holds keyboard focus after every load.
            FocusPage();
        }

        /// <summary>
        /// Public so other code can return keyboard focus to gridLighting, where the page's key
        /// handling is attached.
        /// </summary>
        public void FocusPage()
        {
            gridLighting.Focus();
            Util.PrintDebug("gridLighting.Focus(), to allow ctrl+A detection.");
        }
        

        /// <summary>
        /// Sort order for presets. Preset "126" always sorts last. Presets of the same type order
        /// by numeric PresetID, then by numeric SubPresetID, with an empty ID placed after a filled
        /// one. Presets of different types put Custom first, then Factory. For example IDs "3" and
        /// "12" order 3 before 12, not by text.
        /// </summary>
        private int ProfileIDComparisonFunction(LEDPresetInfo p1, LEDPresetInfo p2)
        {
            // Checked before the type comparison, so a "126" preset goes last even against a
            // Custom preset of another type.
            if (p1.PresetID == "126")
                return 1;
            if (p2.PresetID == "126")
                return -1;
            if (p1.PresetType == p2.PresetType)
            {
                // Only reached for the same type; an empty PresetID sorts after a filled one.
                // Non-empty IDs go through int.Parse, which throws on text that is not a number.
                if (string.IsNullOrEmpty(p1.PresetID))
                    return 1;
                if (string.IsNullOrEmpty(p2.PresetID))
                    return -1;
                // Numeric compare: "10" against "9" gives 10 > 9, so this returns 1 and "9" comes
                // first.
                if (int.Parse(p1.PresetID.ToString()) > int.Parse(p2.PresetID.ToString()))
                    return 1;
                if (int.Parse(p1.PresetID.ToString()) < int.Parse(p2.PresetID.ToString()))
                    return -1;

                // SubPresetID is looked at only when both PresetIDs parse to the same number; an
                // empty one again sorts after a filled one.
                if (string.IsNullOrEmpty(p1.SubPresetID))
                    return 1;
                if (string.IsNullOrEmpty(p2.SubPresetID))
                    return -1;
                if (int.Parse(p1.SubPresetID.ToString()) > int.Parse(p2.SubPresetID.ToString()))
                    return 1;
                if (int.Parse(p1.SubPresetID.ToString()) < int.Parse(p2.SubPresetID.ToString()))
                    return -1;

                //Presets with same ID :
                if (int.Parse(p1.SubPresetID.ToString()) == int.Parse(p2.SubPresetID.ToString()))
                {
                    Util.PrintDebug("Error! Same LED preset ID found!");
                    // Both IDs tie, so the display name decides; string.CompareTo uses the current
                    // culture's rules.
                    return p1.DisplayName.CompareTo(p2.DisplayName);
                }
            }
            else
            {
                // Different types: Custom sorts before any other type, and Factory sorts before
                // any type except Custom.
                if (p1.PresetType == LEDPresetType.PresetTypeCustom)
                    return -1;
                if (p2.PresetType == LEDPresetType.PresetTypeCustom)
                    return 1;

                if (p1.PresetType == LEDPresetType.PresetTypeFactory)
                    return -1;
                if (p2.PresetType == LEDPresetType.PresetTypeFactory)
                    return 1;
            }

            // Reached for type pairs that neither Custom nor Factory decides, and for the same
            // type when SubPresetID parses equal but does not reach the branch above. Returning -1
            // here does not depend on which preset comes first.
            return -1;
        }

        //update Sliderbar's Maximum/Minimum/Step
        public void GetSliderMinMaxStep(CTHIDRpALibrary.CTLED_Pattern APattern)
        {
            // Ignores APattern and sets one range for every pattern: 10 to 240 in steps of 1, the
            // same bounds GetTimeFromUI accepts.
            SldAuroraSpeed.Maximum1 = 240;
            SldAuroraSpeed.Minimum1 = 10;
            SldAuroraSpeed.Step1 = 1;
        }

        /// <summary>
        /// Ignores APattern and always moves the slider to a speed of 60.
        /// </summary>
        public void GetTiming(CTHIDRpALibrary.CTLED_Pattern APattern)
        {
            TimeSpeed = 60;
                       
            // The old flag is saved and put back rather than cleared, so a caller that already set
            // bUpdateUI still has it set after this returns.
            bool t_HoldBusyFlag = bUpdateUI;
            // Keeps AuroraSpeed_ValueChanged from sending the new value to the keyboard; that
            // handler updates ValueText before it checks the flag, so the label still changes.
            bUpdateUI = true;

            // With reversed speed the slider shows Maximum1 minus the speed: 240 - 60 = 180.
            if (bReverseSpeed == true)
                this.SldAuroraSpeed.Value1 = (SldAuroraSpeed.Maximum1 - (Int32)TimeSpeed);
            else
                this.SldAuroraSpeed.Value1 = (Int32)TimeSpeed;

            bUpdateUI = t_HoldBusyFlag;
        }

        /// <summary>
        /// Does nothing while gridLighting is hidden. The cover rectangles are shown whenever
        /// cbLEDONOF is not checked, and that includes a null IsChecked.
        /// </summary>
        private void UpdateOnOFFMode()
        {
            if (this.gridLighting.Visibility == Visibility.Visible)
            {
                string strtemp;

                CheckLightingMainPic();

                this.rectCoverMultiband.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL1.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL2.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL3.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandSL4.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;

                this.rectCoverMultibandkey1.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;
                this.rectCoverMultibandkey2.Visibility = this.cbLEDONOF.IsChecked == true ? Visibility.Collapsed : Visibility.Visible;

                // The checkbox text comes from resource strings, so it follows the current UI
                // language.
                strtemp = this.cbLEDONOF.IsChecked == true ? MeltazoUtil.GetResourceString("resStrOn") : MeltazoUtil.GetResourceString("resStrOff");
                this.cbLEDONOF.Content = strtemp;
            }
        }

        /// <summary>
        /// Each call rebinds listBox1.ItemsSource to the collection returned by Task.AddMyItem.
        /// </summary>
        private  void InsertDatatoListBox(string name,string imagepath,Visibility VS)
        {
            tak.ImagePath= imagepath;
            tasks =Task.AddMyItem(name, tak.ImagePath, VS);
            listBox1.ItemsSource = tasks;
        }

        /// <summary>
        /// Key-zone items carry nTag and an empty image path; listBoxKeyZone is rebound on every
        /// call.
        /// </summary>
        private void InsertkeyZoneListBox(string name,uint nTag)
        {
            tak1.ImagePath = "";
            keyZoneListBox = Task1.AddMyItemWithTag(name,nTag, tak1.ImagePath);
            listBoxKeyZone.ItemsSource = keyZoneListBox;
        }

        /// <summary>
        /// Returns the off-state button image for a pattern and, as a side effect, sets
        /// CurrentImageJPGName. A pattern not listed, such as Blink, returns an empty string and
        /// leaves CurrentImageJPGName unchanged.
        /// </summary>
        private string GetAvatarImageWithPattern(int APattern)
        {
            string strImagePath = "";
            switch (APattern)
            {
                case ((int)ActivePattenIndex.ColourCycle):
                    strImagePath = "/Images/LightingImage/but30_light_cycle_off.png";
                    CurrentImageJPGName = "Cycle.png";
                    break;


                case ((int)ActivePattenIndex.Static):
                    // Static picks solo or mood art from the key-zone option, while
                    // ChoosingImageForProfileDepfendOnPattern decides the same thing from
                    // hidCtrl.bGlobalPatternMode.
                    if (GetKeyZoneOptionFromUI() == KeyZoneOptions.All)
                    {
                        strImagePath = "/Images/LightingImage/but30_light_solo_off.png";
                        CurrentImageJPGName = "Solo.png";
                    }
                    else
                    {
                        strImagePath = "/Images/LightingImage/but30_light_mood_off.png";
                        CurrentImageJPGName = "Mood.png";
                    }
                    break;
                

                case ((int)ActivePattenIndex.Wave):
                    strImagePath = "/Images/LightingImage/but30_light_wave_off.png";
                    CurrentImageJPGName = "Wave.png";
                    break;

                case ((int)ActivePattenIndex.Pulsate):
                    strImagePath = "/Images/LightingImage/but30_light_radial_off.png";
                    CurrentImageJPGName = "Pulsate.png";
                    break;

                case ((int)ActivePattenIndex.Morph):
                    // Morph shares the mood image and file name with per-zone Static.
                    strImagePath = "/Images/LightingImage/but30_light_mood_off.png";
                    CurrentImageJPGName = "Mood.png";
                    break;

                case ((int)ActivePattenIndex.Aurora):
                    strImagePath = "/Images/LightingImage/but30_light_aurora_off.png";
                    CurrentImageJPGName = "Aurora.png";
                    break;

            }

            return strImagePath;
        }

        public void CheckLightingMainPic()
        { 
        }

        /// <summary>
        /// Does nothing if there is no keyboard controller. A null IsChecked counts as off.
        /// </summary>
        private void btnLEDOnOf_Click(object sender, RoutedEventArgs e)
        {
            if (hidCtrl == null)
                return;

            hidCtrl.SetKeyboardOnOff(cbLEDONOF.IsChecked == true);
            // Only marks the profile as changed; no save happens here, so the flag waits for a
            // later SavePersonalProfileIfNecessary call.
            bNeedToSavePersonal = true;

            // Selected keys are cleared before DecideGloabalOrIndividual, so the new mode is
            // chosen with no keys selected.
            ClearAllSelectedKeys();
            DecideGloabalOrIndividual();
        }

        /// <summary>
        /// Patterns with no case here, such as Morph and Blink, leave CurrentProfileImage as it
        /// was.
        /// </summary>
        public void ChoosingImageForProfileDepfendOnPattern(int LightingPattern)
        {
            switch (LightingPattern)
            {
                case (int)ActivePattenIndex.Wave:
                    CurrentProfileImage = ImageWave;
                    break;

                case (int)ActivePattenIndex.Pulsate:
                    CurrentProfileImage = ImagePulsate;
                    break;


                case (int)ActivePattenIndex.ColourCycle:
                    CurrentProfileImage = ImageCycle;
                    break;

                case (int)ActivePattenIndex.Static:
                    // Static is shared by two buttons: btnSoloPattern_Click sets
                    // bGlobalPatternMode to true and btnStaticPattern_Click sets it to false. That
                    // flag is what tells Solo from Mood here, and hidCtrl must not be null on this
                    // path.
                    if (hidCtrl.bGlobalPatternMode)
                        CurrentProfileImage = ImageSolo;
                    else
                        CurrentProfileImage = ImageMood;
                    break;

                case (int)ActivePattenIndex.Aurora:
                    CurrentProfileImage = ImageAurora;
                    break;


            }
        }

       private void btnProfiledelet_Click(object sender, RoutedEventArgs e)
        {
        }

      /// <summary>
      /// Reads the raw slider value without the bReverseSpeed mapping used by the speed handlers.
      /// </summary>
      private UInt32 GetTimeFromUI()
      {
          Int32 t_nValue;
          
          t_nValue = this.SldAuroraSpeed.Value1;
          // Any value outside 10 to 240 falls back to 60; for example 5 gives 60 and 240 is kept.
          if ( t_nValue < 10 ||
               t_nValue > 240 )
          {
              t_nValue = 60;
          }

          return (UInt32)t_nValue;
      }

      private CTHIDRpALibrary.CTLED_PatternDirection GetWaveDirectionFromUI()
      {
          // This default is returned when no direction radio button is checked.
          CTHIDRpALibrary.CTLED_PatternDirection t_LEDDirection = CTHIDRpALibrary.CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight;

          // get wave direction set by UI
          if (this.RadioButton_LoopLeft.IsChecked == true)
              t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft;
          else if (this.RadioButton_LoopRight.IsChecked == true)
              t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight;
          else if (this.RadioButton_LoopUp.IsChecked == true)
              t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop;
          else if (this.RadioButton_LoopDown.IsChecked == true)
              t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom;
          else if (this.RadioButton_Clockwise.IsChecked == true)
              t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Clockwise;
          else if (this.RadioButton_AntiClockwise.IsChecked == true)
              t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise;

          return t_LEDDirection;
      }


      private void btnStaticPattern_Click(object sender, RoutedEventArgs e)
      {
          // OverrideCursor is later set to the page's own Cursor; if that is null, the override is
          // removed instead of restoring some other cursor.
          Cursor tCursor = this.Cursor;
          Mouse.OverrideCursor = Cursors.Wait;
          
          bNeedToSavePersonal = true;

          // use global pattern
          CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_Static;           // pattern
          CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
          bool t_bDecidingBrightness = true;    // to decide brightness of the pattern
          bool t_bApplySequence = true;         // to decide whether to apply sequence
          // Per-key Static sends the same pattern as Solo. The false flag here is what tells the
          // two apart, so it must be set before the pattern is sent.
          hidCtrl.bGlobalPatternMode = false;
          hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
              t_bDecidingBrightness /* decide brightness */, t_LEDDirection, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

          // The index and NumColorGroup are only updated when they change.
          if (activePatternindex != ActivePattenIndex.Static || NumColorGroup!=7)
          {
              activePatternindex = ActivePattenIndex.Static;
              NumColorGroup = 7;
          }

          // Colours are read back after the pattern is sent, and only then are the individual keys
          // redrawn from them.
          GetColorFromHID();
          SimulateIndividualKeyOnUI();

          SavePersonalProfileIfNecessary();
          Mouse.OverrideCursor = tCursor;
      }

        private void btnAuroraPattern_Click(object sender, RoutedEventArgs e)
        { }

        /// <summary>
        /// Sends Wave in the direction chosen by the radio buttons; it leaves brightness undecided,
        /// as ChangeWaveDirection does.
        /// </summary>
        private void btnWavePattern_Click(object sender, RoutedEventArgs e)
        {
            Cursor tCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            
            // Need to save to personal
            bNeedToSavePersonal = true;
            
            // use global pattern
            CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_Wave;           // pattern
            CTLED_PatternDirection t_LEDDirection = GetWaveDirectionFromUI(); //wave direction
            bool t_bDecidingBrightness = false;   // to decide brightness of the pattern
            bool t_bApplySequence = true;         // to decide whether to apply sequence
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            // Wave keeps NumColorGroup as it was; only Static and Solo change it.
            if (activePatternindex != ActivePattenIndex.Wave)
            {
                activePatternindex = ActivePattenIndex.Wave;
            }
            
            GetColorFromHID();

            SavePersonalProfileIfNecessary();
            Mouse.OverrideCursor = tCursor;
        }

        /// <summary>
        /// Same sequence as the Wave handler, but with no direction and with brightness decided.
        /// </summary>
        private void btnPulsatePattern_Click(object sender, RoutedEventArgs e)
        {
            Cursor tCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            
            // Need to save to personal
            bNeedToSavePersonal = true;
            
            // use global pattern
            CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_Pulsate;           // pattern
            CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
            bool t_bDecidingBrightness = true;    // to decide brightness of the pattern
            bool t_bApplySequence = true;         // to decide whether to apply sequence
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            if (activePatternindex != ActivePattenIndex.Pulsate)
            {
                activePatternindex = ActivePattenIndex.Pulsate;
            }
            
            GetColorFromHID();
            SavePersonalProfileIfNecessary();
            Mouse.OverrideCursor = tCursor;
        }

        /// <summary>
        /// Blink has no case in GetAvatarImageWithPattern or
        /// ChoosingImageForProfileDepfendOnPattern, so choosing it does not change the pattern
        /// images.
        /// </summary>
        private void btnBlinkPattern_Click(object sender, RoutedEventArgs e)
        {
            Cursor tCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            
            // Need to save to personal
            bNeedToSavePersonal = true;
            
            // use global pattern
            CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_Blink;           // pattern
            CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
            bool t_bDecidingBrightness = true;    // to decide brightness of the pattern
            bool t_bApplySequence = true;         // to decide whether to apply sequence
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            if (activePatternindex != ActivePattenIndex.Blink)
            {
                activePatternindex = ActivePattenIndex.Blink;
            }
            
            GetColorFromHID();
            SavePersonalProfileIfNecessary();
            Mouse.OverrideCursor = tCursor;
        }

        private void btnMorphPattern_Click(object sender, RoutedEventArgs e)
        { }

        /// <summary>
        /// Same sequence as Pulsate, sending the ColourCycle pattern.
        /// </summary>
        private void btnCyclePattern_Click(object sender, RoutedEventArgs e)
        {
            Cursor tCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            
            // Need to save to personal
            bNeedToSavePersonal = true;
            
            // use global pattern
            CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_ColourCycle;           // pattern
            CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
            bool t_bDecidingBrightness = true;    // to decide brightness of the pattern
            bool t_bApplySequence = true;         // to decide whether to apply sequence
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            if (activePatternindex != ActivePattenIndex.ColourCycle)
            {
                activePatternindex = ActivePattenIndex.ColourCycle;
            }
            
            GetColorFromHID();
            SavePersonalProfileIfNecessary();
            Mouse.OverrideCursor = tCursor;
        }

        /// <summary>
        /// Solo is the Static pattern sent in global mode; bSetIndividualKeys is cleared so the
        /// whole keyboard gets one colour.
        /// </summary>
        private void btnSoloPattern_Click(object sender, RoutedEventArgs e)
        {
            Cursor tCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;
            bNeedToSavePersonal = true;
            bSetIndividualKeys = false;

            // use global pattern
            CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_Static;           // pattern
            CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
            bool t_bDecidingBrightness = true;    // to decide brightness of the pattern
            bool t_bApplySequence = true;         // to decide whether to apply sequence
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            // The solo ARGB values are read from hidCtrl after the pattern is sent and used to
            // fill rtlfillSolo.
            Byte SoloLedAlpha = hidCtrl.KBSoloAlpha0;
            Byte SoloLedRed = hidCtrl.KBSoloRed0;
            Byte SoloLedGreen = hidCtrl.KBSoloGreen0;
            Byte SoloLedBlue = hidCtrl.KBSoloBlue0;
            Color MyColors= new Color();
            MyColors = Color.FromArgb(SoloLedAlpha, SoloLedRed, SoloLedGreen, SoloLedBlue);
            rtlfillSolo.Fill = new SolidColorBrush(MyColors);
            // Color.ToString gives "#AARRGGBB" and ColorConverter parses it back, so df.SoloColor
            // gets the same ARGB value as MyColors.
            df.SoloColor = (Color)ColorConverter.ConvertFromString(MyColors.ToString());

            // Solo uses one colour group, while per-key Static uses 7.
            if (activePatternindex != ActivePattenIndex.Static || NumColorGroup != 1)
            {
                activePatternindex = ActivePattenIndex.Static;
                NumColorGroup = 1;
            }
            
            GetColorFromHID(); 
            SavePersonalProfileIfNecessary();
            Mouse.OverrideCursor = tCursor;
        }

        /// <summary>
        /// Each direction handler hands one fixed value to ChangeWaveDirection, using the same
        /// mapping as GetWaveDirectionFromUI.
        /// </summary>
        private void LoopLeft_Click(object sender, RoutedEventArgs e)
        {
            ChangeWaveDirection(CTLED_PatternDirection.CTLED_PatternDirection_RightToLeft);
        }

        private void LoopRight_Click(object sender, RoutedEventArgs e)
        {
            ChangeWaveDirection(CTLED_PatternDirection.CTLED_PatternDirection_LeftToRight);
        }

        private void BounceLeft_Click(object sender, RoutedEventArgs e)
        {}

        private void BounceRight_Click(object sender, RoutedEventArgs e)
        {}

        private void LoopUp_Click(object sender, RoutedEventArgs e)
        {
            ChangeWaveDirection(CTLED_PatternDirection.CTLED_PatternDirection_BottomToTop);
        }

        private void LoopDown_Click(object sender, RoutedEventArgs e)
        {
            ChangeWaveDirection(CTLED_PatternDirection.CTLED_PatternDirection_TopToBottom);
        }

        private void Clockwise_Click(object sender, RoutedEventArgs e)
        {
            ChangeWaveDirection(CTLED_PatternDirection.CTLED_PatternDirection_Clockwise);
        }

        private void AntiClockwise_Click(object sender, RoutedEventArgs e)
        {
            ChangeWaveDirection(CTLED_PatternDirection.CTLED_PatternDirection_Anticlockwise);
           
        }
        /// <summary>
        /// Always resends Wave in global mode with the given direction and records it in
        /// activeDirection. It does not change activePatternindex or save the profile; it only sets
        /// bNeedToSavePersonal.
        /// </summary>
        private void ChangeWaveDirection(CTLED_PatternDirection ADirection)
        {
            bool tTurnedOffFlag = false;

            // Trun LED on if off.
            if (this.cbLEDONOF.Visibility == Visibility.Visible)
            {
                if (cbLEDONOF.IsChecked == false)
                    tTurnedOffFlag = true;
            }
            bNeedToSavePersonal = true;

            // Switch to the new direction.
            activeDirection = ADirection;

            // use global pattern
            CTLED_Pattern t_LEDPattern = CTLED_Pattern.CTLED_Pattern_Wave;    // pattern
            bool t_bDecidingBrightness = false;                               // to decide brightness of the pattern
            bool t_bApplySequence = true;                                     // to decide whether to apply sequence
            hidCtrl.bGlobalPatternMode = true;
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, ADirection /* wave direction */, true /* decide Sequence */, 0 /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            // The checkbox is ticked only after the wave is sent, and UpdateOnOFFMode then removes
            // the cover rectangles and sets the label to on.
            if (tTurnedOffFlag == true)
            {
                cbLEDONOF.IsChecked = true;
                UpdateOnOFFMode();
            }

            SimulateWaveOnUI();
        }

        /// <summary>
        /// Live preview while dragging. With reversed speed and Maximum1 at 240, a slider value of
        /// 200 shows and sends 40. The label is updated before the guards, so it follows
        /// programmatic moves too.
        /// </summary>
        private void AuroraSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            UInt32 nSpeedSliderValue;

            if (bReverseSpeed == true)
                nSpeedSliderValue = (UInt32)(SldAuroraSpeed.Maximum1 - Math.Round((Double)this.SldAuroraSpeed.Value1));
            else
                nSpeedSliderValue = (UInt32)Math.Round((Double)this.SldAuroraSpeed.Value1);

            this.SldAuroraSpeed.ValueText = nSpeedSliderValue.ToString();

            // Nothing reaches the keyboard before the page is ready or while code is setting
            // controls itself.
            if (bPageReady == false) return;
            if (bUpdateUI == true) return;

            // The cast relies on each ActivePattenIndex value having the same number as the
            // matching CTLED_Pattern.
            CTLED_Pattern t_LEDPattern = (CTLED_Pattern)activePatternindex;   // pattern
            CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
            bool t_bDecidingBrightness = true;                                // to decide brightness of the pattern
            // The preview sends with sequence off; AuroraSpeed_ValueChangeCompleted resends the
            // final value with the sequence applied.
            bool t_bApplySequence = false;                                    // to decide whether to apply sequence
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, false /* decide Sequence */, nSpeedSliderValue /* timing */, t_bApplySequence /* wave overides individual key setting? */);
            SimulatePatternsOnUI(t_LEDPattern);
        }

        /// <summary>
        /// Commits the speed once the drag ends: it marks the profile as changed, turns the LED on
        /// if it was off, and redraws the pattern.
        /// </summary>
        private void AuroraSpeed_ValueChangeCompleted(object sender, EventArgs e)
        {
            Util.PrintDebug("***** AuroraSpeed_ValueChangeCompleted, bUpdateUI=" + bUpdateUI.ToString() + ", bPageReady=" + bPageReady.ToString());
            if (bPageReady == false) return;
            if (bUpdateUI == true) return;

            UInt32 nSlider;
            if (bReverseSpeed == true)
                nSlider = (UInt32)(SldAuroraSpeed.Maximum1 - Math.Round((Double)this.SldAuroraSpeed.Value1));
            else
                nSlider = (UInt32)Math.Round((Double)this.SldAuroraSpeed.Value1);
            UInt32 nSpeedSliderValue;
            // The value sent is parsed from ValueText, the text AuroraSpeed_ValueChanged last
            // wrote. Convert.ToUInt32 throws if that text is not a non-negative number.
            nSpeedSliderValue = Convert.ToUInt32(this.SldAuroraSpeed.ValueText);

            // A difference between the slider and the label is only logged; the label value is
            // still the one sent.
            if (nSlider != nSpeedSliderValue)
            {
                Util.PrintDebug("Workaround, aActual=" + nSlider.ToString() + ", a = " + this.SldAuroraSpeed.ValueText);
            }


            bool tTurnedOffFlag = false;
            // Trun LED on if off.
            if (this.cbLEDONOF.Visibility == Visibility.Visible)
            {
                if (cbLEDONOF.IsChecked == false)
                    tTurnedOffFlag = true;
            }

            bNeedToSavePersonal = true;

            CTLED_Pattern t_LEDPattern = (CTLED_Pattern)activePatternindex;   // pattern
            CTLED_PatternDirection t_LEDDirection = CTLED_PatternDirection.CTLED_PatternDirection_Unknown; //wave direction
            bool t_bDecidingBrightness = true;                                // to decide brightness of the pattern
            bool t_bApplySequence = true;                                     // to decide whether to apply sequence
            hidCtrl.SetKeyboadPatternAllKey(false /* not Fn+A */, t_LEDPattern,
                t_bDecidingBrightness /* decide brightness */, t_LEDDirection, false /* decide Sequence */, nSpeedSliderValue /* timing */, t_bApplySequence /* wave overides individual key setting? */);

            // Same turn-on step as ChangeWaveDirection: the checkbox is ticked after the timing is
            // sent.
            if (tTurnedOffFlag == true)
            {
                cbLEDONOF.IsChecked = true;
                UpdateOnOFFMode();
            }
            
            SimulatePatternsOnUI(t_LEDPattern);
        }

        private void StaticSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
        }

        private void SldtestingSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only logs the bUpdateUI state; nothing is sent to the keyboard.
            Util.PrintDebug("***** SldtestingSpeed_ValueChanged, bUpdateUI=" + bUpdateUI.ToString());
        }

        private void lightPresertProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bUpdateUI == false)
            { int i = listBox.SelectedIndex; }
        }

        private void lightPresertProfile_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Saves when no preset is selected in listBox1 (index -1) or when the changed flag is set.
        /// It never clears bNeedToSavePersonal; MainlightPresertProfile_SelectionChanged does that
        /// after a profile is applied.
        /// </summary>
        public void SavePersonalProfileIfNecessary()
        {
            bool personal = false;
            int aIndex = listBox1.SelectedIndex;
            if (aIndex < 0) personal = true;

            if (personal || bNeedToSavePersonal)
            {
                SavingPersonalXMl();
            }
        }

        private void MainlightPresertProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Util.PrintDebug("MainlightPresertProfile_SelectionChanged(), bUpdateUI = " + bUpdateUI.ToString());

            // Ignores selection changes that code makes while bUpdateUI is set.
            if (bUpdateUI == true)
                return;

            // While firmware needs updating, the selection is cleared, so no profile looks applied
            // and nothing is sent.
            if (hidCtrl != null && hidCtrl.NeedFWUpdate() == true)
            {
                listBox1.SelectedIndex = -1;
                return;
            }

            Cursor tCursor = this.Cursor;
            Mouse.OverrideCursor = Cursors.Wait;

            // keep the selection so the user's profile name is shown rather than the hardware one
            int ProfilesIndex = listBox1.SelectedIndex;
            // An index of -1 (selection cleared) puts the cursor back and stops.
            if (ProfilesIndex < 0)
            {
                Mouse.OverrideCursor = tCursor;
                return;
            }

            // Pending edits are saved before SetKeyboardUserProfile sends the newly chosen
            // profile.
            SavePersonalProfileIfNecessary();

            listBox1.SelectedIndex = ProfilesIndex;
            // listLEDProfiles is indexed with the list box index, so the list box items must be in
            // the same order as listLEDProfiles.
            lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(listLEDProfiles[ProfilesIndex].DisplayName).ToUpper();
            hidCtrl.SetKeyboardUserProfile(listLEDProfiles[ProfilesIndex]);
            
            // The global or per-key mode is decided after the profile is sent, and individual keys
            // are redrawn only when the key-zone option is All.
            DecideGloabalOrIndividual();
            if (GetKeyZoneOptionFromUI() == KeyZoneOptions.All)
            {
                SimulateIndividualKeyOnUI();
            }

            
            // Cleared because the selected profile and the keyboard now match, so the next
            // SavePersonalProfileIfNecessary has nothing pending unless no preset is selected.
            bNeedToSavePersonal = false;
            Mouse.OverrideCursor = tCursor;
        }

        /// <summary>
        /// CLR wrapper over the FillColorProperty dependency property. WPF bindings and styles set
        /// the property directly without calling this setter, so logic placed here would not run
        /// for them.
        /// </summary>
        public Color FillColor
        {
            get
            {
                return (Color)GetValue(FillColorProperty);
            }
            set
            {
                SetValue(FillColorProperty, value);
            }
        }



    }
}
