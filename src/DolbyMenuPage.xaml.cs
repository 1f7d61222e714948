/*
 * Hosts a slider for the decoder's DRC mode and keeps it in step with the device parameter through
 * MeltazoControl. The first Loaded event, or ResetPage(true), sets the slider up from the
 * feature's definition and mode labels, then reads the current parameter into it. UpdateFeature
 * refreshes the slider when a decoder mode in the Cinematic group changes. Changes the user makes
 * on the slider are written back with SetParamInt. bUpdateUI stays true while the page sets the
 * slider itself, so ValueChanged does not echo those values back to the device.
 */
using System.Windows;

namespace Meltazo
{
    /// <summary>
    /// DolbyMenuPage.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DolbyMenuPage : MeltazoPage
    {
        MeltazoControl MalCtrl;
        CTAudioLibrary AudioLibrary;
        /// <summary>
        /// True while the page is not yet initialized; UpdateFeature skips its work in that state,
        /// and ResetPage(false) sets it again so that the next Loaded rebuilds the page.
        /// </summary>
        bool bFirstLaunch = true;
        /// <summary>
        /// Read by csldrDolby_ValueChanged: while it is true, slider changes come from the page and
        /// are not sent to the device.
        /// </summary>
        bool bUpdateUI;

        public DolbyMenuPage(MeltazoControl ACtrl, CTAudioLibrary AudioLib, MainWindow mainWinTemp)
        {
            InitializeComponent();

            MalCtrl     = ACtrl;
            AudioLibrary = AudioLib;
        } //DolbyMenuPage

        private void DolbyMenuPg_Loaded(object sender, RoutedEventArgs e)
        {
            if (bFirstLaunch)
            {
                bFirstLaunch = false;
                InitializePage();
            }
        } //DolbyMenuPg_Loaded

        private void DolbyMenuPg_Unloaded(object sender, RoutedEventArgs e)
        {
        } //DolbyMenuPg_Unloaded

        public override void UnloadPage()
        {
        } //UnloadPage

        public override void StopActivities()
        {
        } //StopActivities

        public override void ResetPage(bool AUpdateNow)
        {
            if (AUpdateNow)
            {
                bFirstLaunch = false;
                InitializePage();
            }
            else
            {
                bFirstLaunch = true;
            }
        } //ResetPage

        public override void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, bool AUpdateNow)
        {
            // Only notifications from the Cinematic group concern this page; every other group
            // returns here.
            if (AGroupID != MeltazoGroupID.Cinematic)
                return;

            // Before initialization the slider is not configured yet, and the first Loaded reads
            // current values anyway, so there is nothing to refresh.
            if (bFirstLaunch)
            {
                Util.PrintDebug("MicLineInPage: Do not need to update");
                return;
            }

            bUpdateUI = true;
            // Each of the three decoder mode IDs refreshes the slider, which reads only the DRC
            // mode; the encoder cases do nothing.
            switch (AID)
            {
            case MeltazoControlID.CineDecDRCMode:
            case MeltazoControlID.CineDecDPLMode:
            case MeltazoControlID.CineDecDDExMode:
                UpdateDecoder();
                break;

            case MeltazoControlID.CineEncDDLEnable:
                break;

            case MeltazoControlID.CineEncDTSEnable:
                break;

            case MeltazoControlID.CineEncDTSNeoPCEnable:
                break;

            case MeltazoControlID.CineEncDTSNeoPCMode:
                break;

            case MeltazoControlID.CineEncDTSNeoPCLevel:
                break;
            }
            bUpdateUI = false;

        } //UpdateFeature

        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializePage()
        {
            InitializeControls();
            // Initialization comes first because it sets the slider's visibility and ModeOrLevel,
            // which UpdateDecoder checks before reading the parameter.
            UpdateControls();
        } //InitializePage

        private void InitializeControls()
        {
            bUpdateUI = true;
            InitializeDecoder();
            bUpdateUI = false;
        } //InitializeControl

        private void UpdateControls()
        {
            bUpdateUI = true;
            UpdateDecoder();
            bUpdateUI = false;
        } //UpdateControls

        private void InitializeDecoder()
        {
            // The slider is configured only when the DRC feature validates; the visibility check
            // after InitializeSlider decides whether labels and styling are applied.
            if (MeltazoUtil.ValidateFeature(MeltazoControlID.CineDecDRCMode))
            {
                MeltazoUtil.InitializeSlider(MeltazoControlID.CineDecDRCMode, csldrDolby);

                if (csldrDolby.Visibility == Visibility.Visible)
                {
                    // ModeOrLevel 1 marks the slider as driving the mode parameter; UpdateDecoder
                    // and the ValueChanged handler act only when it equals 1.
                    csldrDolby.ModeOrLevel = 1;
                    // The end labels come from the slider's own range, cast to uint for the mode
                    // lookup, while the middle label is fixed at mode 2; a range of 0 to 4 would
                    // give the mode strings for 0, 4 and 2.
                    csldrDolby.MinValueText = MeltazoUtil.GetModeString(MeltazoControlID.CineDecDRCMode, true, (uint)csldrDolby.Minimum);
                    csldrDolby.MaxValueText = MeltazoUtil.GetModeString(MeltazoControlID.CineDecDRCMode, true, (uint)csldrDolby.Maximum);
                    csldrDolby.MidValueText = MeltazoUtil.GetModeString(MeltazoControlID.CineDecDRCMode, true, 2);
                    csldrDolby.SetForground(MeltazoUtil.GetResourceSolidColorBrush("TextBoxForegroundBrush"));
                    csldrDolby.IsActiveState = true;
                }
            }

            // The DRC stack panel copies the slider's visibility, so a collapsed slider hides the
            // whole panel.
            stackPanelCineDecDRC.Visibility = csldrDolby.Visibility;
        } //InitializeDecoder

        private void UpdateDecoder()
        {
            if ((csldrDolby.Visibility == Visibility.Visible) && (csldrDolby.ModeOrLevel == 1))
            {
                // If GetParamInt fails, the slider falls back to 0, not to the starting value 1 of
                // v.
                uint v = 1;
                if (MalCtrl.GetParamInt(MeltazoControlID.CineDecDRCMode, out v))
                    csldrDolby.Value = (int)v;
                else
                    csldrDolby.Value = 0;
            }
        } //UpdateDecoder

        ////////////////////////////////////////////////////////////////////////////////////////////////////////////////

        private void csldrDolby_ValueChanged(object sender, RoutedPropertyChangedEventArgs<int> e)
        {
            // The bUpdateUI check keeps the values that UpdateDecoder sets from being written
            // back, and the ModeOrLevel check limits writes to a slider set up for the mode.
            if (!bUpdateUI && csldrDolby.ModeOrLevel == 1)
                MalCtrl.SetParamInt(MeltazoControlID.CineDecDRCMode, (uint)csldrDolby.Value);
        } //csldrDolby_ValueChanged
    }
}
