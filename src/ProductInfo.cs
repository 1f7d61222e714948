/*
 * Holds the product configuration of the control panel as static state shared by the whole
 * process. LoadProductInfo reads a GUID from an INI-style .dat file beside the executable and maps
 * it to a MeltazoProductID. It then sets App.AppID and builds the supported-software bit mask.
 * SetApplicationVariables derives a set of boolean flags from that product ID, so it has to run
 * after LoadProductInfo for those flags to match the loaded product. The Support/Show/Is queries
 * answer feature and UI questions from the product ID, from those flags, or from a hardware ID
 * string compared against fixed constants. The remaining helpers map products and hardware IDs to
 * images, styles, theme names, update IDs and main-window background settings.
 */
using System;
using System.Linq.Expressions;
using System.IO;



namespace Meltazo
{
    /// <summary>
    /// Every member is static, so the class acts as one process-wide product context: all queries
    /// read the same MalProductID and flags, and changing them affects every caller.
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// Returned by GetLicenseID only when the product is HunterAnalog; every other product gets
        /// an empty string.
        /// </summary>
        private const string HALicenseID = "LICENSE_ID_PLACEHOLDER";

        /// <summary>
        /// GUID values that the Settings key of the .dat file can hold. LoadProductInfo matches
        /// only the ESeries, BlasterX and Ace2C ones; any other value, even one listed here, makes
        /// the load fail.
        /// </summary>
        private const string MalAppGUIDMORB = "B5596D00-E342-4957-9FED-74DD5308B433";
        private const string MalAppGUIDSaturn = "53ACE671-9A2A-44B3-A00F-061B5D2F7895";
        private const string MalAppGUIDSaturnSBX = "818682E3-C06D-407B-A420-30D852995962";
        private const string MalAppGUIDMercury = "CE445A55-295B-406C-B311-E61CEA2E270A";
        private const string MalAppGUIDSBReconi = "71D14FC8-1DE4-4AEF-8C3A-5D66C3A6B6CE";
        private const string MalAppGUIDSBReconiSBX = "5EA2C4D8-8CAF-4367-B9ED-29A8E53223BD";
        private const string MalAppGUIDMars = "5D33F534-CD33-42BD-A875-394DE7396FA0";
        private const string MalAppGUIDIronman = "7D98469B-250A-44D0-9B26-CD30A1EEC80B";
        private const string MalAppGUIDIronmanSBX = "E3C8D1FF-9532-45D2-8BBC-689C3680623C";
        private const string MalAppGUIDSW20 = "BCE5E480-6036-4A82-978C-683C764562B8";
        private const string MalAppGUIDZeta = "BB5C7E6E-D2D2-4A6C-9E54-118201456D0C";
        private const string MalAppGUIDU2 = "E7D71418-3AF6-4848-8803-2082AC65E82A";
        private const string MalAppGUIDUoke = "C2576D4A-A62B-452A-A8C8-D735EDA77C17";
        private const string MalAppGUIDC4 = "C4E42121-9F98-4B2F-823B-D3A65CA80972";
        private const string MalAppGUIDESeries = "E9172A92-D19B-4015-A821-02A9619F742F";
        private const string MalAppGUIDRSeries = "2C2011FA-F8ED-459D-BED9-A9FC988343DB";
        private const string MalAppGUIDBlasterX = "FF5D627E-8012-4ECF-9F98-E587EC857AAE";
        private const string MalAppGUIDAce2C = "B1C6ADD6-7733-4E7C-99E8-2CFF6201ED1E";
        private const string MalAppGUIDAce = "A7A0EC67-3448-4500-BA52-C980E2BE6D86";
        private const string MalAppGUIDU1 = "3A56C354-1FCF-4064-B429-B4D59B33F911";
        private const string MalAppGUIDSBX50 = "DE599F96-0004-43DE-9E42-C1CAE20954BF";
        private const string MalAppGUIDVortex = "EF9A00F8-B52A-4CCB-92A6-76F020A923B8";
        private const string MalAppGUIDZxRi = "E1911E91-1876-4AFF-BB37-918E88A39B85";
        private const string MalAppGUIDMB5 = "2C6FE110-DD6B-43fe-B9C0-D0352401FE6F";
        private const string MalAppGUIDHunterAnalog = "69A95BEB-D546-4cf8-BDA4-57C396745987";
        private const string MalAppGUIDHunterUSB = "BB5C7E6E-D2D2-4A6C-9E54-118201456D0C";
		private const string MalAppGUIDApollo8 = "3E430A04-F545-4F3D-BCB4-400F8525FC1D";
        private const string MalAppGUIDApollo18 = "4E6AA291-AB2B-48CC-BDD5-051C7534DDD7";
        private const string MalAppGUIDApollo28 = "DC2544CA-5537-4DF3-8BAD-C4B3A7751698";
        private const string MalAppGUIDMeltazo = "A6FEC909-56E7-42E9-A066-B795CB7D1D3C";

        /// <summary>
        /// The product every product-based query reads. It keeps this initial Apollo18 value
        /// whenever LoadProductInfo fails or is never called.
        /// </summary>
        private static MeltazoProductID MalProductID = MeltazoProductID.Apollo18;
		
