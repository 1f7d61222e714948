using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound for sub IDs. At 255 every valid ID still fits in a single byte, so a value
        /// above this cannot be narrowed to a byte without loss.
        /// </summary>
        const uint nMaxSubID = 255;
        /// <summary>
        /// Static, so the value is shared by every instance of this page rather than kept per page.
        /// </summary>
        private static uint _SourceB;
        /// <summary>
        /// Static like _SourceB, so creating a second page sees and overwrites the same value.
        /// </summary>
        private static uint _SourceA;

        private HIDControl hidCtrl;
        private MainWindow mainWin;

        // Indicates whether we should update the UI members or not
        private bool bUpdateUI = false;
        /// <summary>
        /// Stays false until the page has finished loading. Handlers that fire during construction
        /// can test it to skip early events.
        /// </summary>
        private bool bPageReady = false;

        // Lighting menu settings
        private int pattern;
        /// <summary>
        /// Unsigned, so it can never hold a negative speed. Subtracting past zero wraps to a very
        /// large value instead of going below zero.
        /// </summary>
        public uint TimeSpeed;
        /// <summary>
        /// Defaults to false, so speed starts in its normal direction until something sets this
        /// flag.
        /// </summary>
        private bool bReverseSpeed = false;
        private ActivePattenIndex activePatternindex;

        /// <summary>
        /// An ObservableCollection raises change notifications on every add and remove, so a bound
        /// list refreshes without being reset.
        /// </summary>
        private ObservableCollection<Task> tasks;
        /// <summary>
        /// Notifies bindings of changes in the same way as tasks.
        /// </summary>
        private ObservableCollection<Task1> keyZoneListBox;
        /// <summary>
        /// Public, so code outside the page can replace or edit the list directly.
        /// </summary>
        public List<LEDPresetInfo> listLEDProfiles;
        private Default df;

        private Task1 selectedProfile;
        /// <summary>
        /// Starts false, so nothing personal is saved until a change sets this flag.
        /// </summary>
        private bool bNeedToSavePersonal = false;
        /// <summary>
        /// Starts at zero on every new page instance.
        /// </summary>
        private int LoadingCount = 0;
        /// <summary>
        /// Declared with new, so this event hides the one inherited from MeltazoPage. Because the
        /// class lists INotifyPropertyChanged again, bindings that go through the interface use
        /// this event. Code that holds the page as an MeltazoPage subscribes to the hidden base
        /// event instead, and never hears what is raised here.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private string CurrentPersonalImage;
        /// <summary>
        /// Nullable, so it has three states. Null stays distinct from false, and a check must not
        /// treat the two as equal.
        /// </summary>
        private bool? dialogResult = false;
        private bool bSetIndividualKeys;

        /// <summary>
        /// Period in milliseconds. The default of 1000 is one second per cycle, and 500 would be
        /// two cycles per second.
        /// </summary>
        private int nPeriodTimePulsateInMS = 1000;

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, through that thread's
        /// message loop. Handlers can therefore touch WPF elements without marshalling, but a long
        /// handler stalls the UI.
        /// </summary>
        private System.Windows.Forms.Timer NotifyCosmicTimer;
        /// <summary>
        /// Raises Tick on the UI thread in the same way as NotifyCosmicTimer.
        /// </summary>
        private System.Windows.Forms.Timer NotifybouncingTimer;
        /// <summary>
        /// Starts at zero for each new page instance.
        /// </summary>
        private int countbouncing = 0;

        /// <summary>
        /// The internal fields from here down are filled from the named elements in the page's XAML
        /// when the markup is loaded. Before that they are null, so code that runs earlier must not
        /// touch them.
        /// </summary>
        internal KeyboardLightingMenuPage LightingMenuPg;
        internal Grid gridLighting;
        internal Label lblLightingTitle;
        internal TextBlock lblProfileName;
        internal CheckBox cbLEDONOF;
        internal Rectangle rectCoverMultibandSL4;
        internal Rectangle rectCoverMultibandSL3;
        internal ListBox listBox;
        internal Rectangle rectCoverMultibandSL1;
        internal Button btnAddProfile;
        internal Rectangle rectCoverMultibandSL2;
        internal ListBox listBox1;
        internal Grid LEDPanel;
        internal Label lblAudioTitle;
        internal Rectangle rectCoverMultibandkey1;
        internal Rectangle rectCoverMultibandkey2;
        internal ListBox listBoxKeyZone;
        internal Image ProfileImgae2;
        /// <summary>
        /// Keys on the on-screen map come in S_, C_ and unprefixed Path fields that share one key
        /// name. Code that maps a key name to its element has to use the matching prefix.
        /// </summary>
        internal Path S_CTKEYBOARD_LEDIndex_2;
        internal Path C_CTKEYBOARD_LEDIndex_2;
        internal Path S_CTKEYBOARD_LEDIndex_3;
        internal Path C_CTKEYBOARD_LEDIndex_3;
        internal Path S_CTKEYBOARD_LEDIndex_F2;
        internal Path C_CTKEYBOARD_LEDIndex_F2;
        internal Path S_CTKEYBOARD_LEDIndex_4;
        internal Path C_CTKEYBOARD_LEDIndex_4;
        internal Path S_CTKEYBOARD_LEDIndex_F3;
        internal Path C_CTKEYBOARD_LEDIndex_F3;
        internal Path S_CTKEYBOARD_LEDIndex_1;
        internal Path C_CTKEYBOARD_LEDIndex_1;
        internal Path S_CTKEYBOARD_LEDIndex_F1;
        internal Path C_CTKEYBOARD_LEDIndex_F1;
        internal Path S_CTKEYBOARD_LEDIndex_Tab;
        internal Path C_CTKEYBOARD_LEDIndex_Tab;
        internal Path S_CTKEYBOARD_LEDIndex_F4;
        internal Path C_CTKEYBOARD_LEDIndex_F4;
        internal Path S_CTKEYBOARD_LEDIndex_Esc;
        internal Path C_CTKEYBOARD_LEDIndex_Esc;
        internal Path S_CTKEYBOARD_LEDIndex_F6;
        internal Path C_CTKEYBOARD_LEDIndex_F6;
        internal Path S_CTKEYBOARD_LEDIndex_8;
        internal Path C_CTKEYBOARD_LEDIndex_8;
        internal Path S_CTKEYBOARD_LEDIndex_F7;
        internal Path C_CTKEYBOARD_LEDIndex_F7;
        internal Path S_CTKEYBOARD_LEDIndex_CapsLock;
        internal Path C_CTKEYBOARD_LEDIndex_CapsLock;
        internal Path S_CTKEYBOARD_LEDIndex_F5;
        internal Path C_CTKEYBOARD_LEDIndex_F5;
        internal Path S_CTKEYBOARD_LEDIndex_6;
        internal Path C_CTKEYBOARD_LEDIndex_6;
        internal Path S_CTKEYBOARD_LEDIndex_5;
        internal Path C_CTKEYBOARD_LEDIndex_5;
        internal Path S_CTKEYBOARD_LEDIndex_7;
        internal Path C_CTKEYBOARD_LEDIndex_7;
        internal Path S_CTKEYBOARD_LEDIndex_Insert;
        internal Path C_CTKEYBOARD_LEDIndex_Insert;
        internal Path S_CTKEYBOARD_LEDIndex_Menu;
        internal Path C_CTKEYBOARD_LEDIndex_Menu;
        internal Path S_CTKEYBOARD_LEDIndex_RightShift;
        internal Path C_CTKEYBOARD_LEDIndex_RightShift;
        internal Path S_CTKEYBOARD_LEDIndex_LeftShift;
        internal Path C_CTKEYBOARD_LEDIndex_LeftShift;
        internal Path S_CTKEYBOARD_LEDIndex_ForwardSlash;
        internal Path C_CTKEYBOARD_LEDIndex_ForwardSlash;
        internal Path S_CTKEYBOARD_LEDIndex_Fn;
        internal Path C_CTKEYBOARD_LEDIndex_Fn;
        internal Path S_CTKEYBOARD_LEDIndex_Delete;
        internal Path C_CTKEYBOARD_LEDIndex_Delete;
        internal Path S_CTKEYBOARD_LEDIndex_9;
        internal Path C_CTKEYBOARD_LEDIndex_9;
        internal Path S_CTKEYBOARD_LEDIndex_RightCtrl;
        internal Path C_CTKEYBOARD_LEDIndex_RightCtrl;
        internal Path S_CTKEYBOARD_LEDIndex_LeftArrow;
        internal Path C_CTKEYBOARD_LEDIndex_LeftArrow;
        internal Path S_CTKEYBOARD_LEDIndex_RightAlt;
        internal Path C_CTKEYBOARD_LEDIndex_RightAlt;
        internal Path S_CTKEYBOARD_LEDIndex_M1;
        internal Path C_CTKEYBOARD_LEDIndex_M1;
        internal Path S_CTKEYBOARD_LEDIndex_M2;
        internal Path C_CTKEYBOARD_LEDIndex_M2;
        internal Path S_CTKEYBOARD_LEDIndex_M3;
        internal Path C_CTKEYBOARD_LEDIndex_M3;
        internal Path S_CTKEYBOARD_LEDIndex_M5;
        internal Path C_CTKEYBOARD_LEDIndex_M5;
        internal Path S_CTKEYBOARD_LEDIndex_M4;
        internal Path C_CTKEYBOARD_LEDIndex_M4;
        internal Path S_CTKEYBOARD_LEDIndex_LeftCtrl;
        internal Path C_CTKEYBOARD_LEDIndex_LeftCtrl;
        internal Path S_CTKEYBOARD_LEDIndex_Z;
        internal Path C_CTKEYBOARD_LEDIndex_Z;
        internal Path S_CTKEYBOARD_LEDIndex_LeftWindows;
        internal Path C_CTKEYBOARD_LEDIndex_LeftWindows;
        internal Path S_CTKEYBOARD_LEDIndex_X;
        internal Path C_CTKEYBOARD_LEDIndex_X;
        internal Path S_CTKEYBOARD_LEDIndex_Space;
        internal Path C_CTKEYBOARD_LEDIndex_Space;
        internal Path S_CTKEYBOARD_LEDIndex_LeftAlt;
        internal Path C_CTKEYBOARD_LEDIndex_LeftAlt;
        internal Path S_CTKEYBOARD_LEDIndex_Comma;
        internal Path C_CTKEYBOARD_LEDIndex_Comma;
        internal Path S_CTKEYBOARD_LEDIndex_BackQuote;
        internal Path C_CTKEYBOARD_LEDIndex_BackQuote;
        internal Path S_CTKEYBOARD_LEDIndex_T;
        internal Path C_CTKEYBOARD_LEDIndex_T;
        internal Path S_CTKEYBOARD_LEDIndex_G;
        internal Path C_CTKEYBOARD_LEDIndex_G;
        internal Path S_CTKEYBOARD_LEDIndex_V;
        internal Path C_CTKEYBOARD_LEDIndex_V;
        internal Path S_CTKEYBOARD_LEDIndex_F;
        internal Path C_CTKEYBOARD_LEDIndex_F;
        internal Path S_CTKEYBOARD_LEDIndex_C;
        internal Path C_CTKEYBOARD_LEDIndex_C;
        internal Path S_CTKEYBOARD_LEDIndex_R;
        internal Path C_CTKEYBOARD_LEDIndex_R;
        internal Path S_CTKEYBOARD_LEDIndex_H;
        internal Path C_CTKEYBOARD_LEDIndex_H;
        internal Path S_CTKEYBOARD_LEDIndex_U;
        internal Path C_CTKEYBOARD_LEDIndex_U;
        internal Path S_CTKEYBOARD_LEDIndex_D;
        internal Path C_CTKEYBOARD_LEDIndex_D;
        internal Path S_CTKEYBOARD_LEDIndex_J;
        internal Path C_CTKEYBOARD_LEDIndex_J;
        internal Path S_CTKEYBOARD_LEDIndex_Y;
        internal Path C_CTKEYBOARD_LEDIndex_Y;
        internal Path S_CTKEYBOARD_LEDIndex_B;
        internal Path C_CTKEYBOARD_LEDIndex_B;
        internal Path S_CTKEYBOARD_LEDIndex_N;
        internal Path C_CTKEYBOARD_LEDIndex_N;
        internal Path S_CTKEYBOARD_LEDIndex_Pad1;
        internal Path C_CTKEYBOARD_LEDIndex_Pad1;
        internal Path S_CTKEYBOARD_LEDIndex_PadNumLock;
        internal Path C_CTKEYBOARD_LEDIndex_PadNumLock;
        internal Path S_CTKEYBOARD_LEDIndex_Pad7;
        internal Path C_CTKEYBOARD_LEDIndex_Pad7;
        internal Path S_CTKEYBOARD_LEDIndex_A;
        internal Path C_CTKEYBOARD_LEDIndex_A;
        internal Path S_CTKEYBOARD_LEDIndex_E;
        internal Path C_CTKEYBOARD_LEDIndex_E;
        internal Path S_CTKEYBOARD_LEDIndex_W;
        internal Path C_CTKEYBOARD_LEDIndex_W;
        internal Path S_CTKEYBOARD_LEDIndex_S;
        internal Path C_CTKEYBOARD_LEDIndex_S;
        internal Path S_CTKEYBOARD_LEDIndex_Q;
        internal Path C_CTKEYBOARD_LEDIndex_Q;
        internal Path S_CTKEYBOARD_LEDIndex_Pad4;
        internal Path C_CTKEYBOARD_LEDIndex_Pad4;
        internal Path S_CTKEYBOARD_LEDIndex_F10;
        internal Path C_CTKEYBOARD_LEDIndex_F10;
        internal Path S_CTKEYBOARD_LEDIndex_Minus;
        internal Path C_CTKEYBOARD_LEDIndex_Minus;
        internal Path S_CTKEYBOARD_LEDIndex_F11;
        internal Path C_CTKEYBOARD_LEDIndex_F11;
        internal Path S_CTKEYBOARD_LEDIndex_Backspace;
        internal Path C_CTKEYBOARD_LEDIndex_Backspace;
        internal Path S_CTKEYBOARD_LEDIndex_Equal;
        internal Path C_CTKEYBOARD_LEDIndex_Equal;
        internal Path S_CTKEYBOARD_LEDIndex_F12;
        internal Path C_CTKEYBOARD_LEDIndex_F12;
        internal Path S_CTKEYBOARD_LEDIndex_F8;
        internal Path C_CTKEYBOARD_LEDIndex_F8;
        internal Path S_CTKEYBOARD_LEDIndex_0;
        internal Path C_CTKEYBOARD_LEDIndex_0;
        internal Path S_CTKEYBOARD_LEDIndex_I;
        internal Path C_CTKEYBOARD_LEDIndex_I;
        internal Path S_CTKEYBOARD_LEDIndex_F9;
        internal Path C_CTKEYBOARD_LEDIndex_F9;
        internal Path S_CTKEYBOARD_LEDIndex_BackSlash;
        internal Path C_CTKEYBOARD_LEDIndex_BackSlash;
        internal Path S_CTKEYBOARD_LEDIndex_P;
        internal Path C_CTKEYBOARD_LEDIndex_P;
        internal Path S_CTKEYBOARD_LEDIndex_O;
        internal Path C_CTKEYBOARD_LEDIndex_O;
        internal Path S_CTKEYBOARD_LEDIndex_M;
        internal Path C_CTKEYBOARD_LEDIndex_M;
        internal Path S_CTKEYBOARD_LEDIndex_K;
        internal Path C_CTKEYBOARD_LEDIndex_K;
        internal Path S_CTKEYBOARD_LEDIndex_L;
        internal Path C_CTKEYBOARD_LEDIndex_L;
        internal Path S_CTKEYBOARD_LEDIndex_Apostrophe;
        internal Path C_CTKEYBOARD_LEDIndex_Apostrophe;
        internal Path S_CTKEYBOARD_LEDIndex_ClosedBracket;
        internal Path C_CTKEYBOARD_LEDIndex_ClosedBracket;
        internal Path S_CTKEYBOARD_LEDIndex_Enter;
        internal Path C_CTKEYBOARD_LEDIndex_Enter;
        internal Path S_CTKEYBOARD_LEDIndex_Semicolon;
        internal Path C_CTKEYBOARD_LEDIndex_Semicolon;
        internal Path S_CTKEYBOARD_LEDIndex_Fullstop;
        internal Path C_CTKEYBOARD_LEDIndex_Fullstop;
        internal Path S_CTKEYBOARD_LEDIndex_OpenBracket;
        internal Path C_CTKEYBOARD_LEDIndex_OpenBracket;
        internal Path S_CTKEYBOARD_LEDIndex_PadMinus;
        internal Path C_CTKEYBOARD_LEDIndex_PadMinus;
        internal Path S_CTKEYBOARD_LEDIndex_Pad5;
        internal Path C_CTKEYBOARD_LEDIndex_Pad5;
        internal Path S_CTKEYBOARD_LEDIndex_PageUp;
        internal Path C_CTKEYBOARD_LEDIndex_PageUp;
        internal Path S_CTKEYBOARD_LEDIndex_Pause;
        internal Path C_CTKEYBOARD_LEDIndex_Pause;
        internal Path S_CTKEYBOARD_LEDIndex_Pad0;
        internal Path C_CTKEYBOARD_LEDIndex_Pad0;
        internal Path S_CTKEYBOARD_LEDIndex_Pad2;
        internal Path C_CTKEYBOARD_LEDIndex_Pad2;
        internal Path S_CTKEYBOARD_LEDIndex_Home;
        internal Path C_CTKEYBOARD_LEDIndex_Home;
        internal Path S_CTKEYBOARD_LEDIndex_ScrollLock;
        internal Path C_CTKEYBOARD_LEDIndex_ScrollLock;
        internal Path S_CTKEYBOARD_LEDIndex_RightArrow;
        internal Path C_CTKEYBOARD_LEDIndex_RightArrow;
        internal Path S_CTKEYBOARD_LEDIndex_PageDown;
        internal Path C_CTKEYBOARD_LEDIndex_PageDown;
        internal Path S_CTKEYBOARD_LEDIndex_Pad3;
        internal Path C_CTKEYBOARD_LEDIndex_Pad3;
        internal Path S_CTKEYBOARD_LEDIndex_Pad9;
        internal Path C_CTKEYBOARD_LEDIndex_Pad9;
        internal Path S_CTKEYBOARD_LEDIndex_Pad6;
        internal Path C_CTKEYBOARD_LEDIndex_Pad6;
        internal Path S_CTKEYBOARD_LEDIndex_PadPlus;
        internal Path C_CTKEYBOARD_LEDIndex_PadPlus;
        internal Path S_CTKEYBOARD_LEDIndex_PadEnter;
        internal Path C_CTKEYBOARD_LEDIndex_PadEnter;
        internal Path S_CTKEYBOARD_LEDIndex_PadAsterisk;
        internal Path C_CTKEYBOARD_LEDIndex_PadAsterisk;
        internal Path S_CTKEYBOARD_LEDIndex_Pad8;
        internal Path C_CTKEYBOARD_LEDIndex_Pad8;
        internal Path S_CTKEYBOARD_LEDIndex_PadForwardSlash;
        internal Path C_CTKEYBOARD_LEDIndex_PadForwardSlash;
        internal Path S_CTKEYBOARD_LEDIndex_End;
        internal Path C_CTKEYBOARD_LEDIndex_End;
        internal Path S_CTKEYBOARD_LEDIndex_PadFullstop;
        internal Path C_CTKEYBOARD_LEDIndex_PadFullstop;
        internal Path S_CTKEYBOARD_LEDIndex_DownArrow;
        internal Path C_CTKEYBOARD_LEDIndex_DownArrow;
        internal Path S_CTKEYBOARD_LEDIndex_PrintScreen;
        internal Path C_CTKEYBOARD_LEDIndex_PrintScreen;
        internal Path S_CTKEYBOARD_LEDIndex_UpArrow;
        internal Path C_CTKEYBOARD_LEDIndex_UpArrow;
        /// <summary>
        /// Logo has only an S_ path and an unprefixed path, with no C_ counterpart. A loop over the
        /// C_ paths of every key will not find one for Logo.
        /// </summary>
        internal Path S_CTKEYBOARD_LEDIndex_Logo;
        /// <summary>
        /// From here on come the unprefixed key paths, one per key name used above.
        /// </summary>
        internal Path CTKEYBOARD_LEDIndex_M2;
        internal Path CTKEYBOARD_LEDIndex_M3;
        internal Path CTKEYBOARD_LEDIndex_M4;
        internal Path CTKEYBOARD_LEDIndex_M5;
        internal Path CTKEYBOARD_LEDIndex_M1;
        internal Path CTKEYBOARD_LEDIndex_BackQuote;
        internal Path CTKEYBOARD_LEDIndex_1;
        internal Path CTKEYBOARD_LEDIndex_2;
        internal Path CTKEYBOARD_LEDIndex_3;
        internal Path CTKEYBOARD_LEDIndex_4;
        internal Path CTKEYBOARD_LEDIndex_F1;
        internal Path CTKEYBOARD_LEDIndex_Esc;
        internal Path CTKEYBOARD_LEDIndex_F2;
        internal Path CTKEYBOARD_LEDIndex_F3;
        internal Path CTKEYBOARD_LEDIndex_F4;
        internal Path CTKEYBOARD_LEDIndex_F5;
        internal Path CTKEYBOARD_LEDIndex_F6;
        internal Path CTKEYBOARD_LEDIndex_F7;
        internal Path CTKEYBOARD_LEDIndex_F8;
        internal Path CTKEYBOARD_LEDIndex_F9;
        internal Path CTKEYBOARD_LEDIndex_F10;
        internal Path CTKEYBOARD_LEDIndex_F11;
        internal Path CTKEYBOARD_LEDIndex_F12;
        internal Path CTKEYBOARD_LEDIndex_5;
        internal Path CTKEYBOARD_LEDIndex_6;
        internal Path CTKEYBOARD_LEDIndex_7;
        internal Path CTKEYBOARD_LEDIndex_8;
        internal Path CTKEYBOARD_LEDIndex_9;
        internal Path CTKEYBOARD_LEDIndex_0;
        internal Path CTKEYBOARD_LEDIndex_Minus;
        internal Path CTKEYBOARD_LEDIndex_Equal;
        internal Path CTKEYBOARD_LEDIndex_Insert;
        internal Path CTKEYBOARD_LEDIndex_Home;
        internal Path CTKEYBOARD_LEDIndex_PageUp;
        internal Path CTKEYBOARD_LEDIndex_PrintScreen;
        internal Path CTKEYBOARD_LEDIndex_ScrollLock;
        internal Path CTKEYBOARD_LEDIndex_Pause;
        internal Path CTKEYBOARD_LEDIndex_Delete;
        internal Path CTKEYBOARD_LEDIndex_End;
        internal Path CTKEYBOARD_LEDIndex_PageDown;
        internal Path CTKEYBOARD_LEDIndex_LeftArrow;
        internal Path CTKEYBOARD_LEDIndex_DownArrow;
        internal Path CTKEYBOARD_LEDIndex_UpArrow;
        internal Path CTKEYBOARD_LEDIndex_RightArrow;
        internal Path CTKEYBOARD_LEDIndex_PadNumLock;
        internal Path CTKEYBOARD_LEDIndex_PadForwardSlash;
        internal Path CTKEYBOARD_LEDIndex_Pad7;
        internal Path CTKEYBOARD_LEDIndex_Pad8;
        internal Path CTKEYBOARD_LEDIndex_PadAsterisk;
        internal Path CTKEYBOARD_LEDIndex_Pad9;
        internal Path CTKEYBOARD_LEDIndex_Pad4;
        internal Path CTKEYBOARD_LEDIndex_Pad5;
        internal Path CTKEYBOARD_LEDIndex_Pad6;
        internal Path CTKEYBOARD_LEDIndex_Pad1;
        internal Path CTKEYBOARD_LEDIndex_Pad2;
        internal Path CTKEYBOARD_LEDIndex_Pad3;
        internal Path CTKEYBOARD_LEDIndex_PadFullstop;
        internal Path CTKEYBOARD_LEDIndex_Pad0;
        internal Path CTKEYBOARD_LEDIndex_PadMinus;
        internal Path CTKEYBOARD_LEDIndex_PadPlus;
        internal Path CTKEYBOARD_LEDIndex_PadEnter;
        internal Path CTKEYBOARD_LEDIndex_Backspace;
        internal Path CTKEYBOARD_LEDIndex_Tab;
        internal Path CTKEYBOARD_LEDIndex_LeftCtrl;
        internal Path CTKEYBOARD_LEDIndex_LeftShift;
        internal Path CTKEYBOARD_LEDIndex_LeftAlt;
        internal Path CTKEYBOARD_LEDIndex_Space;
        internal Path CTKEYBOARD_LEDIndex_RightAlt;
        internal Path CTKEYBOARD_LEDIndex_RightCtrl;
        internal Path CTKEYBOARD_LEDIndex_CapsLock;
        internal Path CTKEYBOARD_LEDIndex_Q;
        internal Path CTKEYBOARD_LEDIndex_W;
        internal Path CTKEYBOARD_LEDIndex_E;
        internal Path CTKEYBOARD_LEDIndex_R;
        internal Path CTKEYBOARD_LEDIndex_T;
        internal Path CTKEYBOARD_LEDIndex_Y;
        internal Path CTKEYBOARD_LEDIndex_U;
        internal Path CTKEYBOARD_LEDIndex_I;
        internal Path CTKEYBOARD_LEDIndex_O;
        internal Path CTKEYBOARD_LEDIndex_P;
        internal Path CTKEYBOARD_LEDIndex_OpenBracket;
        internal Path CTKEYBOARD_LEDIndex_A;
        internal Path CTKEYBOARD_LEDIndex_S;
        internal Path CTKEYBOARD_LEDIndex_D;
        internal Path CTKEYBOARD_LEDIndex_F;
        internal Path CTKEYBOARD_LEDIndex_G;
        internal Path CTKEYBOARD_LEDIndex_H;
        internal Path CTKEYBOARD_LEDIndex_J;
        internal Path CTKEYBOARD_LEDIndex_K;
        internal Path CTKEYBOARD_LEDIndex_L;
        internal Path CTKEYBOARD_LEDIndex_Semicolon;
        internal Path CTKEYBOARD_LEDIndex_Apostrophe;
        internal Path CTKEYBOARD_LEDIndex_Z;
        internal Path CTKEYBOARD_LEDIndex_LeftWindows;
        internal Path CTKEYBOARD_LEDIndex_X;
        internal Path CTKEYBOARD_LEDIndex_C;
        internal Path CTKEYBOARD_LEDIndex_V;
        internal Path CTKEYBOARD_LEDIndex_B;
        internal Path CTKEYBOARD_LEDIndex_N;
        internal Path CTKEYBOARD_LEDIndex_M;
        internal Path CTKEYBOARD_LEDIndex_Comma;
        internal Path CTKEYBOARD_LEDIndex_Fullstop;
        internal Path CTKEYBOARD_LEDIndex_ForwardSlash;
        internal Path CTKEYBOARD_LEDIndex_Fn;
        internal Path CTKEYBOARD_LEDIndex_Menu;
        internal Path CTKEYBOARD_LEDIndex_RightShift;
        internal Path CTKEYBOARD_LEDIndex_ClosedBracket;
        internal Path CTKEYBOARD_LEDIndex_BackSlash;
        internal Path CTKEYBOARD_LEDIndex_Enter;
        internal Path CTKEYBOARD_LEDIndex_Logo;
        /// <summary>
        /// This cover rectangle is separate from the numbered rectCoverMultiband fields declared
        /// earlier.
        /// </summary>
        internal Rectangle rectCoverMultiband;
        internal Grid LEDPanel1;
        internal Grid gridMotion;
        /// <summary>
        /// These pattern radio buttons match the effects the page offers: static, wave, cycle,
        /// pulse and aurora.
        /// </summary>
        internal RadioButton SoloPattern;
        internal RadioButton WavePattern;
        internal RadioButton CyclePattern;
        internal RadioButton PulsatePattern;
        internal RadioButton AuroraPattern;
        internal Grid gridIndividualMotion;
        internal TextBlock txtIndivMotion;
        internal Rectangle rectCoverIndivMotion;
        /// <summary>
        /// Individual-key pattern choices are kept apart from the global pattern buttons above.
        /// That way a single key can either use its own effect or follow the global one.
        /// </summary>
        internal RadioButton IndivSoloPattern;
        internal TextBlock IndivSoloPatternTxt;
        internal RadioButton IndivPulsatePattern;
        internal RadioButton IndivFollowGlobalPattern;
        internal Grid gridDirection;
        internal Grid WaveDirection;
        internal TextBlock txtDirection;
        /// <summary>
        /// Direction buttons inside WaveDirection. The plain-named set includes bounce options that
        /// the numbered set in DefaultDirection lacks.
        /// </summary>
        internal RadioButton RadioButton_LoopLeft;
        internal RadioButton RadioButton_LoopRight;
        internal RadioButton RadioButton_BounceLeft;
        internal RadioButton RadioButton_BounceRight;
        internal RadioButton RadioButton_LoopUp;
        internal RadioButton RadioButton_LoopDown;
        internal RadioButton RadioButton_Clockwise;
        internal RadioButton RadioButton_AntiClockwise;
        internal Grid DefaultDirection;
        internal Rectangle rectCoverDirection;
        /// <summary>
        /// The numbered direction buttons belong to DefaultDirection and have no bounce options.
        /// </summary>
        internal RadioButton RadioButton_LoopLeft1;
        internal RadioButton RadioButton_LoopRight1;
        internal RadioButton RadioButton_LoopUp1;
        internal RadioButton RadioButton_LoopDown1;
        internal RadioButton RadioButton_Clockwise1;
        internal RadioButton RadioButton_AntiClockwise1;
        internal Grid gridColor;
        internal Grid DefaultColor;
        /// <summary>
        /// Seven colour paths in DefaultColor, paired one for one with the seven grey paths in
        /// NoDefaultColor.
        /// </summary>
        internal Path rtlfill;
        internal Path rtlfill1;
        internal Path rtlfill2;
        internal Path rtlfill3;
        internal Path rtlfill4;
        internal Path rtlfill5;
        internal Path rtlfill6;
        internal Viewbox colorBlasterX;
        internal Path rtlfillBlasterX;
        internal Grid NoDefaultColor;
        /// <summary>
        /// Grey counterparts of the rtlfill paths above, held in a separate grid.
        /// </summary>
        internal Path rtlfillGrey;
        internal Path rtlfillGrey1;
        internal Path rtlfillGrey2;
        internal Path rtlfillGrey3;
        internal Path rtlfillGrey4;
        internal Path rtlfillGrey5;
        internal Path rtlfillGrey6;
        internal Grid SoloColor;
        internal Path rtlfillSolo;
        internal Grid gridSpeed;
        internal Grid gridCustom;
        internal Grid testingSpeed;
        internal Slider SldtestingSpeed;
        internal TextBlock SldtestingSpeedtext;
        internal Grid AuroraSpeed;
        /// <summary>
        /// The speed sliders are CircularSliderControlSPeed controls, not the standard WPF Slider
        /// used for SldtestingSpeed, so they do not share its Value and Minimum/Maximum handling.
        /// </summary>
        internal CircularSliderControlSPeed SldAuroraSpeed;
        internal Grid StaticSpeed;
        internal CircularSliderControlSPeed SldStaticSpeed;
    }
}
