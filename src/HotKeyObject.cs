/*
 * Wraps one HotKeyInfo as a bindable row for the hotkey list view. Getters read straight through
 * to the wrapped info. The modifier, key and modifier-profile setters write into it and then raise
 * PropertyChanged for "HotKeySequence", so a binding re-reads the sequence text from
 * hkInfo.KeySequence.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Meltazo
{
    public class HotKeyObject : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Every property reads and writes through this field.
        /// </summary>
        private HotKeyInfo hkInfo; // internal member to store hotkey info
        private System.Collections.Generic.List<Meltazo.MeltazoAppSavedProfileInfo> ProfileList;

        #region Public methods
        public void AssignProfileList(System.Collections.Generic.List<Meltazo.MeltazoAppSavedProfileInfo> tempList)
        {
            ProfileList = tempList;
        }
        #endregion


        public HotKeyObject(int AIndex, HotKeyInfo AHotKeyInfo)
        {
            // Index is the row's position, supplied by the caller.
            this.Index = AIndex;
            hkInfo = AHotKeyInfo;
        }

        public int Index { get; set; }
        public HotKeyTask HotKeyTastID
        {
            get { return hkInfo.TaskID; }
        }
        public bool HotKeyEnabled
        {
            get { return hkInfo.IsEnabled; }
        }
        public string HotKeyTaskName
        {
            get { return hkInfo.TaskName; }
        }
        public string HotKeySequence
        {
            get { return hkInfo.KeySequence; }
            // Assignments are discarded; the text changes only through HotKeyModifierKey,
            // HotKeyVirtualKey and HotKeyModifierProfileIndex.
            set {  }
        }
        public int SelectedProfileIndex
        {
            get { return hkInfo.SelectedProfileIndex; }
            set { hkInfo.SelectedProfileIndex = value; }
        }
        public Visibility HasProfile
        {
            get { return hkInfo.HasProfile; }
        }
        public string[] CmbProfile
        {
            // Builds a new array of display names from hkInfo.ProfileList on each read, in list
            // order, or returns null when there is no list.
            get
            {
                if (hkInfo.ProfileList != null)
                {
                    string[] profileNames = new string[hkInfo.ProfileList.Count];
                    for (int index = 0; index < hkInfo.ProfileList.Count; index++)
                    {
                        profileNames[index] = hkInfo.ProfileList[index].DisplayName.ToString(); // put profile names into a string array
                    }
                    return profileNames;
                }
                return null;
            }
        }
        public uint HotKeyModifierProfileIndex
        {
            set
            {
                hkInfo.ModifierProfileIndex = value;
                OnPropertyChanged("HotKeySequence");
            }
            get { return hkInfo.ModifierProfileIndex; }
        }
        public uint HotKeyModifierKey
        {
            set
            {
                hkInfo.ModifierKey = value;
                OnPropertyChanged("HotKeySequence");
            }
            get { return hkInfo.ModifierKey; }
        }

        public uint HotKeyVirtualKey
        {
            set
            {
                hkInfo.VirtualKey = value;
                OnPropertyChanged("HotKeySequence");
            }
            get { return hkInfo.VirtualKey; }
        }

        public System.Windows.Media.SolidColorBrush HotKeyFontBrush
        {
            get
            {
                // S_OK and S_FALSE get the fixed colour; any other registration code gets the
                // alert colour. A new brush is made on each read.
                if ((hkInfo.IsRegistered == MalConst.S_OK) || (hkInfo.IsRegistered == MalConst.S_FALSE))
                    return (SolidColorBrush)new BrushConverter().ConvertFrom("#FF9D7427");
                return MeltazoUtil.GetAlertTextColor();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string info)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
        }
    }
}
