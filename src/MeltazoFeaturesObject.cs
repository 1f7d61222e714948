/*
 * Backs a WPF list of feature entries. MeltazoFeaturesObject holds one entry's ID, title, logo
 * brushes and two visibilities, and raises PropertyChanged so bound views update.
 * MeltazoFeaturesNameList builds a static table of localized titles once, and CreateMeltazoObject
 * reads titles from it, so the table must be initialized before any entry is created.
 * MeltazoFeaturesList is an observable collection filled from whichever ID array FeaturesListType
 * selects, and it keeps entries in that array's order. It shows or hides all entries one per 50 ms
 * timer tick, raising OnShowFeature or OnHideFeature on each step with false, and with true on the
 * last step.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;

namespace Meltazo
{
    /// <summary>
    /// Item model for one feature. Of its properties, only Title, the two logo sources and the two
    /// visibilities notify on change.
    /// </summary>
    public class MeltazoFeaturesObject: INotifyPropertyChanged
    {
        private MeltazoFeaturesID _featureid; 
        private int _listindex;
        private string _title;
        private ImageSource _logoimagesource;
        private ImageSource _logooverimagesource;

        private Visibility _featurevisibility;
        /// <summary>
        /// Starts collapsed. SetGroupSelected on the owning list switches it for all items at once.
        /// </summary>
        private Visibility _groupselectedvisibility = Visibility.Collapsed;  
        
        /// <summary>
        /// Fields are assigned directly, so construction raises no PropertyChanged. The logos are
        /// picked from the ID here, and ID has no setter.
        /// </summary>
        public MeltazoFeaturesObject(MeltazoFeaturesID AID, int AListIndex, string ATitle, Visibility AInitialVisibility)
        {
            _featureid = AID;  
            _listindex = AListIndex;
            _title = ATitle;
            _featurevisibility = AInitialVisibility;
            AssignLogoImage(_featureid);            
        }

        private void AssignLogoImage(MeltazoFeaturesID AID)
        {
            // On any other UI generation both logos stay null, whatever the ID.
            if (!ProductInfo.IsUIGeneration3())
            {
                //Only U3 has feature logo
                _logoimagesource = null;
                _logooverimagesource = null;
                return;
            }

            // Equalizer and CustomEQ share the EQ icons. IDs without a case here, such as Karaoke
            // or EAXReverb, get null logos.
            switch (AID)
            {
                //UI Generation 3 icons
                case MeltazoFeaturesID.THXTruStudioPro:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconSBXNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconSBXOver");
                    break;

                case MeltazoFeaturesID.MicLineIn:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconCVNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconCVOver");
                    break;

                case MeltazoFeaturesID.ScoutMode:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconScoutNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconScoutOver");
                    break;

                case MeltazoFeaturesID.SpeakerHeadphone:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconSpkrsNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconSpkrsOver");
                    break;

                case MeltazoFeaturesID.Cinematic:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconCinematicsNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconCinematicsOver");
                    break;

                case MeltazoFeaturesID.Mixer:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconMixerNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconMixerOver");
                    break;

                case MeltazoFeaturesID.Equalizer:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconEQNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconEQOver");
                    break;

                case MeltazoFeaturesID.CustomEQ:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconEQNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconEQOver");
                    break;

                case MeltazoFeaturesID.JackSetup:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconJackNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconJackOver");
                    break;

                case MeltazoFeaturesID.AdvanceFeatures:
                    _logoimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconAdvanceNormal");
                    _logooverimagesource = MeltazoUtil.GetResourceImageBrush("ImageFeatureIconAdvanceOver");
                    break;

                default:
                    _logoimagesource = null;
                    _logooverimagesource = null;
                    break;
            }
        }

        /// <summary>
        /// Read-only, because the logos were chosen from it in the constructor.
        /// </summary>
        public MeltazoFeaturesID ID
        {
            get
            {
                return _featureid;
            }
        }

        /// <summary>
        /// Position of the feature in the list it was created from, used by AddMeltazoObject to
        /// keep insertion order. Setting it raises no PropertyChanged.
        /// </summary>
        public int ListIndex
        {
            get
            {
                return _listindex;
            }
            set
            {
                _listindex = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public ImageSource LogoImageSource
        {
            get
            {
                return _logoimagesource;
            }
            set
            {
                _logoimagesource = value;
                OnPropertyChanged("LogoImageSource");
            }
        }
        
        public ImageSource LogoOverImageSource
        {
            get
            {
                return _logooverimagesource;
            }
            set
            {
                _logooverimagesource = value;
                OnPropertyChanged("LogoOverImageSource");
            }
        }
 
        public Visibility FeatureVisibility
        {
            get
            {
                return _featurevisibility;
            }
            set
            {
                _featurevisibility = value;
                OnPropertyChanged("FeatureVisibility");
            }
        }

        public Visibility GroupSelectedVisibility
        {
            get
            {
                return _groupselectedvisibility;
            }
            set
            {
                _groupselectedvisibility = value;
                OnPropertyChanged("GroupSelectedVisibility");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the new value is stored and nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }          
    }

    /// <summary>
    /// Static table of localized feature names indexed by the numeric value of MeltazoFeaturesID.
    /// </summary>
    public class MeltazoFeaturesNameList
    {
        //Allocation when initializing the class
        private static string[] FeatureNameList;

        /// <summary>
        /// Makes InitializeFeatureNameList run its body only once. Later calls return at once, so
        /// passing a different AIsUpper afterwards has no effect.
        /// </summary>
        private static bool HasInitialized = false;

        public static void InitializeFeatureNameList(bool AIsUpper)
        {
            if (HasInitialized)
                return;

            HasInitialized = true;

            // The table has one slot per MeltazoFeaturesID name and is indexed by the ID's numeric
            // value. This requires the enum values to run from 0 with no gaps; an ID at or past
            // the length throws IndexOutOfRangeException.
            FeatureNameList = new string[MeltazoFeaturesList.TotalMeltazoFeaturesPage];

            FeatureNameList[(int)MeltazoFeaturesID.THXTruStudioPro] = MeltazoUtil.GetResourceString("resStrFtTHXTruStudioPro");
            FeatureNameList[(int)MeltazoFeaturesID.MicLineIn] = MeltazoUtil.GetResourceString("resStrFtMicLineIn");
            FeatureNameList[(int)MeltazoFeaturesID.ScoutMode] = MeltazoUtil.GetResourceString("resStrFtScoutMode");
            // On headset products the same page gets the headphones string instead.
            if (ProductInfo.IsHeadsetProduct())
            {
                FeatureNameList[(int)MeltazoFeaturesID.SpeakerHeadphone] = MeltazoUtil.GetResourceString("resStrHeadphones");
            }
            else
            {
                FeatureNameList[(int)MeltazoFeaturesID.SpeakerHeadphone] = MeltazoUtil.GetResourceString("resStrFtSpeakerHp");
            }

            FeatureNameList[(int)MeltazoFeaturesID.Cinematic] = MeltazoUtil.GetResourceString("resStrFtCinematic");
            FeatureNameList[(int)MeltazoFeaturesID.Mixer] = MeltazoUtil.GetResourceString("resStrFtMixer");
            FeatureNameList[(int)MeltazoFeaturesID.Equalizer] = MeltazoUtil.GetResourceString("resStrFtEqualizer");
            // Equalizer and SBXEqualizer share one title.
            FeatureNameList[(int)MeltazoFeaturesID.SBXEqualizer] = MeltazoUtil.GetResourceString("resStrFtEqualizer");
            FeatureNameList[(int)MeltazoFeaturesID.Karaoke] = MeltazoUtil.GetResourceString("resStrFtKaraoke");
            FeatureNameList[(int)MeltazoFeaturesID.JackSetup] = MeltazoUtil.GetResourceString("resStrFtJackSetup");
            FeatureNameList[(int)MeltazoFeaturesID.EAXReverb] = MeltazoUtil.GetResourceString("resStrFtEAXEffects");
            FeatureNameList[(int)MeltazoFeaturesID.AdvanceFeatures] = MeltazoUtil.GetResourceString("resStrFtAdvance");
            FeatureNameList[(int)MeltazoFeaturesID.SBUpgradePage] = MeltazoUtil.GetResourceString("resStrFtSBUpgrade");
            FeatureNameList[(int)MeltazoFeaturesID.SBGamingPage] = MeltazoUtil.GetResourceString("resStrFtSBGaming");
            // The pages without a feature name get empty strings so every slot is non-null before
            // the uppercase pass.
            FeatureNameList[(int)MeltazoFeaturesID.THXDemoPage] = "";
            FeatureNameList[(int)MeltazoFeaturesID.CrystalVoiceDemoPage] = "";
            FeatureNameList[(int)MeltazoFeaturesID.HWSpkProfile] = "";
            FeatureNameList[(int)MeltazoFeaturesID.HWMicProfile] = "";
            // CustomEQ gets its own resource string, separate from the Equalizer title.
            FeatureNameList[(int)MeltazoFeaturesID.CustomEQ] = MeltazoUtil.GetResourceString("resStrFtSBXEQ");
            FeatureNameList[(int)MeltazoFeaturesID.ProductPage] = "";
            FeatureNameList[(int)MeltazoFeaturesID.Profile] = "";

            // ToUpper follows the current culture's casing rules.
            if (AIsUpper)
            {
                for (int i = 0; i < FeatureNameList.Length; ++i)
                {
                    FeatureNameList[i] = FeatureNameList[i].ToUpper();
                }
            }
        }

        /// <summary>
        /// Before InitializeFeatureNameList has run, the array is null and this indexing fails. The
        /// pages set to "" above return empty titles.
        /// </summary>
        public static string GetFeatureName(MeltazoFeaturesID AID)
        {
            return FeatureNameList[(int)AID];
        }
    }

    /// <summary>
    /// Observable list of feature items. An ID appears only if it is in the selected ID array and
    /// MeltazoUtil.HasFeaturesPage returns true for it.
    /// </summary>
    public class MeltazoFeaturesList : System.Collections.ObjectModel.ObservableCollection<MeltazoFeaturesObject>
    {
        /// <summary>
        /// Count of enum names, used to size the static name table.
        /// </summary>
        public static int TotalMeltazoFeaturesPage = Enum.GetNames(typeof(MeltazoFeaturesID)).Length;

        //This list is to store the possible features for playback settings
        private MeltazoFeaturesID[] PlaybackFeaturesIDList = new MeltazoFeaturesID[] {
            MeltazoFeaturesID.SBXEqualizer
        };

        //This list is to store the possible features for recording settings
        private MeltazoFeaturesID[] RecordingFeaturesIDList = new MeltazoFeaturesID[] {
            MeltazoFeaturesID.MicLineIn
        };

        //This list is to store the possible features for device settings
        private MeltazoFeaturesID[] DeviceFeaturesIDList = new MeltazoFeaturesID[] {
            MeltazoFeaturesID.SpeakerHeadphone,
            MeltazoFeaturesID.Mixer,
            MeltazoFeaturesID.AdvanceFeatures
        };

        //This list is to store all the features
        private MeltazoFeaturesID[] AllFeaturesIDList = new MeltazoFeaturesID[] {
            MeltazoFeaturesID.Karaoke,
            MeltazoFeaturesID.THXTruStudioPro,
            MeltazoFeaturesID.MicLineIn,
            MeltazoFeaturesID.ScoutMode,
            MeltazoFeaturesID.SpeakerHeadphone,
            MeltazoFeaturesID.Cinematic,
            MeltazoFeaturesID.Mixer,
            MeltazoFeaturesID.Equalizer,
            MeltazoFeaturesID.CustomEQ,
            MeltazoFeaturesID.JackSetup,
            MeltazoFeaturesID.EAXReverb,
            MeltazoFeaturesID.AdvanceFeatures,
            MeltazoFeaturesID.SBUpgradePage,
            MeltazoFeaturesID.SBGamingPage
        };

        /// <summary>
        /// Starts empty, so InitializeFeatures and RefreshList add nothing until FeaturesListType
        /// is set. The setter swaps in one of the arrays above by reference.
        /// </summary>
        private MeltazoFeaturesID[] CurrentFeaturesList = new MeltazoFeaturesID[]
        {
        };

        private HideFeatureEventHandler OnShowFeatureHandler;
        /// <summary>
        /// The add and remove accessors swap the delegate with Interlocked.CompareExchange. If
        /// another thread changed it between the read and the swap, they retry, so concurrent
        /// subscribes and unsubscribes are not lost and no lock is needed.
        /// </summary>
        public event HideFeatureEventHandler OnShowFeature
        {
            add
            {
                HideFeatureEventHandler _OnShowFeatureHandler = OnShowFeatureHandler;
                HideFeatureEventHandler Comparand;
                do
                {
                    Comparand = _OnShowFeatureHandler;
                    _OnShowFeatureHandler = System.Threading.Interlocked.CompareExchange<HideFeatureEventHandler>(ref OnShowFeatureHandler, (HideFeatureEventHandler)Delegate.Combine(Comparand, value), Comparand);
                }
                while (_OnShowFeatureHandler != Comparand);
            }
            remove
            {
                HideFeatureEventHandler _OnShowFeatureHandler = OnShowFeatureHandler;
                HideFeatureEventHandler Comparand;
                do
                {
                    Comparand = _OnShowFeatureHandler;
                    _OnShowFeatureHandler = System.Threading.Interlocked.CompareExchange<HideFeatureEventHandler>(ref OnShowFeatureHandler, (HideFeatureEventHandler)Delegate.Remove(Comparand, value), Comparand);
                }
                while (_OnShowFeatureHandler != Comparand);
            }
        }

        private HideFeatureEventHandler OnHideFeatureHandler;
        /// <summary>
        /// Uses the same lock-free subscribe pattern as OnShowFeature.
        /// </summary>
        public event HideFeatureEventHandler OnHideFeature
        {
            add
            {
                HideFeatureEventHandler _OnHideFeatureHandler = OnHideFeatureHandler;
                HideFeatureEventHandler Comparand;
                do
                {
                    Comparand = _OnHideFeatureHandler;
                    _OnHideFeatureHandler = System.Threading.Interlocked.CompareExchange<HideFeatureEventHandler>(ref OnHideFeatureHandler, (HideFeatureEventHandler)Delegate.Combine(Comparand, value), Comparand);
                }
                while (_OnHideFeatureHandler != Comparand);
            }
            remove
            {
                HideFeatureEventHandler _OnHideFeatureHandler = OnHideFeatureHandler;
                HideFeatureEventHandler Comparand;
                do
                {
                    Comparand = _OnHideFeatureHandler;
                    _OnHideFeatureHandler = System.Threading.Interlocked.CompareExchange<HideFeatureEventHandler>(ref OnHideFeatureHandler, (HideFeatureEventHandler)Delegate.Remove(Comparand, value), Comparand);
                }
                while (_OnHideFeatureHandler != Comparand);
            }
        }

        private System.Windows.Threading.DispatcherTimer ShowHideTimer;
        /// <summary>
        /// True means a run shows items from the first onward; false means it hides them from the
        /// last back.
        /// </summary>
        private bool TimerToShowOrHide;
        /// <summary>
        /// In show mode this is one past the item just shown. In hide mode it is the item to
        /// collapse next.
        /// </summary>
        private int TimerCurrentIndex;
        /// <summary>
        /// Set while a run is in progress. Both start methods return early while it is set, so a
        /// show or hide requested during a run is dropped, not queued.
        /// </summary>
        private bool TimerBusy;

        public MeltazoFeaturesList()
        {
            // A DispatcherTimer ticks on the dispatcher thread that created it, so the tick
            // handler can change the bound items directly.
            ShowHideTimer = new System.Windows.Threading.DispatcherTimer();
            ShowHideTimer.Tick += ShowHideTimer_Tick;
            ShowHideTimer.Interval = TimeSpan.FromMilliseconds(50.0d);            
        }

        /// <summary>
        /// Returns the selected array itself, not a copy.
        /// </summary>
        public MeltazoFeaturesID[] FeaturesList
        {
            get
            {
                return CurrentFeaturesList;
            }
        }

        /// <summary>
        /// Write-only, and setting it does not rebuild the items; that happens only through
        /// InitializeFeatures. Items already present keep the ListIndex they got from the previous
        /// array, and AddMeltazoObject compares against those values.
        /// </summary>
        public MeltazoFeaturesListType FeaturesListType
        {
            set
            {
                switch (value)
                {
                    case MeltazoFeaturesListType.AllFeaturesList:
                        CurrentFeaturesList = AllFeaturesIDList;
                        break;

                    case MeltazoFeaturesListType.PlaybackFeaturesList:
                        CurrentFeaturesList = PlaybackFeaturesIDList;
                        break;

                    case MeltazoFeaturesListType.RecordingFeaturesList:
                        CurrentFeaturesList = RecordingFeaturesIDList;
                        break;

                    case MeltazoFeaturesListType.DeviceFeaturesList:
                        CurrentFeaturesList = DeviceFeaturesIDList;
                        break;

                    default:
                        CurrentFeaturesList = AllFeaturesIDList;
                        break;
                }
            }
        }

        /// <summary>
        /// Clears first, then adds in array order, so the items end up sorted by ListIndex.
        /// ClearItems raises a single Reset notification.
        /// </summary>
        public void InitializeFeatures(Visibility AItemInitialVisibility)
        {
            this.ClearItems();

            for (int i = 0; i < CurrentFeaturesList.Length; ++i)
            {
                MeltazoFeaturesID fid = CurrentFeaturesList[i];
                if (MeltazoUtil.HasFeaturesPage(fid))
                {
                    this.Add(CreateMeltazoObject(fid, AItemInitialVisibility));
                }
            }
        }

        public void ClearAllFeatures()
        {
            this.ClearItems();
        }

        /// <summary>
        /// Unlike InitializeFeatures, this keeps existing items. It inserts entries whose page now
        /// exists and removes those whose page no longer does, so bound views see individual
        /// inserts and removals.
        /// </summary>
        public void RefreshList(Visibility AItemInitialVisibility)
        {
            for (int i = 0; i < CurrentFeaturesList.Length; ++i) 
            {
                MeltazoFeaturesID fid = CurrentFeaturesList[i];
                if (MeltazoUtil.HasFeaturesPage(fid))
                {
                    AddMeltazoObject(fid, AItemInitialVisibility);
                }
                else
                {
                    RemoveMeltazoObject(fid);
                }
            }                                 
        }

        /// <summary>
        /// Hides from the last item back to the first. With 3 items, ticks 1 to 3 collapse items 2,
        /// 1 and 0, and the third tick stops the timer and raises OnHideFeature with true.
        /// </summary>
        public void HideAllFeatures()
        {
            //If still busy, then do not proceed
            if (TimerBusy)
            {
                return;
            }

            TimerBusy = true;
            TimerToShowOrHide = false;
            // For an empty list, Count - 1 is -1.
            TimerCurrentIndex = this.Items.Count - 1;
            ShowHideTimer.Start();
        }

        /// <summary>
        /// With 3 items, ticks 1 to 3 show items 0 to 2 and raise false each time. A fourth tick
        /// stops the timer and raises OnShowFeature with true. An empty list stops on the first
        /// tick.
        /// </summary>
        public void ShowAllFeatures()
        {
            //If still busy, then do not proceed
            if (TimerBusy)
            {
                return;
            }

            TimerBusy = true;
            TimerToShowOrHide = true;
            // Starts at 0 because each tick increments first, so item 0 shows on tick 1.
            TimerCurrentIndex = 0;
            ShowHideTimer.Start();
        }

        /// <summary>
        /// Applies at once to every item, with no timer, and ignores TimerBusy.
        /// </summary>
        public void SetGroupSelected(bool ASelected)
        {
            Visibility newval = ASelected ? Visibility.Visible : Visibility.Collapsed;

            for (int Index = 0; Index < this.Items.Count; ++Index)
            {
                this.Items[Index].GroupSelectedVisibility = newval;
            }
        }

        private void ShowHideTimer_Tick(object sender, EventArgs e)
        {
            //Since the timer is triggered very 50 milliseconds
            //Stop immediately once the index has reaches final count
            if (TimerToShowOrHide)
            {
                //For show
                TimerCurrentIndex++;
                // TimerCurrentIndex is one ahead of the item being shown, so the stop test is
                // greater than Count rather than equal to it.
                if (TimerCurrentIndex > this.Items.Count)
                {
                    ShowHideTimer.Stop();

                    //Set marker to not-Busy, able to receive next request
                    TimerBusy = false;

                    //Trigger event after show feature
                    if (OnShowFeatureHandler != null)
                        OnShowFeatureHandler(this, true);
                }
                else
                {
                    //Subtract the actual UI index 1
                    if (TimerCurrentIndex > 0)
                        this.Items[TimerCurrentIndex - 1].FeatureVisibility = Visibility.Visible;

                    //Trigger event after show feature
                    if (OnShowFeatureHandler != null)
                        OnShowFeatureHandler(this, false);
                }
            }
            else
            {
                //For hide
                if (TimerCurrentIndex >= 0)
                    this.Items[TimerCurrentIndex].FeatureVisibility = Visibility.Collapsed;

                // The decrement comes after the collapse, so item 0 is still collapsed before the
                // run ends. An empty list starts at -1, skips the collapse and stops on the first
                // tick.
                TimerCurrentIndex--;
                if (TimerCurrentIndex < 0)
                {
                    ShowHideTimer.Stop();

                    //Set marker to not-Busy, able to receive next request
                    TimerBusy = false;

                    //Trigger event after hide feature
                    if (OnHideFeatureHandler != null)
                        OnHideFeatureHandler(this, true);
                }
                else
                {
                    //Trigger event after hide feature
                    if (OnHideFeatureHandler != null)
                        OnHideFeatureHandler(this, false);
                }
            }
        }

        /// <summary>
        /// Removes only the first entry with the ID; AddMeltazoObject keeps IDs unique.
        /// </summary>
        private void RemoveMeltazoObject(MeltazoFeaturesID AID)
        {
            for (int i = 0; i < this.Items.Count; ++i)
            {
                if (this.Items[i].ID == AID)
                {
                    this.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Keeps items ordered by ListIndex by inserting before the first existing item with a
        /// larger ListIndex. With items at ListIndex 0, 2 and 6, adding an ID at 3 inserts at
        /// position 2, giving 0, 2, 3, 6. An ID already present is left as it is.
        /// </summary>
        private void AddMeltazoObject(MeltazoFeaturesID AID, Visibility AInitialVisibility)
        {
            bool Found = false;
            int InsertingIndex = this.Items.Count; //Default to last location

            // This is -1 when the ID is not in the current array, which places the new item before
            // any item with ListIndex 0 or more.
            int AListIndex = GetFeaturesListIndex(AID);

            for (int Index = 0; Index < this.Items.Count; ++Index)
            {
                if (this.Items[Index].ID == AID)
                {
                    //Listing already exist, stop here
                    Found = true;
                    break;
                }
                else
                {
                    // Only the first larger ListIndex sets the insert point. The loop still scans
                    // on, so an existing entry with the same ID further along is detected.
                    if (InsertingIndex == this.Items.Count && this.Items[Index].ListIndex > AListIndex)
                    {
                        //Now we need to insert to here
                        InsertingIndex = Index;
                    }
                }
            }

            if (!Found)
            {
                this.Insert(InsertingIndex, CreateMeltazoObject(AID, AInitialVisibility));
            }
        }

        /// <summary>
        /// The title is copied from the static name table when the item is created, and ListIndex
        /// is the ID's position in the current array at that moment.
        /// </summary>
        private MeltazoFeaturesObject CreateMeltazoObject(MeltazoFeaturesID AID, Visibility AInitialVisibility)
        {
            //Create list object depends on the current operating language
            string CurrFeatureTitle = MeltazoFeaturesNameList.GetFeatureName(AID);

            // Needs MeltazoFeaturesNameList to be initialized first, or the name lookup throws.
            return new MeltazoFeaturesObject(AID, GetFeaturesListIndex(AID), CurrFeatureTitle, AInitialVisibility);
        }

        /// <summary>
        /// Linear search for the ID's position in the current array; returns -1 when the ID is
        /// absent.
        /// </summary>
        private int GetFeaturesListIndex(MeltazoFeaturesID AID)
        {
            //O(n)
            for (int i = 0; i < CurrentFeaturesList.Length; ++i)
            {
                if (CurrentFeaturesList[i] == AID)
                    return i;
            }

            return -1;
        }
    }
}
