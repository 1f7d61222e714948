/*
 * Holds one lighting profile entry as bindable properties: a slot number plus name, pattern,
 * direction, speed and image values kept as strings. Each setter stores the value and then raises
 * PropertyChanged with the property's own name, even when the new value equals the old one, so
 * bound views refresh on every assignment.
 */
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;

namespace Meltazo
{
    public class LightingProfileNameValue : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Raises nothing while no handler is attached; the name passed must match a property name
        /// exactly for bindings to pick it up.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {

                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Variables


        /// <summary>
        /// The slot number is the only numeric field; the rest are stored as text without parsing
        /// or range checks.
        /// </summary>
        private int _SlotID;
        private string _LightingProfileName;
        private string _PatternNumber;
        private string _DirectionFlagNumber;
        private string _DirectionNumber;
        private string _LightingSpeed;
        private string _ImageName;
        #endregion

        #region 



        public int  SlotID
        {
            get{ return this._SlotID;}
            set
            {
                _SlotID = value;
                // The string literal must be kept in step with the property name if the property
                // is renamed.
                OnPropertyChanged("SlotID");

            }
        }
        public string LightingProfileName
        {
            get { return this._LightingProfileName; }
            set
            {
                _LightingProfileName = value;
                OnPropertyChanged("LightingProfileName");

            }
        }
        public string PatternNumber
        {
            get { return this._PatternNumber; }
            set
            {
                _PatternNumber = value;
                OnPropertyChanged("PatternNumber");

            }
        }
        public string DirectionFlagNumber
        {
            get { return this._DirectionFlagNumber; }
            set
            {
                _DirectionFlagNumber = value;
                OnPropertyChanged("DirectionFlagNumber");

            }
        }
        public string DirectionNumber
        {
            get { return this._DirectionNumber; }
            set
            {
                _DirectionNumber = value;
                OnPropertyChanged("DirectionNumber");

            }
        }
        public string LightingSpeed
        {
            get  { return this._LightingSpeed; }
            set
            {
                _LightingSpeed = value;
                OnPropertyChanged("LightingSpeed");

            }
        }
        public string ImageName
        {
            get { return this._ImageName; }
            set
            {
                // The image name is stored as given; nothing here checks that a matching image
                // exists.
                _ImageName = value;
                OnPropertyChanged("ImageName");

            }
        }

        #endregion


    }
}
