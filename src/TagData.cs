/*
 * Keeps bindable page state and an in-memory XML document of equalizer labels. The constructor
 * creates a LABELS root, updateEQCustominfomation appends a LABEL for a preset with every value
 * set to NA, and AddedpresetLabelDocument later fills that preset's eight bands. The second method
 * therefore needs the first to have run for the same preset id.
 */
using System.Xml;
using System.ComponentModel;

namespace Meltazo
{
    class TagData : INotifyPropertyChanged
    {

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;


        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 변수
       
        private string _PageSideMenuOnOf;
      
        private DirectionFlagIndex _AliveDirectionFlage;
       
        private ActivePattenIndex _AlivePattern;

        /// <summary>
        /// Replacing this document through the setter discards every appended LABEL; both label
        /// methods work on whichever instance is current.
        /// </summary>
        private XmlDocument _FLTrackingdoc;
                 
        #endregion

        ///// <summary>
        ///// Side Menu on or off 상태값...
        ///// </summary>
        public string PageSideMenuOnOf
        {
            get { return this._PageSideMenuOnOf; }
            set
            {
                _PageSideMenuOnOf = value;
                OnPropertyChanged("PageSideMenuOnOf");
            }
        }

        public DirectionFlagIndex  AliveDirectionFlage
        {
            get { return this._AliveDirectionFlage; }
            set
            {
                _AliveDirectionFlage = value;
                OnPropertyChanged("AliveDirectionFlage");
            }
        }

        public ActivePattenIndex AlivePattern
        {
            get { return this._AlivePattern; }
            set
            {
                _AlivePattern = value;
                OnPropertyChanged("AlivePattern");
            }
        }

        public XmlDocument FLTrackingdoc
        {
            get { return this._FLTrackingdoc; }
            set
            {
                _FLTrackingdoc = value;
                OnPropertyChanged("FLTrackingdoc");
            }
        }

        public void  updateEQCustominfomation(string presetid)
        {
            string label_string="";
              
              // Builds the label as text; presetid is concatenated unescaped, so it must be text
              // that keeps the markup well formed.
              label_string = "<LABEL>" +
                    "<preset>" + presetid + "</preset>" +
                    "<enable>NA</enable>" +
                   "<preamp>NA</preamp>" +
                   "<band0>NA</band0>" +
                   "<band1>NA</band1>" +
                    "<band2>NA</band2>" +
                    "<band3>NA</band3>" +
                    "<band4>NA</band4>" +
                    "<band5>NA</band5>" +
                    "<band6 >NA</band6 >" + 
                    "<band7>NA</band7>"+
                   "</LABEL>";
              
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(label_string);
            // The node is parsed in a separate document, so it must be imported into FLTrackingdoc
            // before it can be appended there.
            XmlNode tempNode1 = FLTrackingdoc.ImportNode(doc.GetElementsByTagName("LABEL")[0], true);
            // There is no duplicate check: calling twice with the same id appends two LABEL
            // elements.
            FLTrackingdoc.DocumentElement.AppendChild(tempNode1);
        }
       
        public void AddedpresetLabelDocument(string presetid,string sld1,string sld2,string sld3,string sld4,string sld5,string sld6,string sld7,string sld8)
        {
            XmlNode labelelemant = FLTrackingdoc.DocumentElement;
            // The XPath selects the first LABEL whose preset child equals presetid; with no match
            // it returns null and the next line throws NullReferenceException.
            XmlNode efxpresetNode = labelelemant.SelectSingleNode("descendant::LABEL[preset='" + presetid + "']");
           // Slider values sld1 to sld8 map in order to band0 to band7 and are stored as text
           // unchanged.
           efxpresetNode.SelectSingleNode("band0").InnerText = sld1;
           efxpresetNode.SelectSingleNode("band1").InnerText = sld2;
           efxpresetNode.SelectSingleNode("band2").InnerText = sld3;
           efxpresetNode.SelectSingleNode("band3").InnerText = sld4;
           efxpresetNode.SelectSingleNode("band4").InnerText = sld5;
           efxpresetNode.SelectSingleNode("band5").InnerText = sld6;
           efxpresetNode.SelectSingleNode("band6").InnerText = sld7;
           efxpresetNode.SelectSingleNode("band7").InnerText = sld8;
        }
        
        #region 생성자
        public TagData()
        {
            // A LABELS root is needed because both label methods go through DocumentElement.
            FLTrackingdoc = new XmlDocument();
            FLTrackingdoc.LoadXml("<LABELS></LABELS>");
        }
#endregion
    }
}
