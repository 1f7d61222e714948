/*
 * Loads and saves keyboard lighting presets as XML files and manages the page's list of presets
 * around them. A save gathers the live device state through GetCurrentPresetInfo into an
 * LEDPresetInfo, writes it with SaveLEDPresetXML, inserts it into listLEDProfiles, rebuilds the
 * list box and sends the preset's main and sub profile IDs to hidCtrl. A load reads one file back
 * into an LEDPresetInfo. listLEDProfiles and the list box items are built in the same order, so
 * one index names the same preset in both, and DeleteProfile and GetProfileMainID depend on that.
 * Edits to the list run with bUpdateUI forced to true and then restored to its earlier value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Xml;

using System.IO;
using Microsoft.Win32;

namespace Meltazo
{
	/// <summary>
	/// Interaction logic for KeyboardLightingMenuPage.xaml
	/// </summary>

	public partial class KeyboardLightingMenuPage : MeltazoPage, System.ComponentModel.INotifyPropertyChanged
	{
        #region Functions manage xml data

        /// <summary>
        /// Fills APresetInfo from one preset file, one tag at a time, and returns true if the file
        /// is missing, leaving APresetInfo unchanged. A file with no profile ID element is deleted
        /// from disk and false is returned. GetElementsByTagName searches the whole document, so
        /// each setting comes from the first element with that tag, wherever it is nested. Fields
        /// whose tag is absent keep the value APresetInfo already had, except Pattern. Non-numeric
        /// text makes Convert throw, and nothing here catches it.
        /// </summary>
        public bool LoadLEDPresetXML(string ProfileFilePath, ref LEDPresetInfo APresetInfo)
        {
            if (System.IO.File.Exists(ProfileFilePath))
            {
                XmlDocument formatXmlDoc = new XmlDocument();
                // With no resolver, the load does not fetch external DTDs or entities that the
                // file refers to.
                formatXmlDoc.XmlResolver = null;
                formatXmlDoc.Load(ProfileFilePath);

                XmlNodeList xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLProfileName);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.DisplayName = xmlNodeList[0].InnerText;
                }

                // The profile ID is the one required element; every later field is read only when
                // it is present.
                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLProfileID);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.PresetID = xmlNodeList[0].InnerText;
                }
                else
                {
                    System.IO.File.Delete(ProfileFilePath);
                    return false;
                }
                
                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLSubProfileID);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.SubPresetID = xmlNodeList[0].InnerText;
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLAvatar);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.AvatarFileName = xmlNodeList[0].InnerText;
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLOnOff);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    // Only the text "false", in any case, turns this off. Any other text, such as
                    // "0" or "no", turns it on.
                    if (string.Equals(xmlNodeList[0].InnerText, "false", StringComparison.OrdinalIgnoreCase))
                    {
                        APresetInfo.OnOff = false;
                    }
                    else
                    {
                        APresetInfo.OnOff = true;
                    }
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLGlobalPattern);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    if (string.Equals(xmlNodeList[0].InnerText, "false", StringComparison.OrdinalIgnoreCase))
                    {
                        APresetInfo.GlobalPattern = false;
                    }
                    else
                    {
                        APresetInfo.GlobalPattern = true;
                    }
                }

                // Unlike the other numeric fields, a missing pattern is not left as it was; it is
                // set to all bits on.
                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLPattern);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.Pattern = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }
                else
                {
                    APresetInfo.Pattern = 0xffffffff;
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLDirection);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.Direction = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLDirectionFlag);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.DirectionFlag = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLSpeed);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.Speed = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLSpeedPulsate);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.SpeedPulsate = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLSpeedBlink);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.SpeedBlink = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLColorLayers);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.ColorLayers = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLColorGroups);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    APresetInfo.ColorGroups = Convert.ToUInt32(xmlNodeList[0].InnerText);
                }

                // Only color elements with layer "0" are kept, and each one's group attribute is
                // the second index into LEDColors. For example, layer="0" group="3" A="255" R="10"
                // G="20" B="30" sets LEDColors[0,3]. A missing attribute makes the indexer return
                // null and the read throw. A group outside the array's bounds also throws, as does
                // a channel above 255.
                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLColor);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    foreach (XmlNode xmlNode in xmlNodeList)
                    {
                        switch (xmlNode.Attributes[strXMLLayer].Value)
                        {
                            case "0":
                                APresetInfo.LEDColors[0, Convert.ToUInt32(xmlNode.Attributes[strXMLGroup].Value)] =
                                    Color.FromArgb(
                                    Convert.ToByte(xmlNode.Attributes[strXMLColorA].Value),
                                    Convert.ToByte(xmlNode.Attributes[strXMLColorR].Value),
                                    Convert.ToByte(xmlNode.Attributes[strXMLColorG].Value),
                                    Convert.ToByte(xmlNode.Attributes[strXMLColorB].Value));
                                break;
                        }
                    }
                }

                // The key count is read before the key elements because it sizes the array those
                // elements fill. With no count, or a count of 0, the first key element reaches the
                // limit check and the loop stops.
                UInt32 nNumIndividualKeys = 0;

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLIndivKeyCount);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    nNumIndividualKeys = Convert.ToUInt32(xmlNodeList[0].InnerText);
                    APresetInfo.nNumIndividualKeys = nNumIndividualKeys;
                }

                if (nNumIndividualKeys > 0)
                {
                    APresetInfo.CreateIndividualKeyInfo(nNumIndividualKeys);
                }

                xmlNodeList = formatXmlDoc.GetElementsByTagName(strXMLIndivKey);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    int i = 0;

                    foreach (XmlNode xmlNodeIndiv in xmlNodeList)
                    {
                        // Key elements past the stored count are dropped with a debug message
                        // rather than written past the end of the array.
                        if (i >= nNumIndividualKeys)
                        {
                            Util.PrintDebug("Error! Individual Key Number exceeded!");
                            break;
                        }

                        APresetInfo.individualKeyInfo[i] = new LEDIndividualKeyInfo(1, 1);

                        XmlNode xmlNodeKeyID = xmlNodeIndiv.SelectSingleNode(strXMLIndivKeyID);
                        if (xmlNodeKeyID != null)
                        {
                            string strKeyID = xmlNodeKeyID.InnerText;
                            // Enum.Parse accepts the enum member name that SaveLEDPresetXML
                            // writes, and also a plain number. Any other text throws
                            // ArgumentException.
                            var xx = (CTHIDRpALibrary.CTKEYBOARD_LEDIndex)Enum.Parse(typeof(CTHIDRpALibrary.CTKEYBOARD_LEDIndex), strKeyID);

                            APresetInfo.individualKeyInfo[i].ButtonID = (UInt32)xx;
                        }

                        xmlNodeKeyID = xmlNodeIndiv.SelectSingleNode(strXMLIndivPattern);
                        if (xmlNodeKeyID != null)
                        {
                            APresetInfo.individualKeyInfo[i].Pattern = Convert.ToUInt32(xmlNodeKeyID.InnerText);
                        }

                        xmlNodeKeyID = xmlNodeIndiv.SelectSingleNode(strXMLIndivSpeed);
                        if (xmlNodeKeyID != null)
                        {
                            APresetInfo.individualKeyInfo[i].Speed = Convert.ToUInt32(xmlNodeKeyID.InnerText);
                        }

                        xmlNodeKeyID = xmlNodeIndiv.SelectSingleNode(strXMLIndivColorLayers);
                        if (xmlNodeKeyID != null)
                        {
                            APresetInfo.individualKeyInfo[i].ColorLayers = Convert.ToUInt32(xmlNodeKeyID.InnerText);
                        }

                        xmlNodeKeyID = xmlNodeIndiv.SelectSingleNode(strXMLIndivColorGroups);
                        if (xmlNodeKeyID != null)
                        {
                            APresetInfo.individualKeyInfo[i].ColorGroups = Convert.ToUInt32(xmlNodeKeyID.InnerText);
                        }

                        // Each key keeps only a layer "0" color, indexed by its group attribute.
                        // The save writes a single color per key, at group 0.
                        XmlNodeList xmlNodeColorList = xmlNodeIndiv.SelectNodes(strXMLIndivColor);
                        if (xmlNodeColorList != null && xmlNodeColorList.Count > 0)
                        {
                            foreach (XmlNode xmlNodeColor in xmlNodeColorList)
                            {
                                switch (xmlNodeColor.Attributes[strXMLLayer].Value)
                                {
                                    case "0":
                                        APresetInfo.individualKeyInfo[i].LEDColors[0, Convert.ToUInt32(xmlNodeColor.Attributes[strXMLGroup].Value)] =
                                            Color.FromArgb(
                                            Convert.ToByte(xmlNodeColor.Attributes[strXMLColorA].Value),
                                            Convert.ToByte(xmlNodeColor.Attributes[strXMLColorR].Value),
                                            Convert.ToByte(xmlNodeColor.Attributes[strXMLColorG].Value),
                                            Convert.ToByte(xmlNodeColor.Attributes[strXMLColorB].Value));
                                        break;
                                }
                            }
                        }

                        i++;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the preset file from scratch at AFilename and returns true only when
        /// xmlDoc.Save completes. Any exception is caught, logged and turned into false. Elements
        /// for direction, speed and group colors are written only for patterns that use them, so a
        /// file read back by LoadLEDPresetXML can lack them. bNeedToSavePersonal is cleared on
        /// success and on failure.
        /// </summary>
        public bool SaveLEDPresetXML(LEDPresetInfo APresetInfo, String AFilename)
        {
            bool retBool = false;
            try
            {
                // Create the directory if it doesn't already exist
                if (!System.IO.Directory.Exists(UserPresetsPath))
                {
                    System.IO.Directory.CreateDirectory(UserPresetsPath);
                }

                // Deleting first means the load below normally finds no file. The catch then
                // writes a document holding only the root element and loads it, so every save
                // starts from an empty root.
                if (System.IO.File.Exists(AFilename))
                {
                    System.IO.File.Delete(AFilename);
                }

                {
                    Util.PrintDebug("Writing " + AFilename);

                    XmlDocument xmlDoc = new XmlDocument();

                    try
                    {
                        xmlDoc.Load(AFilename);
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        // The writer is closed before the reload so the file is flushed and no
                        // longer held open.
                        XmlTextWriter writer = new XmlTextWriter(AFilename, System.Text.Encoding.UTF8);
                        writer.Formatting = Formatting.Indented;

                        //Start Doc
                        writer.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");

                        //Root Element
                        writer.WriteStartElement(strXMLHeader);

                        //End Doc
                        writer.Close();

                        xmlDoc.Load(AFilename);
                    }

                    XmlNode xmlNode = xmlDoc.DocumentElement;

                    XmlElement xmlElementInfo = xmlDoc.CreateElement(strXMLInfo);
                    xmlNode.AppendChild(xmlElementInfo);

					xmlElementInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLVersion, "1.0"));
					// Only the file name is stored, without its folder. The list box later joins
					// it to a fixed image folder path.
					xmlElementInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLAvatar, System.IO.Path.GetFileName(APresetInfo.AvatarFileName)));
                    // The device ID is written as this fixed string and is not read by
                    // LoadLEDPresetXML.
                    xmlElementInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLDeviceID, "USB_VID_041E_PID_3126"));
                    xmlElementInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLProfileName, APresetInfo.DisplayName));
                    xmlElementInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLProfileID, APresetInfo.PresetID));
                    xmlElementInfo.AppendChild(CreateChildTextNode(xmlDoc, strXMLSubProfileID, APresetInfo.SubPresetID));

                    XmlElement xmlElementSettings = xmlDoc.CreateElement(strXMLSettings);
                    xmlNode.AppendChild(xmlElementSettings);

                    xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLOnOff, APresetInfo.OnOff ? "true" : "false"));
                    xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLGlobalPattern, APresetInfo.GlobalPattern ? "true" : "false"));
                    // The pattern is written as its numeric enum value, which matches the
                    // Convert.ToUInt32 read in LoadLEDPresetXML.
                    xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLPattern, APresetInfo.Pattern.ToString()));

                    if (APresetInfo.Pattern == (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_GradientRightToLeft)
                    {
                        xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLDirection, APresetInfo.Direction.ToString()));
                    }

                    if (APresetInfo.Pattern == (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_GradientRightToLeft)
                    {
                        xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLDirectionFlag, APresetInfo.DirectionFlag.ToString()));
                    }

                    // The static pattern saves no speed element, so loading such a file leaves
                    // Speed at whatever APresetInfo held before.
                    if (APresetInfo.Pattern != (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static)
                    {
                        xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLSpeed, APresetInfo.Speed.ToString()));
                    }

                    xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLSpeedPulsate, APresetInfo.SpeedPulsate.ToString()));
                    xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLSpeedBlink, APresetInfo.SpeedBlink.ToString()));

                    // Color layers, groups and group colors are saved only for the static pattern
                    // and the three gradient patterns. Presets with other patterns load without
                    // these elements.
                    if (APresetInfo.Pattern == (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Static ||
                        APresetInfo.Pattern == (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_GradientRightToLeft ||
                        APresetInfo.Pattern == (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_GradientOutward ||
                        APresetInfo.Pattern == (UInt32)CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_DualGradientRightToLeft)
                    {
                        xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLColorLayers, APresetInfo.ColorLayers.ToString()));
                        xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLColorGroups, APresetInfo.ColorGroups.ToString()));

                        // Eight groups (0–7) of layer 0 are always written. A LEDColors array with
                        // fewer than eight in its second dimension would throw here, and the outer
                        // catch would return false.
                        for (int i = 0; i < 8; i++)
                        {
                            XmlElement xmlElementColor = xmlDoc.CreateElement(strXMLColor);
                            xmlElementColor.SetAttribute(strXMLLayer, "0");
                            xmlElementColor.SetAttribute(strXMLGroup, i.ToString());
                            xmlElementColor.SetAttribute(strXMLColorA, APresetInfo.LEDColors[0, i].A.ToString());
                            xmlElementColor.SetAttribute(strXMLColorR, APresetInfo.LEDColors[0, i].R.ToString());
                            xmlElementColor.SetAttribute(strXMLColorG, APresetInfo.LEDColors[0, i].G.ToString());
                            xmlElementColor.SetAttribute(strXMLColorB, APresetInfo.LEDColors[0, i].B.ToString());

                            xmlElementSettings.AppendChild(xmlElementColor);
                        }
                    }

                    // The count comes from nNumIndividualKeys and the loop below uses it as its
                    // bound, so individualKeyInfo must hold at least that many entries.
                    xmlElementSettings.AppendChild(CreateChildTextNode(xmlDoc, strXMLIndivKeyCount, APresetInfo.nNumIndividualKeys.ToString()));

                    for (int i = 0; i < APresetInfo.nNumIndividualKeys; i++)
                    {
                        XmlElement xmlElementIndivKey = xmlDoc.CreateElement(strXMLIndivKey);

                        // The button ID is stored as the enum member's name. IDs with no member
                        // name come out as a number, and Enum.Parse on load also accepts that.
                        var xx = (CTHIDRpALibrary.CTKEYBOARD_LEDIndex)APresetInfo.individualKeyInfo[i].ButtonID;

                        xmlElementIndivKey.AppendChild(CreateChildTextNode(xmlDoc, strXMLIndivKeyID, xx.ToString()));
                        xmlElementIndivKey.AppendChild(CreateChildTextNode(xmlDoc, strXMLIndivPattern, APresetInfo.individualKeyInfo[i].Pattern.ToString()));
                        xmlElementIndivKey.AppendChild(CreateChildTextNode(xmlDoc, strXMLIndivSpeed, APresetInfo.individualKeyInfo[i].Speed.ToString()));
                        // Per-key layers and groups are written as 1 and only color [0,0] is
                        // saved, matching how GetCurrentPresetInfo builds each key entry.
                        xmlElementIndivKey.AppendChild(CreateChildTextNode(xmlDoc, strXMLIndivColorLayers, "1"));
                        xmlElementIndivKey.AppendChild(CreateChildTextNode(xmlDoc, strXMLIndivColorGroups, "1"));

                        XmlElement xmlElementColor = xmlDoc.CreateElement(strXMLIndivColor);
                        xmlElementColor.SetAttribute(strXMLLayer, "0");
                        xmlElementColor.SetAttribute(strXMLGroup, "0");
                        xmlElementColor.SetAttribute(strXMLColorA, APresetInfo.individualKeyInfo[i].LEDColors[0, 0].A.ToString());
                        xmlElementColor.SetAttribute(strXMLColorR, APresetInfo.individualKeyInfo[i].LEDColors[0, 0].R.ToString());
                        xmlElementColor.SetAttribute(strXMLColorG, APresetInfo.individualKeyInfo[i].LEDColors[0, 0].G.ToString());
                        xmlElementColor.SetAttribute(strXMLColorB, APresetInfo.individualKeyInfo[i].LEDColors[0, 0].B.ToString());

                        xmlElementIndivKey.AppendChild(xmlElementColor);

                        xmlElementSettings.AppendChild(xmlElementIndivKey);
                    }

                    xmlDoc.Save(AFilename);
                    retBool = true;
                }
            }
            catch (Exception exc)
            {
                Util.PrintDebug("Error in saving profile name: " + AFilename + exc.ToString());
            }

            bNeedToSavePersonal = false;

            return retBool;
        }

        /// <summary>
        /// Builds an element whose only child is a text node. Setting Value on the text node lets
        /// XmlDocument escape characters such as &lt; or &amp; when saving.
        /// </summary>
        private static XmlElement CreateChildTextNode(XmlDocument AxmlDoc, string ATitle, string AValue)
        {
            XmlElement xmlElement = AxmlDoc.CreateElement(ATitle);
            XmlText xmlValueText = AxmlDoc.CreateTextNode("");
            xmlValueText.Value = AValue;
            xmlElement.AppendChild(xmlValueText);
            return xmlElement;
        }

    #endregion Functions manage xml data

    /// <summary>
    /// Asks for a name, confirms before replacing an existing user preset of the same name, then
    /// saves the current lighting under the Custom main ID. Cancelling the name prompt, or
    /// answering No, saves nothing.
    /// </summary>
    private void AddNewPreset_Click(object sender, RoutedEventArgs e)
        {
            string strResult = "";
            bool bResult = false;

			if (MeltazoUtil.GetPresetSaveName(0,0,MeltazoControl.MaxGeneralProfileChars,MeltazoUtil.InvalidNameChars, ref strResult))
            {
                bool bSelectedNameAlreadyExists = false;
                for (int i = 0; i < listLEDProfiles.Count; i++)
                {
                    // Matches ignore case and skip factory presets, so a user preset may share a
                    // name with a factory preset without asking to overwrite it.
                    if (listLEDProfiles[i].DisplayName.ToLower() == strResult.ToLower() && listLEDProfiles[i].PresetType != LEDPresetType.PresetTypeFactory)
                    {
                        bSelectedNameAlreadyExists = true;
                    }
                }

                if (bSelectedNameAlreadyExists)
                {
                    if (MeltazoUtil.ShowMessageBox(
                                    MeltazoUtil.GetResourceString("resStrConfirmOverwriteProfile"),
                                    App.AppTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        bResult = true;
                    }
                }
                else
                {
                    bResult = true;
                }
            }

            if (bResult)
            {
                // The sub ID comes from GetSuitableUserSavedSubID while nSmallestSubID is 0.
                // Otherwise nSmallestSubID is lowered by one and used, so a value of 5 saves with
                // sub ID 4 and leaves 4 for the next save.
                UInt32 nLightingSubID = 0;

                if(nSmallestSubID==0)
                {
                    nLightingSubID = GetSuitableUserSavedSubID();
                }
                else if(nSmallestSubID>0)
                {
                    nSmallestSubID -= 1;    
                    nLightingSubID = nSmallestSubID;
                }

                // Custom (127) is the main ID that marks user presets elsewhere on this page, for
                // example in GetSuitableUserSavedSubID and on the delete buttons.
                SaveLightingProfile(strResult, (uint)CTHIDRpALibrary.CTLED_SlotPresetID.LED_SlotPresetID_Custom, nLightingSubID);
            }
        }

        /// <summary>
        /// Replaces any non-factory preset with the same name, case-insensitively, and writes the
        /// current lighting to a new file from Util.GetSaveGuidFullName. On success it puts the
        /// preset first in the list. Because the old entry is removed before the save, a failed
        /// save leaves neither the old nor the new preset. The list and the device are updated only
        /// when hidCtrl exists.
        /// </summary>
        public bool SaveLightingProfile(string ANewName, UInt32 nLightingMainID, UInt32 nLightingSubID)
        {
            bool bRetValue = false;

            // Overwrite same name
            DeleteProfile(ANewName);

            string sFileName = Util.GetSaveGuidFullName(UserPresetsPath, ".xml", "");

            // The metadata fields are set before GetCurrentPresetInfo, which then fills in the
            // lighting state on the same object.
            LEDPresetInfo APresetInfo = new LEDPresetInfo(1, 8);
            APresetInfo.FileName = sFileName;
            APresetInfo.DisplayName = ANewName;
            APresetInfo.AvatarFileName = CurrentImageJPGName;
            APresetInfo.PresetID = nLightingMainID.ToString();
            UInt32 nTempSubID = nLightingSubID;
            APresetInfo.SubPresetID = nTempSubID.ToString();
            APresetInfo.PresetType = LEDPresetType.PresetTypeCustom;
            GetCurrentPresetInfo(ref APresetInfo);

            bRetValue = SaveLEDPresetXML(APresetInfo, sFileName);
            if(bRetValue==true)
            {
                if (hidCtrl != null)
                {
                    // Inserting at 0 keeps listLEDProfiles in the same order as the rebuilt list
                    // box, so selecting index 0 selects this preset.
                    listLEDProfiles.Insert(0, APresetInfo);

                    bool holdUpdate = bUpdateUI;
                    bUpdateUI = true;
                    RefreshListBox1();
                    listBox1.SelectedIndex = 0;

                    listBox1.Items.MoveCurrentToFirst();
                    listBox1.ScrollIntoView(listBox1.Items.CurrentItem);

                    Util.PrintDebug("SaveLightingProfile, after Set profile shortname: " + ANewName);
                    // Sending the main and sub IDs tells the keyboard which preset is active,
                    // using the same IDs just written to the file.
                    hidCtrl.SetKeyboardProfileIDs(nLightingMainID, nLightingSubID);
                    lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(APresetInfo.DisplayName).ToUpper();
                    bUpdateUI = holdUpdate;
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// Searches the list from its end for a free sub ID among Custom (127) presets, counting
        /// down from nMaxSubID. For example, with nMaxSubID 10 and custom sub IDs met in the order
        /// 10, 9, 7: 10 matches so the candidate becomes 9, 9 matches so it becomes 8, and 7 is
        /// lower, so 8 is returned. Existing IDs above the candidate are skipped. The result
        /// depends on list order, and an empty list or no gap found returns 0.
        /// </summary>
        private UInt32 GetSuitableUserSavedSubID()
        {
            UInt32 retID = nMaxSubID;
            UInt32 nUserDefinedID = nMaxSubID;
            bool bFound = false;

            for (int i = listLEDProfiles.Count - 1; i >= 0; i--)
            {    
                if(listLEDProfiles[i].PresetID == "127" && !string.IsNullOrEmpty(listLEDProfiles[i].SubPresetID))
                {
                    // Convert throws on a non-numeric sub ID. Empty ones are skipped by the check
                    // above.
                    UInt32 nExistingID = Convert.ToUInt32(listLEDProfiles[i].SubPresetID);

                    if (nUserDefinedID == nExistingID)
                    {
                        nUserDefinedID--;
                    }
                    else if (nUserDefinedID > nExistingID)
                    {
                        bFound = true;
                        retID = nUserDefinedID;
                        break;
                    }
                }                
            }

            if(bFound == false)
            {
                retID = 0;
            }            

            return retID;
        }

        /// <summary>
        /// Saves the current lighting as the preset named "Personal" with the fixed IDs 126/63,
        /// replacing any earlier non-factory "Personal". It appends the preset at the end of the
        /// list, selects it and makes it the keyboard's active profile.
        /// </summary>
        public void SavingPersonalXMl()
        {
            string strPersonal = "Personal";
            bool bResult = false;
            bool bSelectedNameAlreadyExists = false;

            // This scan also matches a factory preset named "Personal". DeleteProfile skips
            // factory presets, though, so only user copies are removed.
            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                if (listLEDProfiles[i].DisplayName.ToLower() == strPersonal.ToLower())
                {
                    bSelectedNameAlreadyExists = true;
                }
            }

            if (bSelectedNameAlreadyExists)
            {
                DeleteProfile(strPersonal);
            }

            bResult = true;

            if (bResult)
            {
                bool holdUpdate = bUpdateUI;
                bUpdateUI = true;

                string sFileName = Util.GetSaveGuidFullName(UserPresetsPath, ".xml", "");
                
                LEDPresetInfo APresetInfo = new LEDPresetInfo(1, 8);
                UInt32 LEDsubProfileID = 63; 
                UInt32 LEDMainProfileID = 126;

                APresetInfo.FileName = sFileName;
                APresetInfo.DisplayName = strPersonal;
                APresetInfo.PresetID = LEDMainProfileID.ToString();
                APresetInfo.SubPresetID = LEDsubProfileID.ToString();
                APresetInfo.AvatarFileName = CurrentImageJPGName;
                APresetInfo.PresetType = LEDPresetType.PresetTypeCustom;
                
                GetCurrentPresetInfo(ref APresetInfo);
                SaveLEDPresetXML(APresetInfo, sFileName);

                // Appending at Count keeps listLEDProfiles and the rebuilt list box aligned, so
                // indexToInsert is valid in both after RefreshListBox1.
                int indexToInsert = listLEDProfiles.Count;
                listLEDProfiles.Insert(indexToInsert, APresetInfo);
                
                Util.PrintDebug("SavingPersonalXMl(), bUpdateUI = " + bUpdateUI.ToString());
                RefreshListBox1();
                
                listBox1.SelectedIndex = indexToInsert;
                listBox1.ScrollIntoView(listBox1.Items[indexToInsert]);
               
                hidCtrl.SetKeyboardProfileIDs(LEDMainProfileID, LEDsubProfileID);
                lblAudioTitle.Content = MeltazoUtil.GetTranslatedUIString(APresetInfo.DisplayName).ToUpper();

                bUpdateUI = holdUpdate;
            }

            bNeedToSavePersonal = false;
        }

        /// <summary>
        /// Copies the keyboard's live lighting state into APresetInfo. When the key zone is All,
        /// only the global settings are read and per-key data is cleared. Otherwise the global
        /// settings are read and then every key is queried. Keys whose pattern is anything other
        /// than FollowGlobal become individual key entries, and pulsate and blink times are fetched
        /// once if any key uses those patterns.
        /// </summary>
        private void GetCurrentPresetInfo(ref LEDPresetInfo APresetInfo)
        {
            // OnOff is true when the on/off checkbox is hidden, and otherwise follows the checkbox
            // state.
            APresetInfo.OnOff = ((cbLEDONOF.Visibility != Visibility.Visible) || (cbLEDONOF.IsChecked == true));
            if (GetKeyZoneOptionFromUI() == KeyZoneOptions.All)
            {
                APresetInfo.GlobalPattern = true;
                hidCtrl.GetGlobalLEDColorForKeyboard(true, ref APresetInfo);

                APresetInfo.nNumIndividualKeys = 0;
                APresetInfo.individualKeyInfo = null;
                return;
            }

            APresetInfo.GlobalPattern = false;
            hidCtrl.GetGlobalLEDColorForKeyboard(true, ref APresetInfo);

            // Create input buffer
            List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex> inBuf = new List<CTHIDRpALibrary.CTKEYBOARD_LEDIndex>();

            // The request lists every key index from 0 up to nNumTotalKeyboardKeys. The results
            // are read back by the same index i, so outBuf, outBuf1 and inBuf are taken to be in
            // the same order.
            int MAX_SIZE = HIDControl.nNumTotalKeyboardKeys;

            // 127 is the number of total keys
            for (int i = 0; i < MAX_SIZE; i++)
            {
                inBuf.Add((CTHIDRpALibrary.CTKEYBOARD_LEDIndex)i);
            }

            List<Color> outBuf = new List<Color>();
            List<CTHIDRpALibrary.CTLED_Pattern> outBuf1 = new List<CTHIDRpALibrary.CTLED_Pattern>();

            hidCtrl.GetIndividualLEDColorForKeyboard(inBuf, ref outBuf, ref outBuf1, false);

            UInt32 nNumOfOutBuf = (uint)outBuf1.Count;
            UInt32 numOfKeysChanged = 0;

            bool bPulsatePatternKeyPresent = false;
            bool bBlinkPatternKeyPresent = false;

            CTHIDRpALibrary.CTLED_Pattern APulsePattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate;
            CTHIDRpALibrary.CTLED_Pattern ABlinkPattern = CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink;

            if (nNumOfOutBuf > 0)
            {
                // The first pass only counts keys with their own pattern, so the array can be
                // sized exactly. For example, 3 such keys out of all keys give an array of 3,
                // filled in key order.
                for (int i = 0; i < nNumOfOutBuf; i++)
                {
                    if (outBuf1[i] != CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_FollowGlobal)
                    {
                        numOfKeysChanged += 1;
                    }
                }

                if (numOfKeysChanged > 0)
                {
                    APresetInfo.CreateIndividualKeyInfo(numOfKeysChanged);

                    int nConbineIndex = 0;

                    for (int i = 0; i < nNumOfOutBuf; i++)
                    {
                        if (outBuf1[i] != CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_FollowGlobal)
                        {
                            if (nConbineIndex >= numOfKeysChanged)
                            {
                                Util.PrintDebug("Error! Excceed index range!");
                                break;
                            }

                            // Only the first pulsating key and the first blinking key are
                            // recorded. This limits the time lookup below to one query per pattern
                            // type, however many keys use it.
                            if(outBuf1[i] == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Pulsate && bPulsatePatternKeyPresent == false)
                            {
                                APulsePattern = outBuf1[i];
                                bPulsatePatternKeyPresent = true;
                            }
                            else if(outBuf1[i] == CTHIDRpALibrary.CTLED_Pattern.CTLED_Pattern_Blink && bBlinkPatternKeyPresent == false)
                            {
                                ABlinkPattern = outBuf1[i];
                                bBlinkPatternKeyPresent = true;
                            }

                            APresetInfo.individualKeyInfo[nConbineIndex] = new LEDIndividualKeyInfo(1, 1);

                            APresetInfo.individualKeyInfo[nConbineIndex].ButtonID = (UInt32)inBuf[i];
                            APresetInfo.individualKeyInfo[nConbineIndex].Pattern = (UInt32)outBuf1[i];
                            APresetInfo.individualKeyInfo[nConbineIndex].ColorLayers = 1;
                            APresetInfo.individualKeyInfo[nConbineIndex].ColorGroups = 1;

                            APresetInfo.individualKeyInfo[nConbineIndex].LEDColors[0, 0] = outBuf[i];
                            nConbineIndex++;
                        }
                    }

                    if (bPulsatePatternKeyPresent == true)
                    {
                        UInt32 nPulseTime = 0;
                        // The time is copied only when the query reports success. Otherwise
                        // SpeedPulsate keeps the value from the global read.
                        if (hidCtrl.GetGlobalLEDTimeByPatternForKeyboard(true, APulsePattern, ref nPulseTime))
                        {
                            APresetInfo.SpeedPulsate = nPulseTime;
                        }
                    }

                    if (bBlinkPatternKeyPresent == true)
                    {
                        UInt32 nPulseTime = 0;
                        if (hidCtrl.GetGlobalLEDTimeByPatternForKeyboard(true, ABlinkPattern, ref nPulseTime))
                        {
                            APresetInfo.SpeedBlink = nPulseTime;
                        }
                    }
                }
            }

            // Set to 0 when no key has its own pattern, so the save writes a count of 0 and no key
            // elements.
            APresetInfo.nNumIndividualKeys = numOfKeysChanged;
        }

        /// <summary>
        /// The button's Tag holds the preset's display name. Presets with main ID "125" get a
        /// separate confirmation text. SavePersonalProfileIfNecessary runs whether or not the user
        /// confirmed.
        /// </summary>
        private void btnProfileItemDelete_Click(object sender, RoutedEventArgs e)
        {
            string profileName = (string)((System.Windows.Controls.Button)sender).Tag;
            string strMsgFormat = "";

			if (GetProfileMainID(profileName, LEDPresetType.PresetTypeCustom) == "125")
            {
                strMsgFormat = MeltazoUtil.GetResourceString("resStrDeleteThisAudioLightingPreset");
            }
            else
            {
                strMsgFormat = String.Format(MeltazoUtil.GetResourceString("resStrDeleteThisPresetName"), profileName);
            }

            if (MeltazoUtil.ShowMessageBox(strMsgFormat, App.AppTitle, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                DeleteProfile(profileName);
            }

            SavePersonalProfileIfNecessary();
        }

        /// <summary>
        /// Returns the main ID of the first preset matching the name, case-insensitively, and the
        /// type, or "" if none matches. The loop is bounded by the list box item count but indexes
        /// listLEDProfiles, so both must hold the same number of entries.
        /// </summary>
        private string GetProfileMainID(string AProfileName, LEDPresetType APresetType)
        {
            string retID = "";
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                if (string.Equals(listLEDProfiles[i].DisplayName, AProfileName, StringComparison.OrdinalIgnoreCase) && listLEDProfiles[i].PresetType == APresetType)
                {
                    retID = listLEDProfiles[i].PresetID;
                    break;
                }
            }

            return retID;
        }

        /// <summary>
        /// Removes every non-factory preset whose name matches case-insensitively, together with
        /// its file and its list box item at the same index. Walking backwards keeps RemoveAt from
        /// shifting entries that are still to be checked.
        /// </summary>
        public void DeleteProfile(string profileName)
        {
            bool holdUpdate = bUpdateUI;
            bUpdateUI = true;

            Util.PrintDebug("Try to delete " + profileName);

            for (int i = listLEDProfiles.Count - 1; i >= 0; i--)
            {
                if (string.Equals(listLEDProfiles[i].DisplayName, profileName, StringComparison.OrdinalIgnoreCase) && listLEDProfiles[i].PresetType != LEDPresetType.PresetTypeFactory)
                {
                    DeleteLEDXMLFile(listLEDProfiles[i].FileName);   
                    // The list box item is removed by the same index as the list entry so the two
                    // stay aligned for later index lookups.
                    Task.DeleteMyItemDepentOnNumber(i);
                    listLEDProfiles.RemoveAt(i);              
                }
            }

            bUpdateUI = holdUpdate;
        }

        private void DeleteLEDXMLFile(string profileFileName)
        {
            // Presets without a file name are skipped. File.Delete does not throw when the named
            // file is already gone.
            if (profileFileName!="")
            {
                System.IO.File.Delete(profileFileName);
            }
        }

        /// <summary>
        /// Clears and rebuilds the list box entries from listLEDProfiles in order, then binds them
        /// as the ItemsSource. Custom presets with main ID 127 or 125 get a visible delete button,
        /// and all others have it collapsed.
        /// </summary>
        public void uploadingCurrentProfiletoListBox()
        {
            if (listLEDProfiles == null)
            {
                return;
            }

            tasks = null;
            Task.DeleteAllMyItemDepentOnNumber();

            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                if (listLEDProfiles[i].PresetType == LEDPresetType.PresetTypeCustom
                    && (listLEDProfiles[i].PresetID == "127" || listLEDProfiles[i].PresetID == "125"))
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Visible;
                }
                else
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                }

                // The image path joins a fixed folder to the stored file name, which
                // SaveLEDPresetXML writes without any folder.
                InsertDatatoListBox(listLEDProfiles[i].DisplayName, "/Images/LightingImage/" + listLEDProfiles[i].AvatarFileName, tak.LightingDeleteButtonVisibility);
            }
            listBox1.ItemsSource = tasks;
        }

        /// <summary>
        /// Rebuilds the entries the same way as uploadingCurrentProfiletoListBox, but does not
        /// check listLEDProfiles for null or set ItemsSource again.
        /// </summary>
        public void RefreshListBox1()
        {
            tasks = null;
            Task.DeleteAllMyItemDepentOnNumber();

            for (int i = 0; i < listLEDProfiles.Count; i++)
            {
                if (listLEDProfiles[i].PresetType == LEDPresetType.PresetTypeCustom
                    && (listLEDProfiles[i].PresetID == "127" || listLEDProfiles[i].PresetID == "125"))
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Visible;
                }
                else
                {
                    tak.LightingDeleteButtonVisibility = Visibility.Collapsed;
                }

                InsertDatatoListBox(listLEDProfiles[i].DisplayName, "/Images/LightingImage/" + listLEDProfiles[i].AvatarFileName, tak.LightingDeleteButtonVisibility);
            }
        }

        /// <summary>
        /// Removes the three callbacks from hidCtrl so it no longer calls into this page after it
        /// is unloaded.
        /// </summary>
        public override void UnloadPage()
        {
            hidCtrl.SetCBFnKeyboardPerKeyInfo_Unregister(CBKEYBOARD_PERKEYINFO);
            hidCtrl.SetCBFnLEDV2ProfileParam_Unregister(UpdateProfileSelection);
			hidCtrl.SetCBFnLEDV2SettingsParamChange_Unregister(OnSettingsParamChange);
			Util.PrintDebug("KeyboardLighitng UnloadPage!");
        }

        /// <summary>
        /// With the extended side bar visible, the two LED panels shrink by 120 and each settings
        /// grid by 40 to make room. The main picture is then checked for the new layout.
        /// </summary>
        public override void AdjustWrapPanel()
        {
            if(mainWin.SideBarExtended.Visibility == Visibility.Visible)
            {
                LEDPanel.Width = 620;
                LEDPanel1.Width = 620;
                gridDirection.Width = 120;
                gridColor.Width = 150;
                gridSpeed.Width = 150;
            }
            else
            {
                LEDPanel.Width = 740;
                LEDPanel1.Width = 740;
                gridDirection.Width = 160;
                gridColor.Width = 190;
                gridSpeed.Width = 190;
            }

            CheckLightingMainPic();            
        }

        private void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            // Every drag over the list shows a move cursor whatever data is dragged. The drop
            // handler below does nothing.
            e.Effects = DragDropEffects.Move;
        }

        private void OnListViewDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// bFirstLaunch ends up as the opposite of AUpdateNow.
        /// </summary>
        public override void ResetPage(bool AUpdateNow)
        {
            if (AUpdateNow == true)
            {
                bFirstLaunch = false;
            }
            else
            {
                bFirstLaunch = true;
            }
        }

        public override void ResetDeviceInfo()
        {
        }

        /// <summary>
        /// bUpdateUI stays true while the HID controls are filled in and is set to false once they
        /// are done.
        /// </summary>
        private void InitializePage()
        {
            Util.PrintDebug("Lighting InitializePage start");

            bUpdateUI = true;
            bPageReady = true;

            InitializeHIDControls();

            bUpdateUI = false;

            Util.PrintDebug("Lighting InitializePage end");
        }

        #region HID Controls Stuff

        /// <summary>
        /// Fills the preset list first, then the key zone list with Custom at index 0 and All at
        /// index 1. That order is set before DecideGloabalOrIndividual and UpdateProfileSelection
        /// run.
        /// </summary>
        private void InitializeHIDControls()
        {
            uploadingCurrentProfiletoListBox();

            String strKeyZone = MeltazoUtil.GetResourceString("resStrCustom");
            InsertkeyZoneListBox(strKeyZone, 0);
            strKeyZone = MeltazoUtil.GetResourceString("resStrAll");
            InsertkeyZoneListBox(strKeyZone, 1);
            DecideGloabalOrIndividual();

            UpdateProfileSelection();

            SldtestingSpeed.IsSnapToTickEnabled = true;
        }

		#endregion HID Controls Stuff
	}
}
