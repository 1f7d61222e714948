/*
 * Data classes for macro recording that a WPF view can bind to. RecMode holds three independent
 * on/off recording flags. RECStep describes one recorded key, button or delay: setting eventAction
 * picks an icon path, and setting keyIdx derives the display name and delete-button visibility
 * from the current hookType. MixedRECStep pairs a timestamp with a list of type/index events and
 * keeps formatted strings of both, rebuilt whenever the timestamp or the whole list is assigned.
 * RECStep and MixedRECStep raise PropertyChanged for every property, including the derived ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Meltazo
{
	/// <summary>
	/// Class defining the recording modes used by the app.
	/// </summary>
	public class RecMode
	{
        private bool _keyboardMode;

        private bool _mouseBtnMode;
        private bool _mousePosMode;

        /// <summary>
        /// Each flag starts false, so a new RecMode records nothing until a caller turns a mode on.
        /// </summary>
        public RecMode()
		{
		    keyboardMode = false;
            mouseBtnMode = false;
            mousePosMode = false;
		}

        public bool keyboardMode
        {
            get { return _keyboardMode; }
            set { _keyboardMode = value; }
        }

        public bool mouseBtnMode
        {
            get { return _mouseBtnMode; }
            set { _mouseBtnMode = value; }
        }

        public bool mousePosMode
        {
            get { return _mousePosMode; }
            set { _mousePosMode = value; }
        }
	}

    /// <summary>
    /// Class defining the steps available in the Conventional Macro Recorder.
    /// </summary>
    public class RECStep : INotifyPropertyChanged
    {
        private uint _eventIdx;
        private CTMacroMgr.CTMACROMGREVENTACTION _eventAction;
        private string _eventImage;
        private CTMacroMgr.CTMACROMGRHOOKTYPE _hookType;
        private uint _keyIdx;
        private string _eventName;
        private double _duration;
        /// <summary>
        /// Not set directly by the constructor; the keyIdx setter derives it from hookType.
        /// </summary>
        private Visibility _delBtnVis;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check covers the case where nothing has subscribed yet, for example while the
        /// constructor runs before any binding attaches.
        /// </summary>
        protected void OnPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Constructor for RECStep.
        /// </summary>
        /// <param name="aIdx">The unique Macros ID (MMID).</param>
        /// <param name="aHookType">MouseEvent or KeyboardEvent.</param>
        /// <param name="aKeyIdx">The unique ID of the Button or Key.</param>
        /// <param name="aDuration">The duration of the event (always 0 for Hooks).</param>
        /// <param name="aEventAction">The hook Action used for the Button or Key event only (always 0 for a Delay).</param>
        public RECStep(uint aIdx, CTMacroMgr.CTMACROMGRHOOKTYPE aHookType, uint aKeyIdx, double aDuration, CTMacroMgr.CTMACROMGREVENTACTION aEventAction)
        {
            eventIdx = aIdx;
            eventAction = aEventAction;
            hookType = aHookType; //must be done before keyIdx
            // keyIdx goes after hookType because its setter reads hookType to build eventName and
            // delBtnVis; in the other order both would be derived from the default hook type.
            keyIdx = aKeyIdx;
            duration = aDuration;
        }

        public uint eventIdx
        {
            get { return _eventIdx; }
            set
            {
                _eventIdx = value;
                OnPropertyChanged("eventIdx");
            }
        }

        public CTMacroMgr.CTMACROMGREVENTACTION eventAction
        {
            get { return _eventAction; }
            set 
            { 
                _eventAction = value;

                //set corresponding image
                string diskPath = "";
                // Key and mouse-button actions each get their own down and up icons, and wheel
                // down and up reuse the mouse-button icons. Unknown gets the delay icon, and any
                // other value gets an empty path. The default label sitting before the Unknown
                // case does not matter, because C# matches case labels by value.
                switch (_eventAction)
                {
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyDown:
                        diskPath = @"/Images/Macros/icon_buttonkey_down.png";
                        break;
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_KeyUp:
                        diskPath = @"/Images/Macros/icon_buttonkey_up.png";
                        break;
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonDown:
                        diskPath = @"/Images/Macros/icon_buttonmouse_down.png";
                        break;
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_ButtonUp:
                        diskPath = @"/Images/Macros/icon_buttonmouse_up.png";
                        break;
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_WheelDown:
                        diskPath = @"/Images/Macros/icon_buttonmouse_down.png";
                        break;
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_WheelUp:
                        diskPath = @"/Images/Macros/icon_buttonmouse_up.png";
                        break;
                    default:
                        diskPath = "";
                        break;
                    case CTMacroMgr.CTMACROMGREVENTACTION.CTMACROMGRCFGEVENTACTION_Unknown:
                        diskPath = @"/Images/Macros/icon_Delay.png";
                        break;
                }

                // The eventAction notification fires before eventImage is reassigned, so a handler
                // that reads eventImage during this notification still sees the previous path.
                OnPropertyChanged("eventAction");
                eventImage = diskPath;
            }
        }

        public string eventImage
        {
            get { return _eventImage; }
            set 
            { 
                _eventImage = value;
                OnPropertyChanged("eventImage");
            }
        }
        
        public CTMacroMgr.CTMACROMGRHOOKTYPE hookType
        {
            get { return _hookType; }
            set 
            { 
                _hookType = value;
                OnPropertyChanged("hookType");
            }
        }

        public uint keyIdx
        {
            get { return _keyIdx; }
            set 
            { 
                _keyIdx = value;

                // The name is computed from the current hookType together with the key just
                // stored, so changing hookType afterwards leaves eventName stale until keyIdx is
                // set again.
                eventName = MacrosUtil.GetEventName(hookType, keyIdx);

                // A step whose hook type is Unknown gets a collapsed delete button; every other
                // hook type shows it.
                delBtnVis = (hookType == CTMacroMgr.CTMACROMGRHOOKTYPE.CTMACROMGRHOOKTYPE_Unknown) ? Visibility.Collapsed : Visibility.Visible;

                OnPropertyChanged("keyIdx");
            }
        }

        public string eventName
        {
            get { return _eventName; }
            set 
            { 
                _eventName = value;
                OnPropertyChanged("eventName");
            }
        }

        public double duration
        {
            get { return _duration; }
            set 
            { 
                _duration = value;
                OnPropertyChanged("duration");
            }
        }

        public Visibility delBtnVis
        {
            get { return _delBtnVis; }
            set 
            { 
                _delBtnVis = value;
                OnPropertyChanged("delBtnVis");
            }
        }
    }

    /// <summary>
    /// Class defining the steps available in the Mixed Macro Recorder.
    /// This type of recording is dealing with 4 different input sources : Left Mouse Button, Right Mouse Button, Middle Mouse Button and Keyboard Key
    /// Typical use case in Guitar Hero Live: * RecordHold(LMB, Pick) * RecordPress(Up) * RecordRelease(RMB, Slam) * Delay(200) 
    /// </summary>
    public class stKBMBEvent
    {
        /// <summary>
        /// Plain pair of a type code and an index with no change notification; MixedRECStep formats
        /// them as "type|index".
        /// </summary>
        public uint uiType { get; set; }
        public uint uiIdx { get; set; }

        public stKBMBEvent(uint AType, uint AIdx)
        {
            uiType = AType;
            uiIdx = AIdx;
        }
    }

    /// <summary>
    /// One timestamped step of a mixed recording, which may combine several keyboard and
    /// mouse-button events taken at the same moment.
    /// </summary>
    public class MixedRECStep : INotifyPropertyChanged
    {
        private TimeSpan _timeStamp;
        private string _timeStampStr;
        private List<stKBMBEvent> _stKBMBevents;
        private string _eventsListStr;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Constructor for MixedRECStep.
        /// </summary>
        /// <param name="aTimeStamp">The time at which the events occurred.</param>
        /// <param name="stEvents">The keyboard and mouse button events of the step.</param>
        public MixedRECStep(TimeSpan aTimeStamp, List<stKBMBEvent> stEvents)
        {
            // The list is assigned first, and its setter reads Count at once, so stEvents must be
            // non-null or construction throws a NullReferenceException.
            stKBMBevents = stEvents;
            timeStamp = aTimeStamp;
        }

        public TimeSpan timeStamp
        {
            get { return _timeStamp; }
            set
            {
                _timeStamp = value;
                // Only the Seconds and Milliseconds components are formatted, so minutes and
                // larger units do not appear: 65.042 s renders as "[05:042]", and 5.042 s renders
                // the same way.
                timeStampStr = string.Format("[{0:00}:{1:000}]", _timeStamp.Seconds, _timeStamp.Milliseconds);
                OnPropertyChanged("timeStamp");
            }
        }
        public string timeStampStr
        {
            get { return _timeStampStr; }
            set 
            {
                _timeStampStr = value;
                OnPropertyChanged("timeStampStr");
            }
        }
        public List<stKBMBEvent> stKBMBevents
        {
            get { return _stKBMBevents; }
            set 
            {
                _stKBMBevents = value;

                string eventsStr = "";                
                // Joins the events in order with " + " between them, so events (1,4) and (2,7)
                // give "1|4 + 2|7". An empty list gives an empty string.
                for (int i = 0; i < _stKBMBevents.Count; ++i)
                {
                    eventsStr += _stKBMBevents[i].uiType.ToString() + "|" + _stKBMBevents[i].uiIdx.ToString();
                    if (i != _stKBMBevents.Count - 1)
                        eventsStr += " + ";
                }
                eventsListStr = eventsStr;

                OnPropertyChanged("stKBMBevents");
            }
        }
        public string eventsListStr
        {
            get { return _eventsListStr; }
            set 
            {
                _eventsListStr = value;
                OnPropertyChanged("eventsListStr");
            }
        }

        /// <summary>
        /// Appends to the stored list in place without going through the stKBMBevents setter, so
        /// eventsListStr is not rebuilt and no PropertyChanged is raised. Reassigning stKBMBevents
        /// refreshes the string.
        /// </summary>
        public void AddKBMBEvent(stKBMBEvent anEvent)
        {
            _stKBMBevents.Add(anEvent);
        }
    }
}
