/*
 * Registers the page's fill-colour dependency property, a Color that reads light grey until
 * something sets it, under the name KeyboardFillColor.
 */
using System.ComponentModel;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Markup;

namespace Meltazo
{
    /// <summary>
    /// Interaction logic for KeyboardLightingMenuPage.xaml
    /// </summary>
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged
    {
        #region "Public members"
        /// <summary>
        /// XAML and bindings reach this property through the registered name KeyboardFillColor, not
        /// through the field name.
        /// </summary>
        public static readonly DependencyProperty FillColorProperty = DependencyProperty.Register("KeyboardFillColor", typeof(Color), typeof(KeyboardLightingMenuPage), new PropertyMetadata(Colors.LightGray));
        #endregion
    }
}
