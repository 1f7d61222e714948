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
    public partial class KeyboardLightingMenuPage : MeltazoPage, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
		[System.Diagnostics.DebuggerNonUserCode()]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)]
		void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
        	case 2:
						
				((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.btnProfileItemDelete_Click);

				break;

			}

		}

        #region "Public members"
        public static readonly DependencyProperty FillColorProperty = DependencyProperty.Register("KeyboardFillColor", typeof(Color), typeof(LightingMenuPage), new PropertyMetadata(Colors.LightGray));
        #endregion
    }
}
