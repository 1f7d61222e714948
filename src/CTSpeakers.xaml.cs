/*
 * Drives a speaker test panel. It shows or hides nine speaker orbs from a bit-mask configuration,
 * dims and shrinks them from further masks, and plays one sound file per channel through a
 * CTMFSessControl session. A test starts from a public Start method or an orb click, which picks a
 * file name by speaker ID and test mode, joins it to TestFileFolder and hands it to the session.
 * The session reports back through OnCTMFSessionCallback. On the ended message RunSpeakersTest
 * moves to the next visible speaker, replays the same one, or replays the current polarity file;
 * otherwise SpeakerTestCompleted unchecks the orb and re-enables input. ContinueTest, IsTesting,
 * IsSpeakerTest, PlayContinuous and CurrentSpkButton are the state these paths share, and
 * SpeakerTestStatusChanged tells the host about Ready, Started, Ended, Enable and Disable
 * transitions.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;

namespace Meltazo
{
    public partial class CTSpeakers : UserControl
    {
        /// <summary>
        /// File names for the general test, one per channel position. SetSpeakerTestMode copies
        /// them into the per-channel fields below, and they are read from GeneralTestFolder.
        /// </summary>
        const string GeneralTestFileFL = "FL_7_1.wma";
        const string GeneralTestFileFR = "FR_7_1.wma";
        const string GeneralTestFileFC = "FC_7_1.wma";
        const string GeneralTestFileLFE = "LF_7_1.wma";
        const string GeneralTestFileSL = "SL_7_1.wma";
        const string GeneralTestFileSR = "SR_7_1.wma";
        const string GeneralTestFileRL = "BL_7_1.wma";
        const string GeneralTestFileRR = "BR_7_1.wma";
        const string GeneralTestFileRC = "BC_7_1.wma";
        /// <summary>
        /// Folder name that SetSpeakerTestMode joins to the application base directory to form
        /// TestFileFolder for general mode.
        /// </summary>
        const string GeneralTestFolder = "WmaFile";

        /// <summary>
        /// Calibration counterparts of the general names. They are copied into the same per-channel
        /// fields when calibration mode is chosen and are read from CalibratorTestFolder.
        /// </summary>
        const string CalibratorTestFileFL  = "Noise_FL_7_1.wma";
        const string CalibratorTestFileFR  = "Noise_FR_7_1.wma";
        const string CalibratorTestFileFC  = "Noise_FC_7_1.wma";
        const string CalibratorTestFileLFE = "Noise_LF_7_1.wma";
        const string CalibratorTestFileSL  = "Noise_SL_7_1.wma";
        const string CalibratorTestFileSR  = "Noise_SR_7_1.wma";
        const string CalibratorTestFileRL  = "Noise_BL_7_1.wma";
        const string CalibratorTestFileRR  = "Noise_BR_7_1.wma";
        const string CalibratorTestFileRC  = "Noise_BC_7_1.wma";
        /// <summary>
        /// Shared by calibration and polarity modes, so the polarity files below must sit in this
        /// same folder.
        /// </summary>
        const string CalibratorTestFolder  = "NoiseWmaFile";

        /// <summary>
        /// Files for the polarity test. TestMultipleSpeakers chooses one per PolarityTestModeID,
        /// and each choice also decides which orbs are enabled.
        /// </summary>
        const string PolarityTestFLFR    = "Noise_FL_FR_7_1.wma";
        const string PolarityTestFLFRFC  = "Noise_FL_FR_FC_7_1.wma";
        const string PolarityTestFLFRLFE = "Noise_FL_FR_LFE_7_1.wma";
        const string PolarityTestFLFRRLRR = "Noise_FL_FR_RL_RR_7_1.wma";
        const string PolarityTestRLRR    = "Noise_RL_RR_7_1.wma";

        /// <summary>
        /// Names actually played by TestOneSpeaker and TestOneSpeakerContinuous. They start as the
        /// general set and are swapped as a group by SetSpeakerTestMode, except that polarity mode
        /// leaves whichever set was chosen last.
        /// </summary>
        private string FLeftTestFile = GeneralTestFileFL;
        private string FRightTestFile = GeneralTestFileFR;
        private string FCenterTestFile = GeneralTestFileFC;
        private string LFETestFile = GeneralTestFileLFE;
        private string SLeftTestFile = GeneralTestFileSL;
        private string SRightTestFile = GeneralTestFileSR;
        private string RLeftTestFile = GeneralTestFileRL;
        private string RRightTestFile = GeneralTestFileRR;
        private string RCenterTestFile = GeneralTestFileRC;

        /// <summary>
        /// Demo and noise names used only by TestOneSpeakerContinuous. They never change with the
        /// test mode, so they are looked up in whatever folder the current mode set.
        /// </summary>
        private string DemoTestFile = "Demo.wma";
        private string Demo71TestFile = "Demo7Point1.wma";
        private string NoiceFLTestFile = "Noise_FL.wma";
        private string NoiceFRTestFile = "Noise_FR.wma";
        private string NoiceFCtrTestFile = "Noise_FCtr.wma";
        private string NoiceSLTestFile = "Noise_SL.wma";
        private string NoiceSRTestFile = "Noise_SR.wma";
        private string NoiceRLTestFile = "Noise_RL.wma";
        private string NoiceRRTestFile = "Noise_RR.wma";
        private string NoiceSubWooferTestFile = "Noise_SubWoofer.wma";

        /// <summary>
        /// An empty value means no endpoint: EnableSpeakerTest disables the whole control while it
        /// stays empty, and both play paths pass it to session initialization.
        /// </summary>
        private string _SpeakerEndpointID = "";        
        // Speaker status changed event
        public event SpeakerTestStatusChangedEventHandler<SpeakerTestStatusID> SpeakerTestStatusChanged;
        /// <summary>
        /// True while a run should carry on after the current file ends. RunSpeakersTest reads it
        /// in general and polarity modes, and StopSpeakersTest and SpeakerTestCompleted clear it.
        /// </summary>
        private bool ContinueTest;
        /// <summary>
        /// Set by EnableSpeakerControls to the inverse of its argument, outside polarity mode only,
        /// so it is true while orbs are locked for playback.
        /// </summary>
        private bool IsTesting;
        /// <summary>
        /// When set, the side surround orbs use the rear files, the rear opacity and the rear size
        /// bits instead of their own.
        /// </summary>
        public bool Pseudo71;
        // current speaker being tested
        public uint CurrentSpkIndex;
        // for speaker configuration
        // hold down sound orb opacity casued by lack of that speaker in physical configuration
        private double VirtualSpeakerOpacityLevel;

        /// <summary>
        /// Orb checked for the file now playing, or null when none is. RunSpeakersTest and
        /// SpeakerTestCompleted uncheck it and reset it to null, so any path that dereferences it
        /// must assign it first.
        /// </summary>
        private ToggleButton CurrentSpkButton=null;
        private ToggleButton SpkButtonClicked;
        private uint SpkButtonClickedIndex;

        // speaker test mode
        private SpeakerTestModeID CurrentSpeakerTestMode = SpeakerTestModeID.SpeakerGeneralTest;

        /// <summary>
        /// Lets calibration mode walk the speaker chain. StartSpeakersTest and StartPolarityTest
        /// set it, and an orb click clears it. RunSpeakersTest stops in calibration mode while it
        /// is false, so a clicked orb plays just once.
        /// </summary>
        private bool IsSpeakerTest;
        private PolarityTestModeID CurrentPolarityTestModeID;
        /// <summary>
        /// Full folder path built by SetSpeakerTestMode. Every file name is joined to it before
        /// playing, so a mode must be set before the first play; the constructor does this.
        /// </summary>
        private string TestFileFolder;
        private CTMFSessControl CTMFSessCtrl;

        /// <summary>
        /// Delegate for session messages, created once in the constructor. Holding it here means
        /// the same instance is passed to every session initialization and stays referenced by this
        /// control.
        /// </summary>
        PFNCTMFSESSIONPROC CTMFSessionCallback;
        /// <summary>
        /// Chooses the walker in RunSpeakersTest: false advances to the next speaker, and true
        /// replays the same ID.
        /// </summary>
        private bool PlayContinuous = false;
        /// <summary>
        /// Marks that TurnOffAllPlaybackEffect has run and has not yet been undone.
        /// TurnOnAllPlaybackEffect restores settings only while it is set, so a second On call does
        /// nothing.
        /// </summary>
        private bool bCurrentPlaying = false;
        /// <summary>
        /// Surround flag as read just before TurnOffAllPlaybackEffect cleared it;
        /// TurnOnAllPlaybackEffect writes it back.
        /// </summary>
        private bool bCurrentSurroundEnable = false;
        /// <summary>
        /// Write-only. Assigning a mask lays out the orbs again through InitializeSpeakers, which
        /// stops any running test first.
        /// </summary>
        public uint SpeakerConfig { set { InitializeSpeakers(value); } }

        public string SpeakerEndpointID
        {
            get { return _SpeakerEndpointID; }
            set
            {
                // The order matters. The value is stored, forwarded to the session object, and
                // only then checked by EnableSpeakerTest, which reads the stored field to decide
                // whether the control is usable.
                _SpeakerEndpointID = value;
                CTMFSessCtrl.CTMFSetEndpointID(value);
                EnableSpeakerTest();
            }
        }

        //  get if in any speaker test or test status
        public bool SpeakerTesting()
        {
            // Either flag is enough. A calibration click sets ContinueTest without locking the
            // orbs, while locking the orbs sets IsTesting.
            return ContinueTest || IsTesting;
        }
        
        public CTSpeakers()
        {
            // Must run first so that the orb fields exist before their Tag values are set below.
            this.InitializeComponent();

            this.VirtualSpeakerOpacityLevel = MeltazoUtil.GetResourceDouble("SpeakerCtrlVirtualOpacity");

            // tag the sound orb as their speaker ID
            this.btnSpkFL.Tag  = (uint)SpeakerLocationID.SpeakerFL; 
            // btnSpeaker_Click casts each Tag straight back to uint, so every orb must carry a
            // boxed uint; an enum-typed Tag would make that unboxing cast throw.
            this.btnSpkFR.Tag  = (uint)SpeakerLocationID.SpeakerFR;       
            this.btnSpkCtr.Tag = (uint)SpeakerLocationID.SpeakerFC;
            this.btnSpkSub.Tag = (uint)SpeakerLocationID.SpeakerLFE;
            this.btnSpkSL.Tag  = (uint)SpeakerLocationID.SpeakerSL; 
            this.btnSpkSR.Tag  = (uint)SpeakerLocationID.SpeakerSR;       
            this.btnSpkRL.Tag  = (uint)SpeakerLocationID.SpeakerRL;       
            this.btnSpkRR.Tag  = (uint)SpeakerLocationID.SpeakerRR;       
            this.btnSpkBC.Tag  = (uint)SpeakerLocationID.SpeakerRC;

            // test mode init
            SetSpeakerTestMode(SpeakerTestModeID.SpeakerGeneralTest);

            // Only the session object and its callback are created here. Session initialization
            // waits for the first play, because it needs the main window handle and the endpoint
            // ID.
            CTMFSessCtrl = new CTMFSessControl();
            CTMFSessionCallback = OnCTMFSessionCallback;
        }

        public void UnloadControl()
        {
            // Stopping before release clears ContinueTest, so a session message that arrives
            // during the stop does not start another file.
            if (SpeakerTesting())
            {
                StopSpeakersTest();
            }

            // After release the session reports itself uninitialized to CTMFHasInitialize, so a
            // later play would initialize it again.
            CTMFSessCtrl.CTMFSessRelease();
        }

        //----------------------------------------------------------------------------------------
        //  User control events
        //----------------------------------------------------------------------------------------
        private void CTSpeakers_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloading the control from the visual tree runs the same teardown as an explicit
            // UnloadControl call.
            UnloadControl();
        }

        /// <summary>
        /// Swaps the folder and per-channel file names for the chosen mode. The mode field is
        /// written first because EnableSpeakerControls and the play paths read it. In polarity mode
        /// only the folder changes and the orbs are locked; since the mode is already set to
        /// polarity at that point, IsTesting is left untouched.
        /// </summary>
        public void SetSpeakerTestMode(SpeakerTestModeID ATestModeID)
        {
            this.CurrentSpeakerTestMode = ATestModeID;

            if(ATestModeID == SpeakerTestModeID.SpeakerCalibrationTest)
            {
                TestFileFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CalibratorTestFolder);

                FLeftTestFile  = CalibratorTestFileFL;
                FRightTestFile = CalibratorTestFileFR;
                FCenterTestFile = CalibratorTestFileFC;
                LFETestFile = CalibratorTestFileLFE;
                SLeftTestFile = CalibratorTestFileSL;
                SRightTestFile = CalibratorTestFileSR;
                RLeftTestFile = CalibratorTestFileRL;
                RRightTestFile = CalibratorTestFileRR;
                RCenterTestFile = CalibratorTestFileRC;
            }
            else if(ATestModeID == SpeakerTestModeID.SpeakerPolarityTest)
            {
                // disable all speaker 
                this.EnableSpeakerControls(false);

                // testing file
                TestFileFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CalibratorTestFolder);
            }
            else 
            {
                // The general branch also handles any mode value other than calibration and
                // polarity.
                TestFileFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, GeneralTestFolder);

                FLeftTestFile = GeneralTestFileFL;
                FRightTestFile = GeneralTestFileFR;
                FCenterTestFile = GeneralTestFileFC;
                LFETestFile = GeneralTestFileLFE;
                SLeftTestFile = GeneralTestFileSL;
                SRightTestFile = GeneralTestFileSR;
                RLeftTestFile = GeneralTestFileRL;
                RRightTestFile = GeneralTestFileRR;
                RCenterTestFile = GeneralTestFileRC;
            } 
        }

        /// <summary>
        /// True only when every bit of ASpk is present in the mask. For example, a mask of 0x7 with
        /// ASpk 0x2 gives 0x2, which is true. A mask of 0x3 with ASpk 0x6 gives 0x2, which is
        /// false. An ASpk of 0 is always true.
        /// </summary>
        public bool HasSpeakerConfig(uint ASpkConfig, uint ASpk)
        {
            return (ASpkConfig & ASpk) == ASpk;
        }

        /// <summary>
        /// Besides setting visibility, this resets opacity to 1.0 and scale to 1. The dimming and
        /// sizing from UpdatePhysicalSpeakers and UpdateSpeakerSize are therefore lost and must be
        /// applied again after each InitializeSpeakers.
        /// </summary>
        private void ShowSpeaker(uint ASpkConfig, SpeakerLocationID ASpk, UIElement AControl)
        {
            AControl.Visibility = HasSpeakerConfig(ASpkConfig, (uint)ASpk) ? Visibility.Visible : Visibility.Collapsed;
            AControl.Opacity = 1.0;

            ScaleTransform ObjSt = new ScaleTransform(1, 1);
            AControl.RenderTransform = ObjSt;
        }

        /// <summary>
        /// A test is stopped first so that no orb is hidden while it is checked and playing.
        /// </summary>
        public void InitializeSpeakers(uint ASpkConfig)
        {
            if(this.SpeakerTesting()) 
            {
                this.StopSpeakersTest();
            }

            ///---speaker sound orbs image----
            if(HasSpeakerConfig(ASpkConfig,(uint)SpeakerLocationID.SpkConfig_HeadPhone) == true)
            {
                //Headphone mode on.
                //display Headphone picture.
                this.imgHeadphone.Visibility = Visibility.Visible;
                // With the headphone bit set, the front pair bits are ORed into the mask below. A
                // mask holding only the headphone bit still shows FL and FR, and the other seven
                // orbs collapse.
                this.imgHuman.Visibility = Visibility.Collapsed;
                //Force to display front speaker icons.
                ASpkConfig |= (uint)SpeakerLocationID.SpeakerFL | (uint)SpeakerLocationID.SpeakerFR;
            }
            else
            {
                //Headphone mode off.
                //display human picture.
                this.imgHeadphone.Visibility = Visibility.Collapsed;
                this.imgHuman.Visibility = Visibility.Visible;
            }
            ///------------

            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerFL, this.btnSpkFL);
            // Collapsed orbs are later skipped by GetNextSpeakerIndex, ignored by PhantomSpeaker
            // and ScaleSpeaker, and do not count toward enabling the control.
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerFR, this.btnSpkFR);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerFC, this.btnSpkCtr);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerLFE, this.btnSpkSub);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerSL, this.btnSpkSL);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerSR, this.btnSpkSR);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerRL, this.btnSpkRL);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerRR, this.btnSpkRR);
            this.ShowSpeaker(ASpkConfig, SpeakerLocationID.SpeakerRC, this.btnSpkBC);
        }

        //  must call this after physical configuration and virtual configuration are applied and
        //  endpoint ID is set. It enables/disables the speaker test accordingly.
        private void EnableSpeakerTest()
        {
            // An empty endpoint disables the control, raising Disable only on the change from
            // enabled. The second branch runs only while the control is disabled and a listener is
            // attached, so an already enabled control is not checked again against orb visibility.
            if(this._SpeakerEndpointID == "")
            {
                if(this.IsEnabled)
                {
                    this.IsEnabled = false;
                    this.SpeakerTestStatusChanged?.Invoke(SpeakerTestStatusID.SpeakerTestDisable);
                }
            }
            else if(!this.IsEnabled && this.SpeakerTestStatusChanged != null)
            {
                // A single visible orb is enough to enable testing. With all nine collapsed, the
                // control stays disabled and Disable is raised again.
                if( this.btnSpkFL.Visibility == Visibility.Visible ||
                    this.btnSpkFR.Visibility == Visibility.Visible ||
                    this.btnSpkCtr.Visibility == Visibility.Visible ||
                    this.btnSpkSub.Visibility == Visibility.Visible ||
                    this.btnSpkSL.Visibility == Visibility.Visible ||
                    this.btnSpkSR.Visibility == Visibility.Visible ||
                    this.btnSpkRL.Visibility == Visibility.Visible ||
                    this.btnSpkRR.Visibility == Visibility.Visible ||
                    this.btnSpkBC.Visibility == Visibility.Visible) 
                {
                    this.IsEnabled = true;
                    this.SpeakerTestStatusChanged(SpeakerTestStatusID.SpeakerTestEnable);
                }
                else
                {
                    this.IsEnabled = false;
                    this.SpeakerTestStatusChanged(SpeakerTestStatusID.SpeakerTestDisable);
                }
            }  
        }

        /// <summary>
        /// Only visible orbs change. A bit missing from APhySpk dims the orb to the resource
        /// opacity; a bit present restores full opacity.
        /// </summary>
        public void PhantomSpeaker(uint APhySpk, uint ASpk, UIElement AControl)
        {
            if(AControl.Visibility == Visibility.Visible)
            {
                if(!this.HasSpeakerConfig(APhySpk, ASpk))
                {
                    AControl.Opacity = this.VirtualSpeakerOpacityLevel;
                }
                else
                {
                    AControl.Opacity = 1.0;
                }
            }
        }

        /// <summary>
        /// FL and FR are not passed here, so they keep the full opacity that ShowSpeaker gave them.
        /// </summary>
        public void UpdatePhysicalSpeakers(uint APhySpk)
        {
            this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerFC, this.btnSpkCtr);
            this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerLFE, this.btnSpkSub);
            this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerRL, this.btnSpkRL);
            this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerRR, this.btnSpkRR);
            this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerRC, this.btnSpkBC);

            // The copy relies on RL and RR having been updated just above. Moving these lines
            // earlier would copy stale opacity.
            if (this.Pseudo71)
            {
                // pseudo 7.1, use rear as surround
                this.btnSpkSL.Opacity = this.btnSpkRL.Opacity;
                this.btnSpkSR.Opacity = this.btnSpkRR.Opacity;
            }
            else
            {
                this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerSL, this.btnSpkSL);
                this.PhantomSpeaker(APhySpk, (uint)SpeakerLocationID.SpeakerSR, this.btnSpkSR);
            }
        }

        /// <summary>
        /// An orb whose bit is missing from ASpkSize is drawn at 60 percent of its size, and one
        /// with the bit is drawn at full size. For example, with ASpkSize 0x1 and ASpk 0x2, the orb
        /// shrinks to 0.6. Collapsed orbs keep their transform.
        /// </summary>
        public void ScaleSpeaker(uint ASpkSize, uint ASpk, UIElement AControl)
        {
            if(AControl.Visibility == Visibility.Visible)
            {
                if(!this.HasSpeakerConfig(ASpkSize, ASpk))
                {
                    ScaleTransform ObjSt = new ScaleTransform(0.6, 0.6);
                    AControl.RenderTransform = ObjSt;
                }
                else
                {
                    ScaleTransform ObjSt = new ScaleTransform(1.0, 1.0);
                    AControl.RenderTransform = ObjSt;
                }
            }
        }

        public void UpdateSpeakerSize(uint ASpkSize)
        {
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerFL, this.btnSpkFL);
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerFR, this.btnSpkFR);
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerFC, this.btnSpkCtr);
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerLFE, this.btnSpkSub);
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerRL, this.btnSpkRL);
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerRR, this.btnSpkRR);
            this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerRC, this.btnSpkBC);

            // In this mode the side orbs are sized by the RL and RR bits, matching the rear files
            // they play.
            if (this.Pseudo71)
            {
                // pseudo 7.1, use rear as surround
                this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerRL, this.btnSpkSL);
                this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerRR, this.btnSpkSR);
            }
            else
            {
                this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerSL, this.btnSpkSL);
                this.ScaleSpeaker(ASpkSize, (uint)SpeakerLocationID.SpeakerSR, this.btnSpkSR);
            }
        }

        /// <summary>
        /// ContinueTest is cleared before the stop request. An ended message that follows in
        /// general or polarity mode then ends the run instead of advancing, and a stopped message
        /// goes straight to SpeakerTestCompleted.
        /// </summary>
        public void StopSpeakersTest()
        {
            this.ContinueTest = false;          
            CTMFSessCtrl.CTMFStop();
        }

        /// <summary>
        /// Runs the sequence FL, FC, FR, SR, RR, RC, RL, SL, LFE, one file per ended message,
        /// driven by RunSpeakersTest and GetNextSpeakerIndex. IsSpeakerTest is set so that
        /// calibration mode walks the chain too.
        /// </summary>
        public void StartSpeakersTest()
        {
            // FL is played without the visibility check that GetNextSpeakerIndex applies to the
            // following steps.
            this.CurrentSpkIndex = (uint)SpeakerLocationID.SpeakerFL;
            this.CurrentSpkButton = this.btnSpkFL;
            PlayContinuous = false;
            this.ContinueTest = true;
            this.IsSpeakerTest = true; 
            this.CurrentSpkButton.IsChecked = true;
            this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestReady);
            this.TestOneSpeaker(this.CurrentSpkIndex);
        }

        /// <summary>
        /// Undoes TurnOffAllPlaybackEffect: it writes back the saved surround flag and resumes
        /// profile updates, then clears the marker so the restore happens once.
        /// </summary>
        public void TurnOnAllPlaybackEffect(MeltazoControl MeltazoCtrl, MainWindow mainWin)
        {
            //if originally ON, turn it back ON
            if (bCurrentPlaying)
            {
                MeltazoCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, bCurrentSurroundEnable);
                mainWin.OnTempPauseProfileUpdate(true);               

                bCurrentPlaying = false;
            }

        }

        /// <summary>
        /// Pauses profile updates, saves the current surround flag into bCurrentSurroundEnable and
        /// turns surround off if it was on. The saved value is what the matching On call writes
        /// back.
        /// </summary>
        public void TurnOffAllPlaybackEffect(MeltazoControl MeltazoCtrl,MainWindow mainWin)
        {
            //if originally ON, turn it OFF
            mainWin.OnTempPauseProfileUpdate(false);

            //Turn all effect OFF if on
            MeltazoCtrl.GetParamBool(MeltazoControlID.THXSurroundEnable, out bCurrentSurroundEnable);
            if (bCurrentSurroundEnable)
            {
                MeltazoCtrl.SetParamBool(MeltazoControlID.THXSurroundEnable, false);
            }      

            // Set even when surround was already off, so the next On call still resumes profile
            // updates.
            bCurrentPlaying = true;
        }

        //  play music regardless of speaker configurations.
        public void StartPlayOnlyDemoMusic()
        {
            // In general mode this plays once. On the ended message GetNextSpeakerIndex gets the
            // DEMO ID, which falls to its default case and returns false, so SpeakerTestCompleted
            // runs.
            this.CurrentSpkIndex = (uint)SpeakerLocationID.SpeakerDEMO;
            this.CurrentSpkButton = this.btnPlayDemo;
            PlayContinuous = false; //No loop play
            this.ContinueTest = true;
            this.CurrentSpkButton.IsChecked = true;
            this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestReady);

            this.TestOneSpeakerContinuous(this.CurrentSpkIndex);
        }

        /// <summary>
        /// Picks the orb for the requested location; every demo and noise id reuses btnPlayDemo.
        /// For any other id CurrentSpkButton keeps its previous value, and the IsChecked line below
        /// needs it to be non-null.
        /// </summary>
        public void StartSpeakerTestContinuous(uint SpeakerLocation)
        {
            // The uint is cast to the enum only for comparison; CurrentSpkIndex keeps the raw
            // value for the play and the replay.
            SpeakerLocationID iSpkLocation = (SpeakerLocationID)SpeakerLocation;
            this.CurrentSpkIndex = SpeakerLocation;

            if (iSpkLocation == SpeakerLocationID.SpeakerFL)
                this.CurrentSpkButton = this.btnSpkFL;
            else if (iSpkLocation == SpeakerLocationID.SpeakerFR)
                this.CurrentSpkButton = this.btnSpkFR;
            else if (iSpkLocation == SpeakerLocationID.SpeakerFC)
                this.CurrentSpkButton = this.btnSpkCtr;
            else if (iSpkLocation == SpeakerLocationID.SpeakerSL)
                this.CurrentSpkButton = this.btnSpkSL;
            else if (iSpkLocation == SpeakerLocationID.SpeakerSR)
                this.CurrentSpkButton = this.btnSpkSR;
            else if (iSpkLocation == SpeakerLocationID.SpeakerRL)
                this.CurrentSpkButton = this.btnSpkRL;
            else if (iSpkLocation == SpeakerLocationID.SpeakerRR)
                this.CurrentSpkButton = this.btnSpkRR;
            else if (iSpkLocation == SpeakerLocationID.SpeakerRC)
                this.CurrentSpkButton = this.btnSpkBC;
            else if (iSpkLocation == SpeakerLocationID.SpeakerLFE)
                this.CurrentSpkButton = this.btnSpkSub;
            else if (iSpkLocation == SpeakerLocationID.SpeakerDEMO)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerDEMO7Point1ch)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceFL)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceFR)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceFCtr)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceSL)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceSR)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceRL)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceRR)
                this.CurrentSpkButton = this.btnPlayDemo;
            else if (iSpkLocation == SpeakerLocationID.SpeakerNoiceSubWoofer)
                this.CurrentSpkButton = this.btnPlayDemo;

            // With PlayContinuous set, each ended message makes GetNextSpeakerIndexPlayContinuous
            // return the same ID. For example, SpeakerFR replays its file until StopSpeakersTest
            // clears ContinueTest.
            PlayContinuous = true;
            this.ContinueTest = true;
            this.CurrentSpkButton.IsChecked = true;
            this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestReady);

            this.TestOneSpeakerContinuous(this.CurrentSpkIndex);
        }

        /// <summary>
        /// ContinueTest makes RunSpeakersTest replay the current polarity file after each ended
        /// message. The orbs stay locked, and SpeakerTestCompleted does not unlock them in polarity
        /// mode.
        /// </summary>
        public void StartPolarityTest(PolarityTestModeID ATestModeID)
        {
            this.ContinueTest = true;
            this.IsSpeakerTest = true; 
            this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestReady);

            // disable all speakers while testing
            this.EnableSpeakerControls(false);
            //  enable related sound orbs when play related test file
            this.TestMultipleSpeakers(ATestModeID);
        }

        /// <summary>
        /// Changes the file for the running polarity test without touching ContinueTest. The new
        /// mode is stored, so the next replay uses it.
        /// </summary>
        public void ContinuePolarityTest(PolarityTestModeID ATestModeID)
        {
            //  enable related sound orbs when play related test file
            this.TestMultipleSpeakers(ATestModeID);
        }

        /// <summary>
        /// Clears the stored polarity mode and enables the six orbs that EnableSpeakers covers. It
        /// does not touch ContinueTest or the session.
        /// </summary>
        public void StopPolarityTest()
        {
            CurrentPolarityTestModeID = PolarityTestModeID.PolarityTestNone;
            // re-enable all speakers
            this.EnableSpeakers(true,true,true,true,true,true);
        }

        //----------------------------------------------------------------------------------------
        //  internal methods
        //----------------------------------------------------------------------------------------
        // return TRUE if another test started, otherwise, return FALSE
        private bool RunSpeakersTest()
        {
            // Each mode uses its own gate. General mode needs ContinueTest. Calibration needs
            // IsSpeakerTest, so a clicked orb stops after one file. Polarity replays the stored
            // file and returns before the speaker chain code below.
            if (CurrentSpeakerTestMode == SpeakerTestModeID.SpeakerGeneralTest)
            {
                if (!this.ContinueTest) return false;                    
            }
            else if (CurrentSpeakerTestMode == SpeakerTestModeID.SpeakerCalibrationTest)
            {
                if (!this.IsSpeakerTest) return false;
            }
            else if (CurrentSpeakerTestMode == SpeakerTestModeID.SpeakerPolarityTest)
            {
                // Returns true so the callback does not treat the replay as completion.
                if (ContinueTest)
                {
                    this.TestMultipleSpeakers(CurrentPolarityTestModeID);
                    return true;
                }
                else
                    return false;
            }

            // The finished orb is unchecked before the walker runs, because the walker overwrites
            // CurrentSpkButton through its ref argument.
            if (this.CurrentSpkButton != null)
            {
                this.CurrentSpkButton.IsChecked = false;
                this.CurrentSpkButton = null;
            }

            if (PlayContinuous)
            {
                // The walker writes the next ID and orb straight into the fields. When it returns
                // false it has also set them to 0 and null.
                ContinueTest = this.GetNextSpeakerIndexPlayContinuous(ref this.CurrentSpkIndex, ref this.CurrentSpkButton);
            }
            else
            {
                ContinueTest = this.GetNextSpeakerIndex(ref this.CurrentSpkIndex, ref this.CurrentSpkButton);
            }

            if (ContinueTest)
            {
                // Safe to dereference here, because both walkers return true only with a non-null,
                // visible orb.
                this.CurrentSpkButton.IsChecked = true;

                if(PlayContinuous)
                {
                    this.TestOneSpeakerContinuous(this.CurrentSpkIndex);
                }
                else
                {
                    this.TestOneSpeaker(this.CurrentSpkIndex);
                }
            }

            return ContinueTest;
        }
        
        /// <summary>
        /// Advances one step through FL, FC, FR, SR, RR, RC, RL, SL, LFE. LFE and any unknown ID
        /// fall to the default case, which gives 0 and null and ends the run.
        /// </summary>
        private bool GetNextSpeakerIndex(ref uint ASpeakerID, ref ToggleButton ASpkButton)
        {
            uint SpkID = ASpeakerID;
            ToggleButton NewSpkButton = ASpkButton;

            switch (ASpeakerID)
            {
                case (uint)SpeakerLocationID.SpeakerFL:  SpkID = (uint)SpeakerLocationID.SpeakerFC;
                                          NewSpkButton = btnSpkCtr;
                                          break;
                case (uint)SpeakerLocationID.SpeakerFC:  SpkID = (uint)SpeakerLocationID.SpeakerFR;
                                          NewSpkButton = btnSpkFR;
                                          break;
                case (uint)SpeakerLocationID.SpeakerFR:  SpkID = (uint)SpeakerLocationID.SpeakerSR;
                                          NewSpkButton = btnSpkSR;
                                          break;
                case (uint)SpeakerLocationID.SpeakerSR:  SpkID = (uint)SpeakerLocationID.SpeakerRR;
                                          NewSpkButton = btnSpkRR;
                                          break;
                case (uint)SpeakerLocationID.SpeakerRR:  SpkID = (uint)SpeakerLocationID.SpeakerRC;
                                          NewSpkButton = btnSpkBC;
                                          break;
                case (uint)SpeakerLocationID.SpeakerRC:  SpkID = (uint)SpeakerLocationID.SpeakerRL;
                                          NewSpkButton = btnSpkRL;
                                          break;
                case (uint)SpeakerLocationID.SpeakerRL:  SpkID = (uint)SpeakerLocationID.SpeakerSL;
                                          NewSpkButton = btnSpkSL;
                                          break;
                case (uint)SpeakerLocationID.SpeakerSL:  SpkID = (uint)SpeakerLocationID.SpeakerLFE;
                                          NewSpkButton = btnSpkSub;
                                          break;
                default:                                  SpkID = 0;
                                          NewSpkButton = null;
                                          break;
            }
            ASpeakerID = SpkID;
            ASpkButton = NewSpkButton;
            
            // A collapsed orb is skipped by recursing from its ID. For example, from FL with the
            // centre collapsed, FC moves on to FR. The chain always reaches the default case, so
            // the recursion ends.
            if (SpkID == 0) 
                return false;
            else if(NewSpkButton.Visibility == Visibility.Visible)
                return true;
            else
                return this.GetNextSpeakerIndex(ref ASpeakerID, ref ASpkButton);
        }

        /// <summary>
        /// Maps each known ID to itself and its orb, so the same file is replayed. Unknown IDs give
        /// 0 and null, which ends the run.
        /// </summary>
        private bool GetNextSpeakerIndexPlayContinuous(ref uint ASpeakerID, ref ToggleButton ASpkButton)
        {
            uint SpkID = ASpeakerID;
            ToggleButton NewSpkButton = ASpkButton;

            switch (ASpeakerID)
            {
                case (uint)SpeakerLocationID.SpeakerFL:    SpkID = (uint)SpeakerLocationID.SpeakerFL;
                                                           NewSpkButton = btnSpkFL;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerFC:    SpkID = (uint)SpeakerLocationID.SpeakerFC;
                                                           NewSpkButton = btnSpkCtr;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerFR:    SpkID = (uint)SpeakerLocationID.SpeakerFR;
                                                           NewSpkButton = btnSpkFR;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerSR:    SpkID = (uint)SpeakerLocationID.SpeakerSR;
                                                           NewSpkButton = btnSpkSR;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerRR:    SpkID = (uint)SpeakerLocationID.SpeakerRR;
                                                           NewSpkButton = btnSpkRR;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerRC:    SpkID = (uint)SpeakerLocationID.SpeakerRC;
                                                           NewSpkButton = btnSpkBC;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerRL:    SpkID = (uint)SpeakerLocationID.SpeakerRL;
                                                           NewSpkButton = btnSpkRL;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerSL:    SpkID = (uint)SpeakerLocationID.SpeakerSL;
                                                           NewSpkButton = btnSpkSL;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerLFE:   SpkID = (uint)SpeakerLocationID.SpeakerLFE;
                                                           NewSpkButton = btnSpkSub;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerDEMO:  SpkID = (uint)SpeakerLocationID.SpeakerDEMO;
                                                           NewSpkButton = btnPlayDemo;
                                                           break;
                case (uint)SpeakerLocationID.SpeakerDEMO7Point1ch: SpkID = (uint)SpeakerLocationID.SpeakerDEMO7Point1ch;
                                                                    NewSpkButton = btnPlayDemo;
                                                                    break;
                case (uint)SpeakerLocationID.SpeakerNoiceFL: SpkID = (uint)SpeakerLocationID.SpeakerNoiceFL;
                                                             NewSpkButton = btnPlayDemo;
                                                             break;
                case (uint)SpeakerLocationID.SpeakerNoiceFR: SpkID = (uint)SpeakerLocationID.SpeakerNoiceFR;
                                                             NewSpkButton = btnPlayDemo;
                                                             break;
                case (uint)SpeakerLocationID.SpeakerNoiceFCtr: SpkID = (uint)SpeakerLocationID.SpeakerNoiceFCtr;
                                                               NewSpkButton = btnPlayDemo;
                                                               break;
                case (uint)SpeakerLocationID.SpeakerNoiceSL: SpkID = (uint)SpeakerLocationID.SpeakerNoiceSL;
                                                             NewSpkButton = btnPlayDemo;
                                                             break;
                case (uint)SpeakerLocationID.SpeakerNoiceSR: SpkID = (uint)SpeakerLocationID.SpeakerNoiceSR;
                                                             NewSpkButton = btnPlayDemo;
                                                             break;
                case (uint)SpeakerLocationID.SpeakerNoiceRL: SpkID = (uint)SpeakerLocationID.SpeakerNoiceRL;
                                                             NewSpkButton = btnPlayDemo;
                                                             break;
                case (uint)SpeakerLocationID.SpeakerNoiceRR: SpkID = (uint)SpeakerLocationID.SpeakerNoiceRR;
                                                             NewSpkButton = btnPlayDemo;
                                                             break;
                case (uint)SpeakerLocationID.SpeakerNoiceSubWoofer: SpkID = (uint)SpeakerLocationID.SpeakerNoiceSubWoofer;
                                                                    NewSpkButton = btnPlayDemo;
                                                                    break;
                default:                     SpkID = 0;
                                             NewSpkButton = null;
                                             break;
            }
            ASpeakerID = SpkID;
            ASpkButton = NewSpkButton;

            if (SpkID == 0)
                return false;
            else if (NewSpkButton.Visibility == Visibility.Visible)
                return true;
            else
                return this.GetNextSpeakerIndexPlayContinuous(ref ASpeakerID, ref ASpkButton);
        }


        /// <summary>
        /// Plays one file from TestFileFolder and starts the session on first use. A failed play
        /// call or a missing file both go to SpeakerTestCompleted, so the orb is unchecked and
        /// input unlocked.
        /// </summary>
        private void PlayTestFile(string ATestFile)
        {
            IntPtr Handler;

            string AFileTest = System.IO.Path.Combine(TestFileFolder, ATestFile);

            // Lazy initialization uses the main window handle, the stored endpoint and the
            // callback field.
            if (!CTMFSessCtrl.CTMFHasInitialize())
            {
                Handler = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                bool bValue = CTMFSessCtrl.CTMFSessInitialize(Handler, _SpeakerEndpointID, CTMFSessionCallback);
                // A failed initialization is only logged; the play attempt below still runs.
                if (bValue == false)
                {
                    Util.PrintDebug("CTMFSessLibrary initialization fail");
                }
            }
            if (System.IO.File.Exists(AFileTest))
            {
                if (!CTMFSessCtrl.CTMFPlayFile(AFileTest))
                {
                    SpeakerTestCompleted();
                }
            }
            else
            {
                // A missing file shows the resource error text with the application title before
                // the test is ended.
                MessageBox.Show(MeltazoUtil.GetResourceString("resStrErrMissingComp"),
                    App.AppTitle);
                SpeakerTestCompleted();
                return;
            }
        }

        // enable related speaker button and then play their testing files
        public void TestOneSpeaker(uint ASpeaker)
        {
            // Calibration mode leaves the orbs clickable during playback, which is why its click
            // path sets ContinueTest to report activity.
            if (CurrentSpeakerTestMode != SpeakerTestModeID.SpeakerCalibrationTest)
                this.EnableSpeakerControls(false);

            string ATestFile = "";
            switch (ASpeaker)
            {
                case (uint)SpeakerLocationID.SpeakerFL: ATestFile = FLeftTestFile; break;

                case (uint)SpeakerLocationID.SpeakerFR: ATestFile = FRightTestFile; break;

                case (uint)SpeakerLocationID.SpeakerFC: ATestFile = FCenterTestFile; break;

                case (uint)SpeakerLocationID.SpeakerLFE: ATestFile = LFETestFile; break;

                // In pseudo 7.1 the side channel plays the rear file for the same side.
                case (uint)SpeakerLocationID.SpeakerSL: if (Pseudo71)
                                    ATestFile = RLeftTestFile;
                                else
                                    ATestFile = SLeftTestFile;

                                break;

                case (uint)SpeakerLocationID.SpeakerSR: if (Pseudo71)
                                    ATestFile = RRightTestFile;
                                else
                                    ATestFile = SRightTestFile;

                                break;

                case (uint)SpeakerLocationID.SpeakerRL: ATestFile = RLeftTestFile; break;

                case (uint)SpeakerLocationID.SpeakerRR: ATestFile = RRightTestFile; break;

                case (uint)SpeakerLocationID.SpeakerRC: ATestFile = RCenterTestFile; break;
            }

            // An ID with no case here leaves the name empty, so nothing is played and no status is
            // raised.
            if (ATestFile != "") PlayTestFile(ATestFile);
        }
        
        // enable related speaker buttons and then play their testing file
        private void TestMultipleSpeakers(PolarityTestModeID ATestModeID)
        {
            string ATestFile = "";

            switch (ATestModeID)
            {
                case PolarityTestModeID.PolarityTestFrontPair:  ATestFile = PolarityTestFLFR;
                                                                this.EnableSpeakers(true,true,false,false,false,false);
                                            break;

                case PolarityTestModeID.PolarityTestRearPair:   ATestFile = PolarityTestRLRR;
                                                                this.EnableSpeakers(false,false,true,true,false,false);
                                            break;

                case PolarityTestModeID.PolarityTestFrontRearPair:  ATestFile = PolarityTestFLFRRLRR;
                                                                    this.EnableSpeakers(true,true,true,true,false,false);
                                            break;

                case PolarityTestModeID.PolarityTestFrontCenter:    ATestFile = PolarityTestFLFRFC;
                                                                    this.EnableSpeakers(true,true,false,false,true,false);                             
                                            break;

                case PolarityTestModeID.PolarityTestSubwoofer:  ATestFile = PolarityTestFLFRLFE;
                                                                this.EnableSpeakers(true,true,false,false,false,true);
                                            break;
            }
            // Stored even when no file matched, so RunSpeakersTest replays whatever mode was
            // requested last.
            CurrentPolarityTestModeID = ATestModeID;
            if (ATestFile != "") PlayTestFile(ATestFile);
        }

        /// <summary>
        /// Same lookup as TestOneSpeaker plus the demo and noise IDs. Playback follows the same
        /// inline steps as PlayTestFile, and the orbs are always locked, calibration mode included.
        /// </summary>
        public void TestOneSpeakerContinuous(uint ASpeaker)
        {
            this.EnableSpeakerControls(false);

            string ATestFile = "";
            SpeakerLocationID ASpkID = (SpeakerLocationID)ASpeaker;
            switch (ASpkID)
            {
                case SpeakerLocationID.SpeakerFL: ATestFile = FLeftTestFile; break;
                case SpeakerLocationID.SpeakerFR: ATestFile = FRightTestFile; break;
                case SpeakerLocationID.SpeakerFC: ATestFile = FCenterTestFile; break;
                case SpeakerLocationID.SpeakerLFE: ATestFile = LFETestFile; break;
                case SpeakerLocationID.SpeakerSL: if (Pseudo71)
                                                      ATestFile = RLeftTestFile;
                                                  else
                                                      ATestFile = SLeftTestFile;
                                                  break;
                case SpeakerLocationID.SpeakerSR: if (Pseudo71)
                                                      ATestFile = RRightTestFile;
                                                  else
                                                      ATestFile = SRightTestFile;
                                                  break;
                case SpeakerLocationID.SpeakerRL: ATestFile = RLeftTestFile; break;
                case SpeakerLocationID.SpeakerRR: ATestFile = RRightTestFile; break;
                case SpeakerLocationID.SpeakerRC: ATestFile = RCenterTestFile; break;

                case SpeakerLocationID.SpeakerDEMO: ATestFile = DemoTestFile; break;
                case SpeakerLocationID.SpeakerDEMO7Point1ch: ATestFile = Demo71TestFile; break;
                case SpeakerLocationID.SpeakerNoiceFL: ATestFile = NoiceFLTestFile; break;
                case SpeakerLocationID.SpeakerNoiceFR: ATestFile = NoiceFRTestFile; break;
                case SpeakerLocationID.SpeakerNoiceFCtr: ATestFile = NoiceFCtrTestFile; break;
                case SpeakerLocationID.SpeakerNoiceSL: ATestFile = NoiceSLTestFile; break;
                case SpeakerLocationID.SpeakerNoiceSR: ATestFile = NoiceSRTestFile; break;
                case SpeakerLocationID.SpeakerNoiceRL: ATestFile = NoiceRLTestFile; break;
                case SpeakerLocationID.SpeakerNoiceRR: ATestFile = NoiceRRTestFile; break;
                case SpeakerLocationID.SpeakerNoiceSubWoofer: ATestFile = NoiceSubWooferTestFile; break;
            }
            // An unknown ID leaves the name empty, so the path becomes the folder itself.
            // File.Exists returns false for a directory, so the missing-component message is shown
            // and the test completes.
            ATestFile = System.IO.Path.Combine(TestFileFolder, ATestFile);

            IntPtr Handler;
            if (!CTMFSessCtrl.CTMFHasInitialize())
            {
                Handler = new WindowInteropHelper(Application.Current.MainWindow).Handle;
                bool bValue = CTMFSessCtrl.CTMFSessInitialize(Handler, _SpeakerEndpointID, CTMFSessionCallback);
                if (bValue == false)
                {
                    Util.PrintDebug("CTMFSessLibrary initialization fail");
                }
            }

            if (System.IO.File.Exists(ATestFile))
            {
                if (!CTMFSessCtrl.CTMFPlayFile(ATestFile))
                {
                    SpeakerTestCompleted();
                }
            }
            else
            {
                MessageBox.Show(MeltazoUtil.GetResourceString("resStrErrMissingComp"),
                    App.AppTitle);
                SpeakerTestCompleted();
                return;
            }

        }


        /// <summary>
        /// Maps session messages to test state. Started raises the Started status. Ended either
        /// starts the next file or completes the test. Paused, stopped and device removed all
        /// complete it. Any other message is ignored, and 0 is always returned.
        /// </summary>
        private int OnCTMFSessionCallback(CTMFSESSIONPROCMSG msgCTMFSessionProc, int lParam, int lparamUserData)
        {
            switch (msgCTMFSessionProc)
            {
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStarted:
                    {
                        this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestStarted);
                        break;
                    }
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionEnded:
                    {
                        // A false return means there is nothing more to play, so the orb is
                        // unchecked and the Ended status is raised.
                        if (!this.RunSpeakersTest())
                        {
                            this.SpeakerTestCompleted();
                        }
                        break;
                    }
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionPaused:
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MESessionStopped:
                case CTMFSESSIONPROCMSG.CTMFSESSIONPROCMSG_MEAudioSessionDeviceRemoved:
                    this.SpeakerTestCompleted(); break;
            }
            return 0;
        }

        /// <summary>
        /// Common end of every run: it unchecks and forgets the current orb, clears ContinueTest
        /// and raises Ended.
        /// </summary>
        private void SpeakerTestCompleted()
        {
            if (this.CurrentSpkButton != null)
            {
                this.CurrentSpkButton.IsChecked = false;
                this.CurrentSpkButton = null;
            }
            this.ContinueTest = false;
            this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestEnded);
            
            // Polarity mode keeps the orbs locked after a file; StopPolarityTest or a change of
            // mode unlocks them.
            if(CurrentSpeakerTestMode != SpeakerTestModeID.SpeakerPolarityTest)
                this.EnableSpeakerControls(true);
        }


        /// <summary>
        /// The null check lets the control run with no listener attached.
        /// </summary>
        private void SetSpeakerTestStatus(SpeakerTestStatusID AID)
        {
            if (this.SpeakerTestStatusChanged != null)
                this.SpeakerTestStatusChanged(AID);
        }


        /// <summary>
        /// Locks or unlocks the orbs by turning off hit testing on gridMain and removing them from
        /// tab order. IsEnabled on the buttons is left alone, since EnableSpeakers owns it in
        /// polarity mode.
        /// </summary>
        private void EnableSpeakerControls(bool AEnable)
        {
            if(CurrentSpeakerTestMode != SpeakerTestModeID.SpeakerPolarityTest)
                this.IsTesting = !AEnable;

            // disable all speaker's ToggleButtons
            this.gridMain.IsHitTestVisible = AEnable;
            // Hit testing blocks only the mouse, so each orb's tab stop is switched as well to
            // keep keyboard focus off them.
            this.btnSpkFL.IsTabStop  = AEnable;
            this.btnSpkFR.IsTabStop  = AEnable;
            this.btnSpkCtr.IsTabStop = AEnable;
            this.btnSpkSub.IsTabStop = AEnable;
            this.btnSpkSL.IsTabStop  = AEnable;
            this.btnSpkSR.IsTabStop  = AEnable;
            this.btnSpkRL.IsTabStop  = AEnable;
            this.btnSpkRR.IsTabStop  = AEnable;
            this.btnSpkBC.IsTabStop  = AEnable;
        }

        //----------------------------------
        // click handler for speaker buttons 
        //----------------------------------
        private void btnSpeaker_Click(object sender, RoutedEventArgs e)
        {
            // In polarity mode the click returns before any test state changes, so the orbs only
            // show what PolarityTestUpdate sets.
            if (sender is ToggleButton)
            {
                ToggleButton AButton = sender as ToggleButton;

                //  ignore white color balls if polarity test
                if (CurrentSpeakerTestMode == SpeakerTestModeID.SpeakerPolarityTest)
                    return;

                // Checking an orb unchecks the previous one and plays this orb's file once.
                // Unchecking the playing orb stops the test.
                if (AButton.IsChecked == true)
                {
                    if (this.CurrentSpkButton != null) 
                        this.CurrentSpkButton.IsChecked = false;
                    
                    this.CurrentSpkButton = AButton;

                    try
                    {
                        // An exception from this cast or from starting the file is swallowed,
                        // leaving the orb checked with no status after Ready.
                        uint ASpkID = (uint)AButton.Tag;
                        this.SetSpeakerTestStatus(SpeakerTestStatusID.SpeakerTestReady);
                        // Cleared so that in calibration mode RunSpeakersTest stops after this
                        // single file.
                        this.IsSpeakerTest = false; 
                        SpkButtonClickedIndex = ASpkID;
                        SpkButtonClicked = AButton;
                        this.CurrentSpkIndex = ASpkID;

                        // Calibration mode does not lock the orbs, so IsTesting stays false;
                        // setting ContinueTest makes SpeakerTesting report the playback.
                        if (CurrentSpeakerTestMode == SpeakerTestModeID.SpeakerCalibrationTest)
                            ContinueTest = true;   
                        
                        this.TestOneSpeaker(ASpkID);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Unchecking the playing orb clears ContinueTest before the stop, so in
                    // general mode the ended or stopped message completes the test instead of
                    // advancing.
                    this.StopSpeakersTest();
                }
            }
        }

        /// <summary>
        /// Works only in polarity mode, where it sets an orb's checked state to bInvert. Only FL,
        /// FR, FC, LFE, RL and RR are handled; other IDs are ignored.
        /// </summary>
        public void PolarityTestUpdate(uint uSpeaker, bool bInvert)
        {
            if (CurrentSpeakerTestMode == SpeakerTestModeID.SpeakerPolarityTest)
            {
                switch (uSpeaker)
                {
                    case (uint)SpeakerLocationID.SpeakerFL: btnSpkFL.IsChecked = bInvert; break;
                    case (uint)SpeakerLocationID.SpeakerFR: btnSpkFR.IsChecked = bInvert; break;
                    case (uint)SpeakerLocationID.SpeakerFC: btnSpkCtr.IsChecked = bInvert; break;
                    case (uint)SpeakerLocationID.SpeakerLFE: btnSpkSub.IsChecked = bInvert; break;
                    case (uint)SpeakerLocationID.SpeakerRL: btnSpkRL.IsChecked = bInvert; break;
                    case (uint)SpeakerLocationID.SpeakerRR: btnSpkRR.IsChecked = bInvert; break;
                }
            }
        }


        /// <summary>
        /// Covers six orbs in the order FL, FR, RL, RR, FC, LFE. The side orbs and the rear centre
        /// orb are never enabled or disabled here.
        /// </summary>
        private void EnableSpeakers(bool bSpkFL, bool bSpkFR, bool bSpkRL, bool bSpkRR, bool bSpkFC, bool bSpkLFE)
        {
            this.btnSpkFL.IsEnabled = bSpkFL;
            this.btnSpkFR.IsEnabled = bSpkFR;
            this.btnSpkRL.IsEnabled = bSpkRL;
            this.btnSpkRR.IsEnabled = bSpkRR;
            this.btnSpkCtr.IsEnabled = bSpkFC;
            this.btnSpkSub.IsEnabled = bSpkLFE;
        }
    }

}
