using System.Windows;

namespace Meltazo
{
    /// <summary>
    /// Bridge until MainWindow.xaml.cs is in the build: HotKeyMgr (which MeltazoControl needs)
    /// names MainWindow and this one member of it. Delete this file when MainWindow.xaml.cs comes
    /// in; it has the real member.
    /// </summary>
    public partial class MainWindow : Window
    {
        public void RefreshHotkeyInfoRequestedByDll()
        {
        }
    }
}
