/*
 * Declares the fields of a WPF page class that raises PropertyChanged: state flags, a speed value,
 * a pulsate period and two Windows Forms timers, with no methods.
 */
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
        const uint nMaxSubID = 255;
        /// <summary>
        /// Static, so both source values are shared by every instance of this page.
        /// </summary>
        private static uint _SourceB;
        private static uint _SourceA;

        private bool bPageReady = false;

        public uint TimeSpeed;
        private bool bReverseSpeed = false;

        private bool bNeedToSavePersonal = false;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool? dialogResult = false;

        /// <summary>
        /// Period in milliseconds; the default of 1000 is one second.
        /// </summary>
        private int nPeriodTimePulsateInMS = 1000;

        private System.Windows.Forms.Timer NotifyCosmicTimer;
        private System.Windows.Forms.Timer NotifybouncingTimer;
        private int countbouncing = 0;
    }
}
