/*
 * Code-behind that only loads the heads-up display's XAML content.
 */
namespace RecorderUI
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic RecordingHud.xaml
    /// </summary>
    public partial class RecordingHud : UserControl
    {
        public RecordingHud()
        {
            this.InitializeComponent();
        }
    }
}
