using System;
using System.Collections;
using System.Xml;

namespace Meltazo
{
    /// <summary>
    /// Reads a profile file into a flat table of strings. Below the root, the element E of a
    /// section S gives its text as "S_E" and each of its attributes A as "S_E_A", e.g.
    /// info_profile_name or settings_surround_enable.
    /// </summary>
    public static class XmlParserUtil
    {
        /// <summary>
        /// False when the file can't be read as XML; AHashList then holds nothing of it.
        /// </summary>
        public static bool LoadXmlFile(string AFilename, Hashtable AHashList)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(AFilename);
            }
            catch (Exception e)
            {
                Util.PrintDebug("LoadXmlFile " + AFilename + ": " + e.Message);
                return false;
            }

            foreach (XmlNode section in doc.DocumentElement.ChildNodes)
            {
                foreach (XmlNode element in section.ChildNodes)
                {
                    if (element.NodeType != XmlNodeType.Element)
                        continue;
                    string strKey = section.Name + "_" + element.Name;
                    if (element.InnerText != "")
                        AHashList[strKey] = element.InnerText;
                    foreach (XmlAttribute attribute in element.Attributes)
                        AHashList[strKey + "_" + attribute.Name] = attribute.Value;
                }
            }
            return true;
        }//LoadXmlFile
    }//XmlParserUtil
}