		/// <summary>
		/// Hardware ID strings in the USB VID/PID form. Queries compare them with == against the ID
		/// passed in, so only an exact, same-case string matches.
		/// </summary>
		private const string MalHWIDSW20 = "USB_VID_041E_PID_30C2";
        private const string MalHWIDSW10 = "USB_VID_041E_PID_30C5";
        private const string MalHWIDSW8 = "USB_VID_041E_PID_30C4";
        private const string MalHWIDSW15 = "USB_VID_041E_PID_30C6";
        private const string MalHWIDSW12 = "USB_VID_041E_PID_30C7";
        /// <summary>
        /// The public hardware IDs can be compared against from other classes; the private ones are
        /// used only by the queries in this class.
        /// </summary>
        public const string MalHWIDIRoarGo = "USB_VID_041E_PID_30E3";
        public const string MalHWIDKratos2 = "USB_VID_041E_PID_30CA";
        public const string MalHWIDAvenger = "USB_VID_041E_PID_3247";
        public const string MalHWIDAppo = "USB_VID_041E_PID_3126";
        public const string MalHWIDCody = "USB_VID_041E_PID_3127";
        private const string MalHWIDSilverbolt = "USB_VID_041E_PID_3229";
        private const string MalHWIDZetaWireless = "USB_VID_041E_PID_322A";
        private const string MalHWIDZetaWirelessLite = "USB_VID_041E_PID_3228";
        private const string MalHWIDZetaUSB = "USB_VID_041E_PID_3227";
        private const string MalHWIDU2 = "USB_VID_041E_PID_322C";
        private const string MalHWIDUoke = "USB_VID_041E_PID_322B";
        private const string MalHWIDC4 = "USB_VID_041E_PID_323D";
        private const string MalHWIDU3A = "USB_VID_041E_PID_323B";
        private const string MalHWIDU3B = "USB_VID_041E_PID_323E";
        private const string MalHWIDU3C = "USB_VID_041E_PID_323C";
        private const string MalHWIDUMic = "USB_VID_041E_PID_323F";
        private const string MalHWIDU1 = "USB_VID_041E_PID_323A";
        private const string MalHWIDVortex = "USB_VID_041E_PID_3241";
        public const string MalHWIDH7 = "USB_VID_041E_PID_3242";
        public const string MalHWIDH7PS4 = "USB_VID_041E_PID_3248";
        public const string MalHWIDG5 = "USB_VID_041E_PID_3243";
        public const string MalHWIDG1 = "USB_VID_041E_PID_3245";
        public const string MalHWIDG1PS4 = "USB_VID_041E_PID_3249";
        private const string MalHWIDKratos1 = "USB_VID_0D8C_PID_0043";
       
        /// <summary>
        /// Unlike the entries above, this ID uses the HDAUDIO vendor/device/subsystem form rather
        /// than the USB VID/PID form.
        /// </summary>
        private const string MalHWIDMars = "HDAUDIO_VEN_10EC_DEV_0899_SUBSYS_11020041";
		
        public const string GA_iRoarGo = "UA-00000000-0";
        /// <summary>
        /// These short names are returned by GetDeviceShortName. GetMainWinBackground also matches
        /// them against the name stored in the registry.
        /// </summary>
        public const string ShortNameiRoarGo = "IROAR GO";
        public const string ShortNameKratos2 = "KRATOS S5";
        public const string ShortNameAvenger = "KATANA";
        public const string ShortNameAppo = "VANGUARD";
        public const string ShortNameCody = "SIEGE";

        /// <summary>
        /// Firmware update IDs returned by GetFirmwareUpdateID, one per hardware ID.
        /// </summary>
        public const string FWiRoarGo = "IROARGO_FIRMWARE";
		public const string FWKratos2 = "KRATOSS5_FIRMWARE";
        public const string FWAvenger = "KATANA_FIRMWARE";
        public const string FWVanguard = "VANGUARD_FIRMWARE";
        public const string FWSiege = "SIEGE_FIRMWARE";

        /// <summary>
        /// Software update sub IDs returned by GetSoftwareUpdateSubID; Appo and Cody share the last
        /// one.
        /// </summary>
        public const string SWiRoarGo = "IROARGO";
        public const string SWKratos2 = "KRATOSS5";
        public const string SWAvenger = "KATANA";
        public const string SWVanguardSiege = "VANGUARD_SIEGE";

		/// <summary>
		/// Numeric forms of the vendor and product IDs; their hex digits match the strings above,
		/// e.g. PID_Avenger 0x3247 and MalHWIDAvenger ending in PID_3247.
		/// </summary>
		public const uint VID_CREATIVE = 0x041E;
        public const uint PID_Kratos2 = 0x30ca;
        public const uint PID_Avenger = 0x3247;
        public const uint PID_APPO = 0x3126;
        public const uint PID_CODY = 0x3127;
        public const uint PID_iRoarGo = 0x30E3;

        /// <summary>
        /// Written only by SetHardwareID in this class.
        /// </summary>
        public static string mStrProdHWID = "";

        /// <summary>
        /// Display IDs chosen by GetAppID and assigned to App.AppID during LoadProductInfo.
        /// </summary>
        private static string MalAppIDAce2C = "Sound Blaster Connect";
        private static string MalAppIDBlasterX = "BlasterX Acoustic Engine Pro";
        private static string MalAppIDMeltazo = "Meltazo Audio Control Panel";
        private static string MalAppIDESeries = "Sound Blaster E-Series Control Panel";

        /// <summary>
        /// Set only after LoadProductInfo matches a GUID; it stays empty otherwise.
        /// </summary>
        static string CurrentAppGUID = "";

        /// <summary>
        /// Bit mask rebuilt by SetSupportedSoftwareFlag; it stays CTSSF_None until LoadProductInfo
        /// succeeds.
        /// </summary>
        private static UInt64 SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_None;

        /// <summary>
        /// Cached product flags. SetApplicationVariables assigns five of them; the others keep the
        /// initial values shown here.
        /// </summary>
        static bool VarHostBasedProduct = false;
        static bool VarUSBProduct = false;
        static bool VarMeltazoCardProduct = false;
        static bool VarHeadsetProduct = false;
        static bool VarAdapterCentric = false;
        static bool VarUIGeneration2 = false;
        static bool VarUIGeneration3 = false;
        static bool VarShowXFiBrand = false;
        /// <summary>
        /// Starts true, so SupportWindowsMasterVolumeControl answers true for any product until
        /// SetApplicationVariables recomputes it.
        /// </summary>
        static bool VarShowWindowsMasterVolume = true;

