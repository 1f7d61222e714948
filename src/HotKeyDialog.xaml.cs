/*
 * Edits the per-device hotkey bindings for three fixed tasks and registers them on save.
 * UpdateHotKey records the playback and recording endpoint IDs, loads the rows through
 * RefreshHotKeyList, sizes comboIndex to the row count and shows the window modally. Key presses
 * in each row's text box write modifier flags and a key into the HotKeyObject chosen by the box's
 * Tag, while profile combo choices wait in comboIndex. On Save, CheckHotKeyList writes chosen
 * profiles to the registry, builds HotKeyInfo entries from complete rows, hands them to HotKeyMgr
 * and reports keys that failed to register; a failed save reloads the rows instead of closing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.ComponentModel;
using System.Windows.Interop;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for HotKeyDialog.xaml
    /// </summary>
    public partial class HotKeyDialog : Window
    {
        #region Private members

        /// <summary>
        /// Rows bound to lvHotKeyList; a row's position here equals its Index, and the handlers
        /// read that position from the Tag of the row's text box or combo box to find the row.
        /// </summary>
        private ObservableCollection<HotKeyObject> HotKeyObjectList;
        /// <summary>
        /// Playback endpoint; also the endpoint passed to SetHotKeyList and given to placeholder
        /// rows.
        /// </summary>
        private string HotKeyEndpointID;
        /// <summary>
        /// Recording endpoint, used only for the Voice task when saving and when unbinding.
        /// </summary>
        private string HotKeyRecEndpointID;
        private MeltazoProfile MalProfileMgr = null;

        /// <summary>
        /// One entry per row holding the profile combo index picked in this session, or -1 when
        /// nothing was picked; applied only in CheckHotKeyList. It is allocated in UpdateHotKey, so
        /// that method must run before the window is shown.
        /// </summary>
        private int[] comboIndex;

        #endregion

        #region Constructor

        public HotKeyDialog(MeltazoProfile AProfileMgr)
        {
            InitializeComponent();
            MalProfileMgr = AProfileMgr;
            // The collection is bound once here; later refreshes clear and refill this same
            // instance, so the list view keeps its binding.
            HotKeyObjectList = new ObservableCollection<HotKeyObject>();
            lvHotKeyList.DataContext = HotKeyObjectList;
            tboxHotKeyNote2.Text = String.Format(MeltazoUtil.GetResourceString("resStrHotKeyNote2"), MeltazoUtil.GetMenuTextRunAtStartup());
        }

      
        #endregion

        #region Public methods

        /// <summary>
        /// Returns true only when Save succeeded and set DialogResult; Cancel, closing the window,
        /// or a failed save followed by closing returns false.
        /// </summary>
        public bool UpdateHotKey(string AEndpointID, string ARecEndpointID)
        {
            HotKeyEndpointID = AEndpointID;
            HotKeyRecEndpointID = ARecEndpointID;
            RefreshHotKeyList(AEndpointID, ARecEndpointID);

            // Sized after the refresh because its length must match the row count.
            comboIndex = new int[HotKeyObjectList.Count];
            for (int index = 0; index < comboIndex.Length; index++)
                comboIndex[index] = -1;

            if (ShowDialog() == true)
                return true;
            return false;
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Linear search returning the position of the first entry with the given task, or -1 when
        /// the task is absent.
        /// </summary>
        private int GetHotKeyListIndex(HotKeyTask ATaskID, List<HotKeyInfo> AList)
        {
            for (int index = 0; index < AList.Count; index++)
            {
                if (AList[index].TaskID == ATaskID)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds the rows as exactly three entries in fixed order ScoutModeOn, SBX, Voice, so
        /// rows 0, 1 and 2 line up with comboIndex. Each task found in the manager's list is copied
        /// field by field into a new HotKeyInfo; a missing task gets a placeholder that is enabled,
        /// has no keys and carries S_FALSE, which HotKeyObject shows in the normal colour, not the
        /// alert colour.
        /// </summary>
        public void RefreshHotKeyList(string APlayEndpointID, string ARecEndpointID) // the public refresh
        {
            HotKeyObjectList.Clear();
            List<HotKeyInfo> tempList = new List<HotKeyInfo>();
            int[] fxProfileIndices = null;
            // tempList starts empty and is searched afterwards, so the stored bindings for the two
            // endpoints come back through it.
            HotKeyMgr.GetHotKeyList(APlayEndpointID, ARecEndpointID, tempList, ref fxProfileIndices);

            bool bScoutMode = false, bSBX = false, bVoice = false;
            int hotKeyIdx = GetHotKeyListIndex(HotKeyTask.ScoutModeOn, tempList);
            if (hotKeyIdx >= 0)
            {
                bScoutMode = true;
                HotKeyObjectList.Add(new HotKeyObject(HotKeyObjectList.Count,
                    new HotKeyInfo()
                    {
                        TaskID = tempList[hotKeyIdx].TaskID,
                        IsEnabled = tempList[hotKeyIdx].IsEnabled,
                        ModifierKey = tempList[hotKeyIdx].ModifierKey,
                        VirtualKey = tempList[hotKeyIdx].VirtualKey,
                        IsRegistered = tempList[hotKeyIdx].IsRegistered,
                        EndpointID = tempList[hotKeyIdx].EndpointID
                    }));
            }
            else
            {
                HotKeyObjectList.Add(new HotKeyObject(HotKeyObjectList.Count,
                    new HotKeyInfo()
                    {
                        TaskID = HotKeyTask.ScoutModeOn,
                        IsEnabled = true,
                        IsRegistered = (uint)MeltazoLegacy.S_FALSE,
                        EndpointID = HotKeyEndpointID
                    }));
            }

            hotKeyIdx = GetHotKeyListIndex(HotKeyTask.SBX, tempList);
            if (hotKeyIdx >= 0)
            {
                bSBX = true;
                HotKeyObjectList.Add(new HotKeyObject(HotKeyObjectList.Count,
                     new HotKeyInfo()
                     {
                         TaskID = tempList[hotKeyIdx].TaskID,
                         IsEnabled = tempList[hotKeyIdx].IsEnabled,
                         ModifierKey = tempList[hotKeyIdx].ModifierKey,
                         VirtualKey = tempList[hotKeyIdx].VirtualKey,
                         IsRegistered = tempList[hotKeyIdx].IsRegistered,
                         EndpointID = tempList[hotKeyIdx].EndpointID
                     }));
            }
            else
            {
                HotKeyObjectList.Add(new HotKeyObject(HotKeyObjectList.Count,
                    new HotKeyInfo()
                    {
                        TaskID = HotKeyTask.SBX,
                        IsEnabled = true,
                        IsRegistered = (uint)MeltazoLegacy.S_FALSE,
                        EndpointID = HotKeyEndpointID
                    }));
            }

            hotKeyIdx = GetHotKeyListIndex(HotKeyTask.Voice, tempList);
            if (hotKeyIdx >= 0)
            {
                bVoice = true;
                HotKeyObjectList.Add(new HotKeyObject(HotKeyObjectList.Count,
                    new HotKeyInfo()
                    {
                        TaskID = tempList[hotKeyIdx].TaskID,
                        IsEnabled = tempList[hotKeyIdx].IsEnabled,
                        ModifierKey = tempList[hotKeyIdx].ModifierKey,
                        VirtualKey = tempList[hotKeyIdx].VirtualKey,
                        IsRegistered = tempList[hotKeyIdx].IsRegistered,
                        EndpointID = tempList[hotKeyIdx].EndpointID
                    }));
            }
            else
            {
                HotKeyObjectList.Add(new HotKeyObject(HotKeyObjectList.Count,
                    new HotKeyInfo()
                    {
                        TaskID = HotKeyTask.Voice,
                        IsEnabled = true,
                        IsRegistered = (uint)MeltazoLegacy.S_FALSE,
                        EndpointID = HotKeyEndpointID
                    }));
            }

            // The master checkbox is ticked only if at least one task came from the manager and
            // every row is enabled. Example: only SBX stored and enabled, with both placeholders
            // enabled, gives checked; SBX stored but disabled gives unchecked; nothing stored
            // gives unchecked even though all three placeholders are enabled.
            bool enableState = (bScoutMode || bSBX || bVoice);

            if (enableState)
            {
                for (int index = 0; index < HotKeyObjectList.Count; index++)
                {
                    if (!HotKeyObjectList[index].HotKeyEnabled)
                    {
                        enableState = false;
                        break;
                    }
                }
            }

            ckboxHotKeyEnable.IsChecked = enableState;
        }

        /// <summary>
        /// Returns true when every complete hotkey registered, or, when no row is complete, when
        /// unbinding either endpoint reported success.
        /// </summary>
        private bool CheckHotKeyList()
        {
            //set profiles for each 
            for (int i = 0; i < comboIndex.Length; i++)
            {
                // -1 means this row's combo was not touched, so nothing is written for it.
                if (comboIndex[i] != -1)
                {
                    HotKeyObjectList[i].SelectedProfileIndex = comboIndex[i];
                    if (MalProfileMgr != null)
                    {
                        // The combo index is used directly as an index into this list, so the
                        // combo items must be in the order GetProfileList returns. The registry
                        // value is named after the task enum name, such as "SBX", and holds the
                        // profile's display name.
                        List<MeltazoAppSavedProfileInfo> tempList = MalProfileMgr.GetProfileList();
                        //get chosen profile
                        string chosenProfile = tempList[HotKeyObjectList[i].SelectedProfileIndex].DisplayName;
                        //get profile type
                        string profileType = HotKeyObjectList[i].HotKeyTastID.ToString();
                        //save it in the registry
                        MeltazoUtil.SetCurrentUserRegistryKey("", profileType, chosenProfile);
                    }
                }
            }

            List<HotKeyInfo> hotKeyInfoList = new List<HotKeyInfo>();
            for (int index = 0; index < HotKeyObjectList.Count; index++)
            {
                // Only rows with both a modifier and a key are sent; UpdateHotKeyObject zeroes
                // half-entered rows, so a row with neither counts as unbound and is left out.
                if ((HotKeyObjectList[index].HotKeyModifierKey != 0) &&
                    (HotKeyObjectList[index].HotKeyVirtualKey != 0))
                {
                    string hkEndpoint = HotKeyEndpointID;       // assume device playback
                    // The voice task belongs to the recording device; all others use the
                    // playback device.
                    if (HotKeyObjectList[index].HotKeyTastID == HotKeyTask.Voice)
                        hkEndpoint = HotKeyRecEndpointID;       // device recording so override playback endpoint

                    // Every entry takes its enabled state from the master checkbox, not from the
                    // row's own HotKeyEnabled.
                    hotKeyInfoList.Add(new HotKeyInfo()
                    {
                        EndpointID = hkEndpoint,
                        IsEnabled = ckboxHotKeyEnable.IsChecked == true,
                        ModifierKey = HotKeyObjectList[index].HotKeyModifierKey,
                        VirtualKey = HotKeyObjectList[index].HotKeyVirtualKey,
                        TaskID = HotKeyObjectList[index].HotKeyTastID
                    });
                }
            }

            if (hotKeyInfoList.Count > 0)
            {
                // The whole list goes in one call under the playback endpoint, each entry carrying
                // its own endpoint. Success is then judged per entry by reading IsRegistered back
                // from these same objects.
                if (HotKeyMgr.SetHotKeyList(HotKeyEndpointID, hotKeyInfoList))
                {
                    int failedCount = 0;
                    string failedKeys = "";
                    for (int index = 0; index < hotKeyInfoList.Count; index++)
                    {
                        // S_OK and S_FALSE both count as success, matching
                        // HotKeyObject.HotKeyFontBrush; any other code marks the key as failed.
                        if ((hotKeyInfoList[index].IsRegistered != MalConst.S_OK) &&
                            (hotKeyInfoList[index].IsRegistered != MalConst.S_FALSE))
                        {
                            failedCount++;
                            failedKeys = failedKeys + hotKeyInfoList[index].KeySequence + ", ";
                        }
                    }

                    if (failedCount <= 0)
                        return true;

                    // One failure and several failures use different message resources.
                    if (failedCount == 1)
                    {
                        // Drops the trailing ", " left by the loop; failedCount is at least 1
                        // here, so at least one separator exists. Example: "K1, K2, " becomes "K1,
                        // K2".
                        failedKeys = failedKeys.Remove(failedKeys.Length - 2);
                        System.Windows.MessageBox.Show(String.Format(MeltazoUtil.GetResourceString("resStrErrHotKeyFailed"), failedKeys),
                            App.AppTitle);
                    }
                    else
                    {
                        // more
                        failedKeys = failedKeys.Remove(failedKeys.Length - 2);
                        System.Windows.MessageBox.Show(String.Format(MeltazoUtil.GetResourceString("resStrErrMoreHotKeyFailed"), failedKeys),
                            App.AppTitle);
                    }

                    // Returning false keeps the dialog open; the Save handler then reloads the
                    // rows.
                    return false;

                }
                else
                {
                    return false;
                }
            }
            else
            {
                // With no complete row, saving means clearing both endpoints. The
                // non-short-circuit | makes the second call run even when the first returns true,
                // and the result is true if either succeeded.
                return (HotKeyMgr.UnbindAllHotKey(HotKeyEndpointID) | HotKeyMgr.UnbindAllHotKey(HotKeyRecEndpointID));
            }
        }

        #endregion

        private void gridDragMove_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only single clicks start a drag, so a double click on the grid does not enter
            // DragMove.
            if (e.ClickCount <= 1)
                DragWindow(sender, e);
        }

        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btnHotKeySave_Click(object sender, RoutedEventArgs e)
        {
            if (CheckHotKeyList())
            {
                DialogResult = true;
            }
            else
            {
                // Reloads from the manager so each row shows its real registration state, and the
                // dialog stays open for another try.
                RefreshHotKeyList(HotKeyEndpointID, HotKeyRecEndpointID);
            }
        }

        private void btnHotKeyCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false; bindings already
            // removed by Unbind All stay removed.
            Close();
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox))
                return;
            // An unmodified Tab passes through so focus can leave the box; every other key is
            // swallowed, so the box never receives typed text.
            if ((Keyboard.Modifiers == ModifierKeys.None) && (e.Key == Key.Tab))
            {
                return;
            }
            e.Handled = true;

            // While Alt is held WPF reports Key.System and puts the real key in SystemKey.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);

            uint flags = 0; // assume MOD_NONE (no modifiers)
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                flags |= 0x0002; // MOD_CONTROL
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                flags |= 0x0004; // MOD_SHIFT
            if ((Keyboard.Modifiers & ModifierKeys.Alt) != 0)
                flags |= 0x0001; // MOD_ALT

            try
            {
                // A Tag that is not an int throws, and the empty catch then ignores the key press.
                int index = (int)((sender as TextBox).Tag);
                if ((index >= 0) && (index < HotKeyObjectList.Count))
                {
                    // The modifier set is replaced on every key press, not merged with earlier
                    // ones.
                    HotKeyObjectList[index].HotKeyModifierKey = flags;

                    // A modifier or Windows key alone stores key 0, leaving the row incomplete
                    // until another key arrives. Example: Ctrl then A gives modifier 0x0002 with
                    // A's value; Ctrl alone gives 0x0002 and 0.
                    if ((key != Key.LeftShift) &&
                        (key != Key.RightShift) &&
                        (key != Key.LeftCtrl) &&
                        (key != Key.RightCtrl) &&
                        (key != Key.LeftAlt) &&
                        (key != Key.RightAlt) &&
                        (key != Key.LWin) &&
                        (key != Key.RWin))
                    {
                        // Stores the WPF Key enum value itself, cast to uint.
                        HotKeyObjectList[index].HotKeyVirtualKey = (uint)key;
                    }
                    else
                    {
                        HotKeyObjectList[index].HotKeyVirtualKey = 0;
                    }
                }
            }
            catch { };
        }

        private void TextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox))
                return;

            e.Handled = true;
            try
            {
                int index = (int)((sender as TextBox).Tag);

                // Normalises the row on key release, so a combination left half-entered is
                // cleared.
                UpdateHotKeyObject(index);
            }
            catch { };
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is TextBox))
                return;

            try
            {
                int index = (int)((sender as TextBox).Tag);
                // Same normalisation when focus leaves the box.
                UpdateHotKeyObject(index);
            }
            catch { };
        }

        /// <summary>
        /// Keeps each row complete or empty: a modifier without a key, or a key without a modifier,
        /// clears both. Example: pressing and releasing only Shift leaves 0x0004 and 0, so both
        /// become 0; F5 alone gives modifier 0, so the key is cleared too.
        /// </summary>
        private void UpdateHotKeyObject(int AIndex)
        {
            if ((AIndex >= 0) && (AIndex < HotKeyObjectList.Count))
            {
                if (HotKeyObjectList[AIndex].HotKeyModifierKey == 0)
                {
                    HotKeyObjectList[AIndex].HotKeyVirtualKey = 0;
                }
                if (HotKeyObjectList[AIndex].HotKeyVirtualKey == 0)
                {
                    HotKeyObjectList[AIndex].HotKeyModifierKey = 0;
                }
            }
        }


        private void btnHotKeyUnbindAll_Click(object sender, RoutedEventArgs e)
        {
            // Unbinding happens at once and is not undone by Cancel.
            if (System.Windows.MessageBox.Show(MeltazoUtil.GetResourceString("resStrConfirmClearHotKeys"),
                App.AppTitle, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                HotKeyMgr.UnbindAllHotKey(HotKeyEndpointID);
                HotKeyMgr.UnbindAllHotKey(HotKeyRecEndpointID);
                RefreshHotKeyList(HotKeyEndpointID, HotKeyRecEndpointID);
            }
        }

        //selecting profile for a hotkey
        private void cboxProfile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            try
            {
                int index = (int)((sender as ComboBox).Tag);
                if ((index >= 0) && (index < HotKeyObjectList.Count))
                {
                    int selectedIndex = (sender as ComboBox).SelectedIndex;
                    // Only the choice is recorded; CheckHotKeyList applies it on Save. A cleared
                    // selection reports -1, which reads the same as no choice.
                    comboIndex[index] = selectedIndex;
                }
            }
            catch { };
        }


    }
}
