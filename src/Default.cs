/*
 * Holds a set of brushes, colors and an integer counter, and raises PropertyChanged with the
 * property's name each time a setter runs, so a WPF binding target can refresh. Color_AutoChange
 * turns a numeric code into a named solid brush and assigns it through the FontColor1 setter, so
 * that the notification fires. Subscribing to and unsubscribing from the event both use a
 * compare-and-swap loop on one shared delegate field, so concurrent callers do not overwrite each
 * other's handlers.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Threading;
using System.Media;

namespace Meltazo
{
	public class Default : INotifyPropertyChanged
	{
        #region define changed event
        /// <summary>
        /// Backing delegate for the event; it stays null while no handler is attached.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Takes a snapshot of the current delegate list and builds the combined list from
                // it.
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(propertyChangedEventHandler2, value);
                    // The swap succeeds only if the field still holds the snapshot. If another
                    // thread changed it in between, CompareExchange returns the newer value and
                    // the loop retries with it, so neither subscription is lost.
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
            // Mirrors add, using Delegate.Remove inside the same retry loop. Removing a handler
            // that was never added leaves the list as it is.
            remove
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.propertyChanged;
                PropertyChangedEventHandler propertyChangedEventHandler2;
                do
                {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Remove(propertyChangedEventHandler2, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, value2, propertyChangedEventHandler2);
                }
                while (propertyChangedEventHandler != propertyChangedEventHandler2);
            }
        }
        /// <summary>
        /// Does nothing when no handler is attached. The name passed in must match the public
        /// property name exactly, or bindings on that property will not refresh.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.propertyChanged != null)
            {
                this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region props
        /// <summary>
        /// Every brush property starts as null until it is assigned, so bound elements get no brush
        /// from it before then.
        /// </summary>
        private Brush _FontColor1 = null;
        public Brush FontColor1
        {
            
            get { return _FontColor1; }
            set
            {
                _FontColor1 = value;
                // The event fires on every assignment, even when the new brush is the same
                // instance as the old one.
                OnPropertyChanged("FontColor1");
            }
        }

        private Brush _Thebackground1 = null;
        public Brush TheBackground1
        {

            get { return _Thebackground1; }
            set
            {
                _Thebackground1 = value;
                OnPropertyChanged("TheBackground1");
            }
        }

        private Brush _FontColor2 = null;
        public Brush FontColor2
        {

            get { return _FontColor2; }
            set
            {
                _FontColor2 = value;
                OnPropertyChanged("FontColor2");
            }
        }

        /// <summary>
        /// Color is a struct, so these fields hold default(Color) until they are set, never null.
        /// </summary>
        private Color _SoloColor;
        public Color SoloColor
        {

            get { return _SoloColor; }
            set
            {
                _SoloColor = value;
                OnPropertyChanged("SoloColor");
            }
        }

        private Color _ChooseColor;
        public Color ChooseColor
        {

            get { return _ChooseColor; }
            set
            {
                _ChooseColor = value;
                OnPropertyChanged("ChooseColor");
            }
        }

        private Color _ChooseColor1;
        public Color ChooseColor1
        {

            get { return _ChooseColor1; }
            set
            {
                _ChooseColor1 = value;
                OnPropertyChanged("ChooseColor1");
            }
        }

        private Color _ChooseColor2;
        public Color ChooseColor2
        {

            get { return _ChooseColor2; }
            set
            {
                _ChooseColor2 = value;
                OnPropertyChanged("ChooseColor2");
            }
        }

        private Color _ChooseColor3;
        public Color ChooseColor3
        {

            get { return _ChooseColor3; }
            set
            {
                _ChooseColor3 = value;
                OnPropertyChanged("ChooseColor3");
            }
        }

        private Color _ChooseColor4;
        public Color ChooseColor4
        {

            get { return _ChooseColor4; }
            set
            {
                _ChooseColor4 = value;
                OnPropertyChanged("ChooseColor4");
            }
        }

        private Color _ChooseColor5;
        public Color ChooseColor5
        {

            get { return _ChooseColor5; }
            set
            {
                _ChooseColor5 = value;
                OnPropertyChanged("ChooseColor5");
            }
        }

        private Color _ChooseColor6;
        public Color ChooseColor6
        {

            get { return _ChooseColor6; }
            set
            {
                _ChooseColor6 = value;
                OnPropertyChanged("ChooseColor6");
            }
        }

        private Color _ChooseColor7;
        public Color ChooseColor7
        {

            get { return _ChooseColor7; }
            set
            {
                _ChooseColor7 = value;
                OnPropertyChanged("ChooseColor7");
            }
        }
        private Brush _FontColor3 = null;
        public Brush FontColor3
        {

            get { return _FontColor3; }
            set
            {
                _FontColor3 = value;
                OnPropertyChanged("FontColor3");
            }
        }
        /// <summary>
        /// Num starts at 0, and its setter notifies on every write, including writes of the value
        /// it already holds.
        /// </summary>
        private int _Num = 0;
        public int Num
        {
            get
            {
                return _Num;
            }
            set
            {
                _Num = value;
                OnPropertyChanged("Num");
            }
        }
        #endregion

        public void RunColorThread(object msgobj)
        {

        }

        /// <summary>
        /// Maps Co to a brush: 1 gives Green, 2 gives Red and 3 gives Blue. Any other value assigns
        /// nothing and raises no notification.
        /// </summary>
        public void Color_AutoChange(int Co,Brush BtnName)
        {
            switch (Co)
            {
                case 1:
                    // BrushConverter parses the color name into a SolidColorBrush, and each call
                    // creates a new converter. Assigning through the property rather than the
                    // field is what raises PropertyChanged("FontColor1"). For example, Co = 2
                    // leaves FontColor1 as a red brush, and bound text updates to red.
                    FontColor1 = (SolidColorBrush)new BrushConverter().ConvertFromString("Green");
                    break;
                case 2:
                    FontColor1 = (SolidColorBrush)new BrushConverter().ConvertFromString("Red");
                    break;
                case 3:
                    FontColor1 = (SolidColorBrush)new BrushConverter().ConvertFromString("Blue");
                    break;
            }
        }
    }
}