        /// <summary>
        /// Reads the product GUID from the Settings section of the .dat file and commits the
        /// product on a recognised value. Returns false when the file is missing, the value is
        /// empty, or the GUID is not one of the three matched below. In all those cases
        /// MalProductID, App.AppID, CurrentAppGUID and SupportedSoftwareFlag are left as they were.
        /// </summary>
        public static bool LoadProductInfo()
        {
            var strIniBaseFile = Util.GetAppExeNameWithoutExt() + ".dat";

            // Resolved against the application base directory rather than the working directory,
            // so the lookup does not depend on where the process was started.
            var strIniPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strIniBaseFile);
            if (File.Exists(strIniPath))
            {
                string strDefault = "";

                // The key is a fixed GUID string in the Settings section. The empty default makes
                // a missing key fall into the empty check below.
                string strGUID = Util.GetIniFileString(strIniPath, "Settings", 
                    "6B18CF79-E415-44AF-A908-3641FB1A314E", strDefault);

                if (strGUID != "")
                {
                    // Any unmatched GUID returns false from inside the switch, before App.AppID or
                    // the flag mask is touched.
                    switch (strGUID)
                    {
                        case MalAppGUIDESeries:
                            MalProductID = MeltazoProductID.ESeries;
                            break;

                        case MalAppGUIDBlasterX:
                            MalProductID = MeltazoProductID.BlasterX;
                            break;

                        case MalAppGUIDAce2C:
                            MalProductID = MeltazoProductID.Ace2C;
                            break;
                        default:
                            return false;
                            
                    }

                    // Order matters: GetAppID and SetSupportedSoftwareFlag both read MalProductID,
                    // so the switch above has to assign it first.
                    App.AppID = GetAppID();
                    ProductInfo.CurrentAppGUID = strGUID;
                    SetSupportedSoftwareFlag();             
                    
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Turns App.AppID into one path segment by replacing each slash with an underscore, e.g.
        /// "A/B" becomes "A_B"; every other character is kept.
        /// </summary>
        public static string GetAppDataFolderName()
        {
            return App.AppID.Replace("/", "_");
        }

        public static MeltazoProductID GetMeltazoProductID()
        {
            return MalProductID;
        }

        public static string GetAppGUID()
        {
            return CurrentAppGUID;
        }

        /// <summary>
        /// Reads the SoftwareID key from the General section of the same .dat file LoadProductInfo
        /// uses. A missing file returns an empty string, the same value as the lookup default.
        /// </summary>
        public static string GetSoftwareID()
        {
            var strIniBaseFile = Util.GetAppExeNameWithoutExt() + ".dat";

            var strIniPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strIniBaseFile);

            if (File.Exists(strIniPath))
            {
                string strDefault = "";

                return Util.GetIniFileString(strIniPath, "General", "SoftwareID",
                    strDefault);
            }

            return "";
        }

        /// <summary>
        /// Callers can test bits of this mask with &amp;; see SetSupportedSoftwareFlag for how it
        /// is built.
        /// </summary>
        public static UInt64 GetSupportedSoftwareFlag() { return SupportedSoftwareFlag; }

        /// <summary>
        /// Derives the cached flags from MalProductID as it stands at call time. Calling it before
        /// LoadProductInfo therefore bases them on the initial Apollo18.
        /// </summary>
        public static void SetApplicationVariables()
        {
            VarUSBProduct = (MalProductID == MeltazoProductID.BlasterX || MalProductID == MeltazoProductID.Ace2C);
            VarAdapterCentric = (MalProductID == MeltazoProductID.BlasterX || MalProductID == MeltazoProductID.Ace2C);
            VarUIGeneration3 = (MalProductID == MeltazoProductID.ESeries);
            VarShowXFiBrand = (MalProductID == MeltazoProductID.BlasterX || MalProductID == MeltazoProductID.Ace2C);
            // Unlike the true initializer, this yields false for every product except BlasterX and
            // Ace2C; e.g. ESeries hides the master volume once this has run.
            VarShowWindowsMasterVolume = (MalProductID == MeltazoProductID.BlasterX || MalProductID == MeltazoProductID.Ace2C);
        }

        /// <summary>
        /// True when either flag is set. Through SetApplicationVariables, BlasterX and Ace2C
        /// qualify via VarUSBProduct.
        /// </summary>
        public static bool IsCreativeProduct()
        {
            return VarUSBProduct || VarMeltazoCardProduct;
        }

        public static bool IsMeltazoCardProduct()
        {
            return (VarMeltazoCardProduct);
        }

        public static bool IsUSBProduct()
        {
            return (VarUSBProduct);
        }

        /// <summary>
        /// Uses ==, which is ordinal and case-sensitive, so an ID differing only in letter case
        /// does not match. The same exact-match rule holds for every hardware-ID query below.
        /// </summary>
        public static bool IsU3B20Device(string AHardwardID)
        {
            if (AHardwardID == MalHWIDU2 || AHardwardID == MalHWIDU1
                || AHardwardID == MalHWIDU3C)
            {
                return true;
            }

            return false;
        }

        public static bool IsHeadsetProduct()
        {
            return VarHeadsetProduct;
        }

        public static bool IsAdapterCentric()
        {
            return VarAdapterCentric;
        }

        /// <summary>
        /// Decided from MalProductID alone rather than a cached flag, so the answer does not depend
        /// on SetApplicationVariables having run.
        /// </summary>
        public static bool IsRecordingCentric()
        {
            return (MalProductID == MeltazoProductID.Uoke
                || (MalProductID == MeltazoProductID.RSeries));
        }

        public static bool SupportDualEndpoint()
        {
            return (MalProductID == MeltazoProductID.Mercury
                || MalProductID == MeltazoProductID.ZxRi);
        }

        /// <summary>
        /// Also gates GetSoundCoreCLSID, which returns a class ID only for these four products.
        /// </summary>
        public static bool SupportDriverlessMode()
        {
            return (MalProductID == MeltazoProductID.ESeries
                || MalProductID == MeltazoProductID.BlasterX
                || MalProductID == MeltazoProductID.U1
                || MalProductID == MeltazoProductID.Ace2C);
        }

        public static bool SaveHostProfile()
        {
            return VarHostBasedProduct;
        }

        /// <summary>
        /// The same products as SupportDriverlessMode except U1.
        /// </summary>
        public static bool LoadFactoryProfileByHardwareID()
        {
            return (MalProductID == MeltazoProductID.ESeries
                 || MalProductID == MeltazoProductID.BlasterX
                    || MalProductID == MeltazoProductID.Ace2C);
        }

        public static bool AllowEndpointFollowWindowsDefault()
        {
            return VarHostBasedProduct;
        }

        /// <summary>
        /// GetAppTitleLogoStyleName and GetDefaultTheme test generation 3 before generation 2, so
        /// generation 3 wins if both are set.
        /// </summary>
        public static bool IsUIGeneration2() { return VarUIGeneration2; }
        public static bool IsUIGeneration3() { return VarUIGeneration3; }

        /// <summary>
        /// Checks MalProductID directly, so its answer can differ from IsUIGeneration2, which reads
        /// a cached flag.
        /// </summary>
        public static bool IsProfileUIGeneration2()
        {
            return (MalProductID == MeltazoProductID.Zeta
                || MalProductID == MeltazoProductID.Vortex 
                || MalProductID == MeltazoProductID.SBX50);
        }

        public static bool ShowXFiBrand() { return VarShowXFiBrand; }

        /// <summary>
        /// Returns false only when all three hold: the product is not a card product, it is either
        /// not USB or is Ace/SBX50, and it is not Meltazo. Every other case shows the mixer page.
        /// </summary>
        public static bool SupportMixerPage()
        {
            // Worked cases: BlasterX has VarUSBProduct set and is neither Ace nor SBX50, so the
            // middle clause fails and the page shows. ESeries is not USB, not a card and not
            // Meltazo, so the page is hidden.
            if (!VarMeltazoCardProduct
                && (!VarUSBProduct || MalProductID == MeltazoProductID.Ace || MalProductID == MeltazoProductID.SBX50)
                && MalProductID != MeltazoProductID.Meltazo)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the same two IDs as SupportAppProfileSync; the U2 ID that IsU3B20Device accepts
        /// is not included.
        /// </summary>
        public static bool IsMixerControlOverflow(string AHardwareID)
        {
            if (AHardwareID == MalHWIDU1 || AHardwareID == MalHWIDU3C)
            {
                return true;
            }

            return false;
        }

        public static bool SupportSoftwareInputMonitoring()
        {
            return (MalProductID == MeltazoProductID.Mercury
                || MalProductID == MeltazoProductID.Saturn
                || MalProductID == MeltazoProductID.SaturnSBX
                || MalProductID == MeltazoProductID.ZxRi
                || MalProductID == MeltazoProductID.Mars
                || MalProductID == MeltazoProductID.MORB
                || MalProductID == MeltazoProductID.Meltazo);
        }

        public static bool SupportSoftwarePlayStereoMix()
        {
            return MalProductID == MeltazoProductID.Mercury;
        }

        /// <summary>
        /// Adds the G5 ID to the two IDs used by IsMixerControlOverflow.
        /// </summary>
        public static bool SupportHIDMicrophoneBoost(string AHardwareID)
        {
            if (AHardwareID == MalHWIDU1 || AHardwareID == MalHWIDU3C || AHardwareID == MalHWIDG5)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each PS4 variant has its own hardware ID, so every variant is listed separately next to
        /// its base model.
        /// </summary>
        public static bool SupportXPlusMode(string AHardwareID)
        {
            return (AHardwareID == MalHWIDH7
                ||  AHardwareID == MalHWIDG1
                ||  AHardwareID == MalHWIDH7PS4
                ||  AHardwareID == MalHWIDG1PS4);
        }

        /// <summary>
        /// A negative test: every product except SW20 supports it, the default Apollo18 included.
        /// </summary>
        public static bool SupportEndpointBalanceControl()
        {
            return (MalProductID != MeltazoProductID.SW20);
        }

        /// <summary>
        /// Defaults to true and excludes only the two listed products.
        /// </summary>
        public static bool SupportMicrophoneBalanceControl()
        {
            if (MalProductID == MeltazoProductID.Zeta
                || MalProductID == MeltazoProductID.U2)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Inverted test: returns true for every ID, null and empty included, except the UMic one.
        /// </summary>
        public static bool SupportMicrophoneMuteControl(string AHardwareID)
        {
            if (AHardwareID == MalHWIDUMic)                
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Before SetApplicationVariables runs, the true initializer makes this return true for any
        /// product.
        /// </summary>
        public static bool SupportWindowsMasterVolumeControl()
        {
            if ( !VarShowWindowsMasterVolume )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ace and SBX50 are also the products GetDeviceLogo resolves before looking at the
        /// hardware ID.
        /// </summary>
        public static bool ShowProductPage()
        {
            return (MalProductID != MeltazoProductID.Ace && MalProductID != MeltazoProductID.SBX50);
        }

        public static bool ShowMainWindowTitle()
        {
            return VarHostBasedProduct;
        }

        public static bool ShowNoiseReductionLogo()
        {
            return (MalProductID == MeltazoProductID.SW20
                || MalProductID == MeltazoProductID.Zeta);
        }

        /// <summary>
        /// Every product other than the two named ones gets the AppLogoSB resource.
        /// </summary>
        public static System.Windows.Media.ImageSource GetMiniViewLogo()
        {
            switch (MalProductID)
            {
                case MeltazoProductID.Apollo8:
                    return MeltazoUtil.GetResourceImageBrush("AppLogoTHX");

                case MeltazoProductID.Apollo18:
                    return MeltazoUtil.GetResourceImageBrush("AppLogoTHXPro");

                default:
                    return MeltazoUtil.GetResourceImageBrush("AppLogoSB");
            }
        }

        public static string GetLicenseID()
        {
            switch(MalProductID)
            {
                case MeltazoProductID.HunterAnalog:
                    return HALicenseID;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns a dotted resource name for ESeries and MB5; every other product gets an empty
        /// string.
        /// </summary>
        public static string GetNotifyIconFilename()
        {
            switch (MalProductID)
            {
                case MeltazoProductID.ESeries:
                    return (@"Meltazo.Skins.ProjectIcon.NotifyIcon_ESeries.ico");

                case MeltazoProductID.MB5:
                    return (@"Meltazo.Skins.ProjectIcon.NotifyIcon_MB5.ico");

                default:
                    return "";
            }
        }

        /// <summary>
        /// Generation 3 is tested first: U1 gets Digamma and other generation-3 products get
        /// Epsilon. Generation 2 gets the SW20 style or Gamma, and anything else gets the plain SB
        /// style. E.g. ESeries, once SetApplicationVariables has run, resolves to
        /// ImageStyleTitleLogoSBEpsilon.
        /// </summary>
        public static string GetAppTitleLogoStyleName()
        {
            if ( IsUIGeneration3() )
            {
                if (MalProductID == MeltazoProductID.U1)
                {
                    return "ImageStyleTitleLogoSBDigamma";
                }
                else
                {
                    return "ImageStyleTitleLogoSBEpsilon";
                }
            }
            else if ( IsUIGeneration2() )
            {
                switch (MalProductID)
                {
                    case MeltazoProductID.SW20:
                        return "ImageStyleTitleLogoSW20";

                    default:
                        return "ImageStyleTitleLogoSBGamma";
                }
            }

            return "ImageStyleTitleLogoSB";
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: generation 3, then the
        /// named-product tests, then generation 2, then the switch. E.g. BlasterX returns
        /// MalThemeEtaX before the generation-2 test, Ace2C returns MalThemeTheta, and ESeries,
        /// being generation 3, returns MalThemeEpsilon.
        /// </summary>
        public static string GetDefaultTheme()
        {
            if (IsUIGeneration3())
            {
                if (MalProductID == MeltazoProductID.U1)
                {
                    return MeltazoUtil.MalThemeDigamma;
                }
                else
                {
                    return MeltazoUtil.MalThemeEpsilon;
                }
            }
            else
            {
                if (MalProductID == MeltazoProductID.MB5
                    || MalProductID == MeltazoProductID.HunterAnalog)
                {
                    return MeltazoUtil.MalThemeZetaRed;
                }

                if (MalProductID == MeltazoProductID.HunterUSB
                    || MalProductID == MeltazoProductID.BlasterX)
                {
                    return MeltazoUtil.MalThemeEtaX;
                }

				if (MalProductID == MeltazoProductID.Ace2C)
                {
                    return MeltazoUtil.MalThemeTheta;
                }				

                // Reached only when none of the named products above matched.
                if (IsUIGeneration2())
                {
                    return MeltazoUtil.MalThemeGamma;
                }

                // Products with no case here, including the default Apollo18, get the blue theme.
                switch (MalProductID)
                {
                    case MeltazoProductID.Mercury:
                    case MeltazoProductID.Mars:
                    case MeltazoProductID.U2:
                    case MeltazoProductID.Uoke:
                    case MeltazoProductID.C4:
                        return MeltazoUtil.MalThemeRed;

                    default:
                        return MeltazoUtil.MalThemeBlue;
                }
            }
        }

        /// <summary>
        /// Products for which the mini view can be entered; GetMiniViewLogo supplies a dedicated
        /// logo for two of them.
        /// </summary>
        public static bool CanToggleToMiniView()
        {
            return (MalProductID == MeltazoProductID.Apollo18
                || MalProductID == MeltazoProductID.Apollo8
                || MalProductID == MeltazoProductID.Meltazo);
        }

        public static bool SupportEncoder()
        {
            return (MalProductID == MeltazoProductID.Mercury
                || MalProductID == MeltazoProductID.Saturn
                || MalProductID == MeltazoProductID.SaturnSBX
                || MalProductID == MeltazoProductID.MORB
                || MalProductID == MeltazoProductID.Meltazo);
        }

        public static bool IncludeXAudioWorkaround()
        {
            return (MalProductID == MeltazoProductID.U2);
        }

        public static bool SupportJackSetupDialog()
        {
            return (MalProductID == MeltazoProductID.SBReconi
                || MalProductID == MeltazoProductID.SBReconiSBX
                || MalProductID == MeltazoProductID.ZxRi
                || MalProductID == MeltazoProductID.MORB
                || MalProductID == MeltazoProductID.Meltazo);
        }

        public static bool LaunchSpeakerCalibrator()
        {
            return (MalProductID == MeltazoProductID.Mercury);
        }

        public static bool SupportSBGamingPage()
        {
            return (MalProductID == MeltazoProductID.Apollo28);
        }
        
        /// <summary>
        /// True when the product is not host based, or is MB5 in any case. With VarHostBasedProduct
        /// false, this returns true for every product.
        /// </summary>
        public static bool AllowImportExportProfile()
        {
            if (!VarHostBasedProduct || MalProductID == MeltazoProductID.MB5)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The parameterless overload decides by product and flag; the string overload decides by
        /// hardware ID alone. The two are independent of each other.
        /// </summary>
        public static bool SupportAppProfile()
        {
            if (MalProductID == MeltazoProductID.Uoke || VarUIGeneration2)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True for any ID except UMic, null included.
        /// </summary>
        public static bool SupportAppProfile(string AHardwareID)
        {
            return !(AHardwareID == ProductInfo.MalHWIDUMic);
        }

        public static bool SupportAppProfileSync(string AHardwareID)
        {
            if (AHardwareID == MalHWIDU1 || AHardwareID == MalHWIDU3C)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decided by product, whereas SupportHybridProfile below decides by hardware ID.
        /// </summary>
        public static bool SupportHybridProfileUI()
        {
            return (MalProductID == MeltazoProductID.BlasterX
                    || MalProductID == MeltazoProductID.Ace2C);
        }

        public static bool SupportHybridProfile(string AHardwareID)
        {
            if (AHardwareID == MalHWIDG5 || AHardwareID == MalHWIDAvenger)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the Avenger ID reports a scratch slot.
        /// </summary>
        public static bool HasScratchSlotInFWProfile(string AHardwareID)
        {
            if (AHardwareID == MalHWIDAvenger)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Only the Avenger and Kratos2 IDs allow adding profiles.
        /// </summary>
        public static bool SupportAddProfile(string AHardwareID)
        {
            return AHardwareID == ProductInfo.MalHWIDAvenger
                || AHardwareID == ProductInfo.MalHWIDKratos2;
        }

        public static bool CheckHeadphoneJackInserted(string AHardwareID)
        {
            if (AHardwareID == ProductInfo.MalHWIDKratos2)
            {
                return true;
            }

            return false;
        }

        public static bool AlwaysShowScoutMode(string AHardwareID)
        {
            return false;
        }

        /// <summary>
        /// G5 and Avenger use the THX master switch; every other ID, unknown ones included, falls
        /// back to SBXMasterOnOff. This is the same pair SupportHybridProfile accepts.
        /// </summary>
        public static MeltazoControlID GetMasterOnOffControlID(string AHardwareID)
        {
            if (AHardwareID == MalHWIDG5 || AHardwareID == MalHWIDAvenger)
            {
                return MeltazoControlID.THXMasterOnOff;
            }

            return MeltazoControlID.SBXMasterOnOff;
        }

        /// <summary>
        /// Lists the three hardware IDs that allow direct HID control.
        /// </summary>
        public static bool IsDirectHIDControlSupported(string AHardwareID)
        {
            return ( AHardwareID == MalHWIDIRoarGo 
                  || AHardwareID == MalHWIDKratos2 
                  || AHardwareID == MalHWIDAvenger);
        }

        public static bool GroupEQInSBXPanel(string AHardwareID)
        {
            return false;
        }

        public static bool IsHWMicMonitoring(string AHardwareID)
        {
            if (AHardwareID == MalHWIDAvenger)
            {
                return true;
            }
            return false;
        }

        public static bool ShowDashboardDialNumber(string AHardwareID)
        {
            if (AHardwareID == MalHWIDIRoarGo)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Kratos2 and Avenger use the mode slider; every other ID returns false.
        /// </summary>
        public static bool UseModeSliderForSBX(string AHardwareID)
        {
            if (AHardwareID == MalHWIDKratos2 || AHardwareID == MalHWIDAvenger)
            {
                return true;
            }

            return false;
        }

        public static bool CheckMicTestTurnOffSBX()
        {
            if (MalProductID == MeltazoProductID.Zeta)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Paired with CheckMicTestTurnOffSBX, which decides by product rather than by hardware ID.
        /// </summary>
        public static bool CheckMicTestTurnOffAEC(string AHardwareID)
        {
            if (AHardwareID == MalHWIDZetaUSB || AHardwareID == MalHWIDZetaWirelessLite)
            {
                return true;
            }

            return false;
        }

        public static bool ShowActiveModeLabel()
        {
            return (MalProductID == MeltazoProductID.Uoke);
        }

        /// <summary>
        /// Returns null for every product except Uoke, so callers get no product-specific style in
        /// those cases.
        /// </summary>
        public static System.Windows.Style GetProductModeButtonStyle()
        {
            switch (MalProductID)
            {
                case MeltazoProductID.Uoke:
                    return MeltazoUtil.GetResourceStyle("ModeBigButtonStyle");

                default:
                    return null;
            }
        }

        /// <summary>
        /// Chooses by product first and then, for several products, by hardware ID. Any unlisted
        /// combination returns null, e.g. product U2 with an ID other than MalHWIDU2. The ID is
        /// logged through Util.PrintDebug before any decision.
        /// </summary>
        public static System.Windows.Media.ImageSource GetProductLogo(string AHardwareID)
        {
            Util.PrintDebug("Product Logo: " + AHardwareID);

            switch (MalProductID)
            {
                case MeltazoProductID.U2:
                    if (AHardwareID == MalHWIDU2)
                    {
                        return MeltazoUtil.GetResourceImageBrush("ImageProductU2");
                    }
                    return null;

                case MeltazoProductID.Uoke:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductUoke");

                case MeltazoProductID.Mars:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductMars");

                case MeltazoProductID.ESeries:
                    switch (AHardwareID)
                    {
                        case MalHWIDU3A:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductE1");
                        case MalHWIDU3B:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductE3");
                        case MalHWIDU3C:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductE5");
                    }

                    return null;

                case MeltazoProductID.RSeries:
                    if (AHardwareID == MalHWIDUMic)
                    {
                        return MeltazoUtil.GetResourceImageBrush("ImageProductR1");
                    }
                    return null;

                case MeltazoProductID.BlasterX:
                    // The PS4 variants reuse the images of their base models. The Ace2C table
                    // below is identical, so a device added here also needs an entry there.
                    switch (AHardwareID)
                    {
                        case MalHWIDH7:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductH7");
                        case MalHWIDG1:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductG1");
                        case MalHWIDH7PS4:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductH7");
                        case MalHWIDG1PS4:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductG1");
                        case MalHWIDG5:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductG5");
                        case MalHWIDKratos1:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductKratos1");
                        case MalHWIDKratos2:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductKratos2");
                        default:
                            return null;
                    }
                case MeltazoProductID.Ace2C:
                    switch (AHardwareID)
                    {
                        case MalHWIDH7:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductH7");
                        case MalHWIDG1:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductG1");
                        case MalHWIDH7PS4:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductH7");
                        case MalHWIDG1PS4:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductG1");
                        case MalHWIDG5:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductG5");
                        case MalHWIDKratos1:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductKratos1");
                        case MalHWIDKratos2:
                            return MeltazoUtil.GetResourceImageBrush("ImageProductKratos2");
                        default:
                            return null;
                    }

                case MeltazoProductID.C4:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductC4");

                case MeltazoProductID.U1:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductU1");

                case MeltazoProductID.ZxRi:
                    return null;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Ace, SBX50 and Vortex are resolved by product before the hardware ID is consulted, so
        /// for them the ID has no effect. For all other products the ID alone selects the image.
        /// </summary>
        public static System.Windows.Media.ImageSource GetDeviceLogo(string AHardwareID)
        {
            Util.PrintDebug("Device Logo: " + AHardwareID);

            if (MalProductID == MeltazoProductID.Ace)
            {
                return MeltazoUtil.GetResourceImageBrush("ImageProductAce");
            }
            else if (MalProductID == MeltazoProductID.SBX50)
            {
                return null;    // no adapter logo for this product
            }
            else if (MalProductID == MeltazoProductID.Vortex)
            {
                return MeltazoUtil.GetResourceImageBrush("ImageProductVortex");
            }

            switch (AHardwareID)
            {
                case MalHWIDSW20:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductSW20");

                case MalHWIDSW10:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductSW10");

                case MalHWIDSW8:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductSW8");

                case MalHWIDSW15:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductSW15");

                case MalHWIDSW12:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductSW12");

                case MalHWIDZetaUSB:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductZetaUSB");

                case MalHWIDZetaWirelessLite:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductZetaWirelessLite");

                case MalHWIDZetaWireless:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductZetaWireless");

                case MalHWIDSilverbolt:
                    return MeltazoUtil.GetResourceImageBrush("ImageProductSilverbolt");

                default:
                    return null;
            }
        }

        /// <summary>
        /// Selected by hardware ID only, regardless of MalProductID. This is the only lookup in the
        /// class that includes MalHWIDVortex.
        /// </summary>
        public static System.Windows.Media.ImageSource GetDeviceImageSource(string AHardwareID)
        {
            switch (AHardwareID)
            {
                case MalHWIDSW20:
                    return MeltazoUtil.GetResourceImageBrush("ImageSW20");

                case MalHWIDSW10:
                    return MeltazoUtil.GetResourceImageBrush("ImageSW10");

                case MalHWIDSW8:
                    return MeltazoUtil.GetResourceImageBrush("ImageSW8");

                case MalHWIDSW15:
                    return MeltazoUtil.GetResourceImageBrush("ImageSW15");

                case MalHWIDSW12:
                    return MeltazoUtil.GetResourceImageBrush("ImageSW12");

                case MalHWIDSilverbolt:
                    return MeltazoUtil.GetResourceImageBrush("ImageSilverbolt");

                case MalHWIDZetaWireless:
                    return MeltazoUtil.GetResourceImageBrush("ImageZetaWireless");

                case MalHWIDZetaWirelessLite:
                    return MeltazoUtil.GetResourceImageBrush("ImageZetaWirelessLite");

                case MalHWIDZetaUSB:
                    return MeltazoUtil.GetResourceImageBrush("ImageZetaUSB");

                case MalHWIDVortex:
                    return MeltazoUtil.GetResourceImageBrush("ImageVortex");

                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns a fixed COM class ID string only for products accepted by SupportDriverlessMode,
        /// and an empty string otherwise.
        /// </summary>
        public static string GetSoundCoreCLSID()
        {
            if (SupportDriverlessMode())
            {
                return "{495E4C24-85ED-4f19-885E-C2D01D7EA26C}";
            }

            return "";
        }

        public static bool ShowSpeakerHeadphoneToggleOnMainWindow()
        {
            return (MalProductID == MeltazoProductID.U1 || MalProductID == MeltazoProductID.ZxRi);
        }

        /// <summary>
        /// GetMeltazoProductID returns the MalProductID field, so this is the same as comparing
        /// that field directly.
        /// </summary>
        public static bool AlwaysShowSpeakerSize()
        {
            if (GetMeltazoProductID() == MeltazoProductID.U1)
            {
                return true;
            }

            return false;
        }

        public static bool AlwaysShowOptionalSpeakers()
        {
            if (GetMeltazoProductID() == MeltazoProductID.U1)
            {
                return true;
            }

            return false;
        }

        public static bool SupportDesktopShortcut()
        {
            if (GetMeltazoProductID() == MeltazoProductID.U1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a bare file name only; the caller decides which folder it is resolved against.
        /// </summary>
        public static string GetShortcutIconFilename()
        {
            if (GetMeltazoProductID() == MeltazoProductID.U1)
            {
                return "X7Profile.ico";
            }

            return "";
        }

        public static bool IsUseSetupWizard()
        {
            if (GetMeltazoProductID() == MeltazoProductID.U1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Covers the same five products as IsUseUpperCaseForMenuText.
        /// </summary>
        public static bool IsUsePngForProfileAvatar()
        {
            if (GetMeltazoProductID() == MeltazoProductID.MB5
                || GetMeltazoProductID() == MeltazoProductID.HunterAnalog
                || GetMeltazoProductID() == MeltazoProductID.HunterUSB
                || GetMeltazoProductID() == MeltazoProductID.BlasterX
                || GetMeltazoProductID() == MeltazoProductID.Ace2C)
            {
                return true;
            }

            return false;
        }
       
        public static bool IsUseUpperCaseForMenuText()
        {
            if (GetMeltazoProductID() == MeltazoProductID.MB5
                || GetMeltazoProductID() == MeltazoProductID.HunterAnalog
                || GetMeltazoProductID() == MeltazoProductID.HunterUSB
                || GetMeltazoProductID() == MeltazoProductID.BlasterX
                || MalProductID == MeltazoProductID.Ace2C)
            {
                return true;
            }

            return false;
        }

        public static bool IsUseMB5UIBase()
        {
            if (GetMeltazoProductID() == MeltazoProductID.BlasterX
                || GetMeltazoProductID() == MeltazoProductID.Ace2C)
            {
                return true;
            }

            return false;
        }

        public static bool IsSupportSoftwareUpdate()
        {
            if (GetMeltazoProductID() == MeltazoProductID.HunterAnalog
                || GetMeltazoProductID() == MeltazoProductID.BlasterX
                || GetMeltazoProductID() == MeltazoProductID.Ace2C)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps the product to its display ID; every product without its own case, the default
        /// Apollo18 included, gets MalAppIDMeltazo.
        /// </summary>
        private static string GetAppID()
        {
            switch (MalProductID)
            {
                case MeltazoProductID.ESeries:
                    return MalAppIDESeries;

                case MeltazoProductID.BlasterX:
                    return MalAppIDBlasterX;

                case MeltazoProductID.Ace2C:
                    return MalAppIDAce2C;

                default:
                    return MalAppIDMeltazo;
            }
        }

        /// <summary>
        /// Rebuilds the mask from CTSSF_None on each call, so bits from an earlier product never
        /// survive. The product sets the base value, then the MORB bit is ORed on top. E.g. ESeries
        /// with AddMeltazoMORBCard() true gives CTSSF_SBESeriesControlPanel |
        /// CTSSF_SBMORBControlPanel.
        /// </summary>
        private static void SetSupportedSoftwareFlag()
        {
            SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_None;

            switch (GetMeltazoProductID())
            {
                case MeltazoProductID.ESeries:
                    SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_SBESeriesControlPanel;
                    break;

                case MeltazoProductID.BlasterX:
                    SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_BlasterXAcousticEngineProControlPanel;
                    break;

                case MeltazoProductID.Ace2C:
                    SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_SBConnectControlPanel;
                    break;

                case MeltazoProductID.Meltazo:
                    SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_All;
                    break;

                default:
                    SupportedSoftwareFlag = CTGetPdtLibrary.CTSSF_None;
                    break;
            }
            
            if ( MeltazoUtil.AddMeltazoMORBCard() )
            {
                SupportedSoftwareFlag |= CTGetPdtLibrary.CTSSF_SBMORBControlPanel;
            }
        }

        /// <summary>
        /// strDefault is passed both as the default and by ref as the output. The value, which the
        /// call may have written through the ref, is returned only when the call reports true.
        /// </summary>
        private static string GetDebugTrackerID()
        {
            string strDefault = "";
            if (Util.GetProjectIniFlag("Debug", "TrackerID", strDefault, ref strDefault))
            {
                return strDefault;
            }

            return "";
        }

        /// <summary>
        /// Each of the five listed hardware IDs maps to its own firmware ID; any other ID, null
        /// included, returns an empty string.
        /// </summary>
        public static string GetFirmwareUpdateID(string AStrHardwareID)
        {
            string strFirmwareUpdateID = "";

            if (AStrHardwareID == MalHWIDIRoarGo)
            {
                strFirmwareUpdateID = FWiRoarGo;
            }
            else if (AStrHardwareID == MalHWIDKratos2)
            {
                strFirmwareUpdateID = FWKratos2;
            }
            else if (AStrHardwareID == MalHWIDAvenger)
            {
                strFirmwareUpdateID = FWAvenger;
            }
            else if (AStrHardwareID == MalHWIDAppo)
            {
                strFirmwareUpdateID = FWVanguard;
            }
            else if (AStrHardwareID == MalHWIDCody)
            {
                strFirmwareUpdateID = FWSiege;
            }

            return strFirmwareUpdateID;
        }
        /// <summary>
        /// Unlike GetFirmwareUpdateID, Appo and Cody share one sub ID, so four values cover five
        /// devices. Any other ID returns an empty string.
        /// </summary>
        public static string GetSoftwareUpdateSubID(string AStrHardwareID)
        {
            string strFirmwareUpdateID = "";

            if (AStrHardwareID == MalHWIDIRoarGo)
            {
                strFirmwareUpdateID = SWiRoarGo;
            }
            else if (AStrHardwareID == MalHWIDKratos2)
            {
                strFirmwareUpdateID = SWKratos2;
            }
            else if (AStrHardwareID == MalHWIDAvenger)
            {
                strFirmwareUpdateID = SWAvenger;
            }
            else if (AStrHardwareID == MalHWIDAppo || AStrHardwareID == MalHWIDCody)
            {
                strFirmwareUpdateID = SWVanguardSiege;
            }

            return strFirmwareUpdateID;
        }

        /// <summary>
        /// All three outputs are always set. The color starts as Red and changes only for a
        /// recognised name or ID; the private overload then fills the background and opacity from
        /// that color.
        /// </summary>
        public static void GetMainWinBackground(string AStrHardwareID, ref string AStrBackground,
                                                ref ThemeColor AColor, ref Double AOpacity)
        {
            AColor = ThemeColor.Red;
            // Without a hardware ID, the device short name stored under the current user's
            // registry key is used instead and compared against the ShortName constants. An
            // unrecognised or missing name keeps Red.
            if (String.IsNullOrEmpty(AStrHardwareID))
            {
                var strShortname = MeltazoUtil.GetCurrentUserRegistryKey("", "DeviceShortName",
                                                                         "");
                switch (strShortname)
                {
                    case ProductInfo.ShortNameiRoarGo:
                        AColor = ThemeColor.Red;
                        break;
                    case ProductInfo.ShortNameKratos2:
                    case ProductInfo.ShortNameAvenger:
                    case ProductInfo.ShortNameAppo:
                    case ProductInfo.ShortNameCody:
                        AColor = ThemeColor.Green;
                        break;
                }
            }
            else
            {
                switch (AStrHardwareID)
                {
                    case MalHWIDIRoarGo:
                        AColor = ThemeColor.Red;
                        break;
                    case MalHWIDKratos2:
                    case MalHWIDAvenger:
                    case MalHWIDAppo:
                    case MalHWIDCody:
                        AColor = ThemeColor.Green;
                        break;
                }
            }

            GetMainWinBackground(AColor, ref AStrBackground, ref AOpacity);
        }

        /// <summary>
        /// Green gives the Avenger green background at 0.8 opacity; Red and any other color give
        /// the default black at full opacity. E.g. MalHWIDKratos2 leads to Green, then
        /// ImageBkgndAvengerGreen at 0.8.
        /// </summary>
        private static void GetMainWinBackground(ThemeColor AColor,
                                                 ref string AStrBackground, ref Double AOpacity)
        {
            switch (AColor)
            {
                case ThemeColor.Green:
                    AStrBackground = "ImageBkgndAvengerGreen";
                    AOpacity = 0.8;
                    break;
                case ThemeColor.Red:
                    AStrBackground = "ImageBkgndDefaultBlack";
                    AOpacity = 1.0;
                    break;
                default:
                    AStrBackground = "ImageBkgndDefaultBlack";
                    AOpacity = 1.0;
                    break;
            }
        }

        /// <summary>
        /// For non-empty inputs, a match is any non-negative IndexOf under the given comparison;
        /// with OrdinalIgnoreCase, letter case is ignored.
        /// </summary>
        public static bool IfContains(string source, string toCheck,
                                      StringComparison comp)
        {
            if (String.IsNullOrEmpty(toCheck) || String.IsNullOrEmpty(source))
                return true;

            return source.IndexOf(toCheck, comp) >= 0;
        }

        /// <summary>
        /// The specific device names are checked before the generic prefix, so a name containing
        /// one of them gets its fixed short name rather than a trimmed copy. Both the Avenger and
        /// KATANA names map to ShortNameAvenger.
        /// </summary>
        public static string GetDeviceShortName(string AStrDeviceID)
        {
            if (IfContains(AStrDeviceID,
                           "Creative iRoar Go",
                           StringComparison.OrdinalIgnoreCase))
            {
                return ShortNameiRoarGo;
            }
            else if (IfContains(AStrDeviceID,
                                "Sound BlasterX Kratos S5",
                                StringComparison.OrdinalIgnoreCase))
            {
                return ShortNameKratos2;
            }
            else if (IfContains(AStrDeviceID,
                                "Sound BlasterX Avenger",
                                StringComparison.OrdinalIgnoreCase) ||
                     IfContains(AStrDeviceID,
                                "Sound BlasterX KATANA",
                                StringComparison.OrdinalIgnoreCase))
            {
                return ShortNameAvenger;
            }
            else if (IfContains(AStrDeviceID,
                                "Creative ",
                                StringComparison.OrdinalIgnoreCase))
            {
                // Replace removes every occurrence of the prefix, not only a leading one.
                return AStrDeviceID.Replace("Creative ", "");
            }
            return AStrDeviceID;
        }

        /// <summary>
        /// Overwrites mStrProdHWID with the given value, null included.
        /// </summary>
        public static void SetHardwareID(String strAHwID)
        {
            ProductInfo.mStrProdHWID = strAHwID;
        }


    }
}
