/*
 * Reads and rewrites string entries in the running WPF application's resource dictionary,
 * swallowing every exception so callers never see a failure.
 */
using System;
using System.Windows;

namespace Meltazo
{
    public class BasicSoundDeviceProgram : object
    {
        public void InitializeMeltazoFeatureControls()
        {
        }

        public void ReplaceResourceString(string OriginalResName, string NewResName)
        {
            try
            {
                string temp = "";
                try
                {
                    // A non-string value makes the cast throw, so temp stays empty.
                    temp = (string)Application.Current.Resources[NewResName];

                }
                catch (Exception) { }
               
                    // The original key is overwritten even when the lookup above failed.
                    Application.Current.Resources[OriginalResName] = temp;
            }
            catch (Exception) { }
        }

        public string GetResourceString(string ResName)
        {
            string szReturnString = "";
            try
            {
                // FindResource throws for an unknown key; the catch then leaves the empty string
                // to be returned.
                szReturnString = (string)Application.Current.FindResource(ResName);
            }
            catch (Exception) { }

            return szReturnString;
        }
    
    }
}
