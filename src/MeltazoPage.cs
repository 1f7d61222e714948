/*
 * Base page giving every page the same virtual hooks for unloading, resetting, feature updates and
 * layout. Each default does nothing and HasSubTabs returns false, so a subclass overrides only the
 * hooks it needs.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Meltazo
{
    public class MeltazoPage : Page
    {
        public virtual void UnloadPage()
        {

        }

        public virtual void StopActivities()
        {

        }

        public virtual void ResetPage(Boolean AUpdateNow)
        {

        }

        public virtual void ResetDeviceInfo()
        {

        }

        public virtual void UpdateFeature(MeltazoGroupID AGroupID, MeltazoControlID AID, Boolean AUpdateNow)
        {

        }

        public virtual void UpdateCurrentProfileDisplayName()
        {

        }

        public virtual Boolean HasSubTabs()
        {
            return false;
        }

        public virtual void AdjustWrapPanel()
        {

        }
    }

}
