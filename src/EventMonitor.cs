/*
 * Relays callbacks arriving through ICallback to subscribers of a .NET event, logging each one
 * before and after dispatch, and defines a set of hardware-profile bit flags.
 */
using VellaZa;

namespace Meltazo 
{
    internal class EventMonitor : ICallback
    {
        #region ICallback メンバ

        public void EventCallback(_stEventInfo eventInfo)
        {
            // The parameter id is logged in hex, so a paramId of 26 prints as "0x1A".
            Util.PrintDebug("EventMonitor Receive: " + eventInfo.eventData.callbackParam.featureId + " + 0x" + eventInfo.eventData.callbackParam.paramId.ToString("X"));
            // With no subscribers the event is null, so dispatch is skipped but the finish log
            // still runs.
            if (CallbackHandler != null)
                CallbackHandler(eventInfo);
            Util.PrintDebug("EventMonitor finish: " + eventInfo.eventData.callbackParam.featureId + " + 0x" + eventInfo.eventData.callbackParam.paramId.ToString("X"));
        }

        public event EventCallbackHandler CallbackHandler;
        #endregion
    }

    internal class VellaZaConst
    {
        /// <summary>
        /// Each flag is a distinct power of two, so flags combine with OR and test with AND, e.g.
        /// 0x01 | 0x08 gives 0x09.
        /// </summary>
        public const uint THX_HW_PROFILE_CMSS3D = 0x00000001; /* CinemaStudio 3D Virtualization */
        public const uint THX_HW_PROFILE_DIALOG_PLUS = 0x00000002; /* Dialog Plus */
        public const uint THX_HW_PROFILE_SVM = 0x00000004; /* Native THX Surround Virtual Mode */
        public const uint THX_HW_PROFILE_CRYSTALIZER = 0x00000008; /* Crystalizer */
        public const uint THX_HW_PROFILE_GRAPHIC_EQ = 0x00000010; /* Graphic EQ */
        public const uint THX_HW_PROFILE_XBASS = 0x00000020; /* X-Bass */
        public const uint THX_HW_PROFILE_BASS_MANAGEMENT = 0x00000040;        /* Bass Management for surround */
        public const uint THX_HW_PROFILE_SPEAKER_ENHANCEMENT = 0x00000080;    /* Stereo Speaker Enhancement */

    }
}
