// Stand-in for the native resource-language library CTLoadRsLibrary (not part of this repository),
// with the members the settings page calls, plus CTGetLastSelectedResourceLanguage for App's
// start-up. The languages are those of the program's string dictionaries: the XAML pages named
// Strings.<locale>.xaml, compiled into the program (found by name among its BAML resources). The
// last choice ("" = follow Windows) is kept in a file, <LocalApplicationData>/<app>/ResourceLanguage,
// which works where there is no registry too. Results are HRESULTs: >= 0 is success.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Meltazo
{
    public static class CTLoadRsLibrary
    {
        private const uint ERROR_INVALID_PARAMETER = 87;
        private const uint ERROR_INSUFFICIENT_BUFFER = 122;
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int E_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
        private const int E_FAIL = unchecked((int)0x80004005);

        // The selected locale handed out by the language list; the next call frees it.
        private static IntPtr pSelectedLocale = IntPtr.Zero;

        /// <summary>
        /// Fills ALanguages with the dictionaries' locale names as a multi-string ("en-US\0fr-FR\0\0")
        /// and points ASelectedLocale at the last choice (IntPtr.Zero when none is stored).
        /// </summary>
        public static int CTGetSoftwareLanguagesAvailableForCustomResourceLanguageSelector(string AAppName, char[] ALanguages, uint ACch, ref uint ALastError, ref bool AFollowWindowsDefaultSupported, ref IntPtr ASelectedLocale)
        {
            string languages = string.Join("\0", GetDictionaryLocales()) + "\0\0";
            if (ALanguages == null || languages.Length > Math.Min(ACch, (uint)ALanguages.Length))
            {
                ALastError = ERROR_INSUFFICIENT_BUFFER;
                return E_INSUFFICIENT_BUFFER;
            }
            languages.CopyTo(0, ALanguages, 0, languages.Length);

            AFollowWindowsDefaultSupported = true;
            string selected = CTGetLastSelectedResourceLanguage(AAppName);
            Marshal.FreeHGlobal(pSelectedLocale);
            pSelectedLocale = (selected == null) ? IntPtr.Zero : Marshal.StringToHGlobalUni(selected);
            ASelectedLocale = pSelectedLocale;
            return 0;
        }

        public static int CTGetNativeLanguageNameFromLocaleName(string ALocale, StringBuilder AName, uint ACch, ref uint ALastError)
        {
            string name;
            try
            {
                name = CultureInfo.GetCultureInfo(ALocale).NativeName;
            }
            catch (Exception)
            {
                ALastError = ERROR_INVALID_PARAMETER;
                return E_INVALIDARG;
            }
            if (name.Length + 1 > ACch)
            {
                ALastError = ERROR_INSUFFICIENT_BUFFER;
                return E_INSUFFICIENT_BUFFER;
            }
            AName.Clear().Append(name);
            return 0;
        }

        public static int CTSetLastSelectedResourceLanguage(string AAppName, string ALocale)
        {
            try
            {
                string file = GetSettingFile(AAppName);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, ALocale ?? "");
                return 0;
            }
            catch (Exception)
            {
                return E_FAIL;
            }
        }

        /// <summary>
        /// The last choice ("" = follow Windows), or null when none is stored.
        /// </summary>
        public static string CTGetLastSelectedResourceLanguage(string AAppName)
        {
            try
            {
                string file = GetSettingFile(AAppName);
                return File.Exists(file) ? File.ReadAllText(file) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string GetSettingFile(string AAppName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AAppName ?? "Meltazo", "ResourceLanguage");
        }

        // Compiled pages are BAML resources named by their lower-case path, e.g.
        // "resources/strings.en-us.baml".
        private static List<string> GetDictionaryLocales()
        {
            List<string> locales = new List<string>();
            Assembly assembly = typeof(CTLoadRsLibrary).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"))
            {
                if (stream == null)
                    return locales;
                using (ResourceReader reader = new ResourceReader(stream))
                {
                    IDictionaryEnumerator entry = reader.GetEnumerator();
                    while (entry.MoveNext())
                    {
                        Match match = Regex.Match((string)entry.Key, @"(^|/)strings\.([a-z0-9-]+)\.baml$", RegexOptions.IgnoreCase);
                        if (match.Success)
                            locales.Add(GetLocaleName(match.Groups[2].Value));
                    }
                }
            }
            locales.Sort(StringComparer.Ordinal);
            return locales;
        }

        private static string GetLocaleName(string ALocale)
        {
            try
            {
                return CultureInfo.GetCultureInfo(ALocale).Name;
            }
            catch (CultureNotFoundException)
            {
                return ALocale;
            }
        }
    }//CTLoadRsLibrary
}
