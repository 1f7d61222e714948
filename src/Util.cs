using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Meltazo
{
    /// <summary>
    /// General helpers used from every part of the program.
    /// </summary>
    public static partial class Util
    {
        public static void PrintDebug(string strMessage)
        {
            Debug.WriteLine("Meltazo: " + strMessage);
        }//PrintDebug

        #region HID device
        /// <summary>
        /// The device's ID in the hardware ID form used across the program, e.g.
        /// USB_VID_041E_PID_3126.
        /// </summary>
        public static string GetDeviceID(uint AVendorID, uint AProductID)
        {
            return String.Format("USB_VID_{0:X4}_PID_{1:X4}", AVendorID, AProductID);
        }//GetDeviceID
        #endregion

        #region Sound engine
        private const string ProjectIniFile = "Meltazo.ini";

        /// <summary>
        /// A UTF-16 array from the engine, up to its first NUL.
        /// </summary>
        public static string ConvertToString(ushort[] AText)
        {
            if (AText == null)
                return "";
            StringBuilder text = new StringBuilder();
            foreach (ushort c in AText)
            {
                if (c == 0)
                    break;
                text.Append((char)c);
            }
            return text.ToString();
        }//ConvertToString

        /// <summary>
        /// UTF-16 bytes, up to the first NUL character.
        /// </summary>
        public static string ConvertToUnicodeString(byte[] AText)
        {
            if (AText == null)
                return "";
            string text = Encoding.Unicode.GetString(AText);
            int index = text.IndexOf('\0');
            return index < 0 ? text : text.Substring(0, index);
        }//ConvertToUnicodeString

        /// <summary>
        /// The bytes in hexadecimal, e.g. "00-00-80-3F", for tracing.
        /// </summary>
        public static string ConvertToStringX(byte[] ABytes)
        {
            return ABytes == null ? "" : BitConverter.ToString(ABytes);
        }//ConvertToStringX

        public static string GetAppExeNameWithoutExt()
        {
            return Path.GetFileNameWithoutExtension(Environment.ProcessPath);
        }//GetAppExeNameWithoutExt

        /// <summary>
        /// Reads KEY=value under [SECTION] of an INI file, as GetPrivateProfileString does:
        /// section and key match without case, the value is trimmed, and a missing file, section
        /// or key gives ADefault.
        /// </summary>
        public static string GetIniFileString(string AIniFile, string ASection, string AKey, string ADefault)
        {
            if (!File.Exists(AIniFile))
                return ADefault;
            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(AIniFile))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = String.Equals(line.Substring(1, line.Length - 2).Trim(), ASection, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int index = line.IndexOf('=');
                if (inSection && index > 0 && String.Equals(line.Substring(0, index).Trim(), AKey, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(index + 1).Trim();
            }
            return ADefault;
        }//GetIniFileString

        /// <summary>
        /// Reads a setting of the program's own INI file (Meltazo.ini beside the program). It
        /// returns false when the file is missing; an empty value gives ADefaultValue.
        /// </summary>
        public static bool GetProjectIniFlag(string ACategory, string AKey, string ADefaultValue, ref string AValue)
        {
            string strIniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProjectIniFile);
            if (!File.Exists(strIniFile))
                return false;
            string strValue = GetIniFileString(strIniFile, ACategory, AKey, ADefaultValue);
            AValue = strValue != "" ? strValue : ADefaultValue;
            return true;
        }//GetProjectIniFlag
        #endregion

        #region Profiles
        /// <summary>
        /// A new file name in AFolder that no file has yet: APrefix, a GUID and AExtension.
        /// </summary>
        public static string GetSaveGuidFullName(string AFolder, string AExtension, string APrefix)
        {
            string strFullName;
            do
            {
                strFullName = Path.Combine(AFolder, APrefix + Guid.NewGuid().ToString("N") + AExtension);
            }
            while (File.Exists(strFullName));
            return strFullName;
        }//GetSaveGuidFullName

        /// <summary>
        /// 0 when the text is no integer.
        /// </summary>
        public static int ConvertStringToInt(string AText)
        {
            int nValue;
            return Int32.TryParse(AText, NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : 0;
        }//ConvertStringToInt

        /// <summary>
        /// Reads "0.5" and the "0,5" older profiles hold alike; 0 when the text is no number.
        /// </summary>
        public static float ConvertStringToFloat(string AText)
        {
            float flValue;
            return Single.TryParse(AText.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out flValue) ? flValue : 0;
        }//ConvertStringToFloat
        #endregion

        #region Macros
        #endregion

        #region Controls and dialogs
        /// <summary>
        /// Widens the combo box to its widest item, plus the drop-down button and AMargin.
        /// </summary>
        public static void FitComboBoxToContents(ref System.Windows.Controls.ComboBox ACombo, double AMargin)
        {
            double flWidth = 0;
            foreach (object item in ACombo.Items)
            {
                System.Windows.UIElement element = item as System.Windows.UIElement ?? new System.Windows.Controls.TextBlock() { Text = "" + item };
                element.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                flWidth = Math.Max(flWidth, element.DesiredSize.Width);
            }
            ACombo.Width = flWidth + System.Windows.SystemParameters.VerticalScrollBarWidth + AMargin;
        }//FitComboBoxToContents
        #endregion

        #region Shell and pages
        /// <summary>
        /// The hotkey modifier bits (as HotKeyMgr and the hotkey library take them).
        /// </summary>
        public enum HotKeyMods : uint
        {
            ALT = 1,
            CONTROL = 2,
            SHIFT = 4
        }

        public static float RoundFloatValue(float AValue, int ADigits)
        {
            return (float)Math.Round(AValue, ADigits);
        }//RoundFloatValue
        #endregion
    }//Util
}
