using System;
using System.Windows;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Static variables
        public static string AppTitle = "";
        public static string AppID { get; set; }
        #endregion
    }//App
}
