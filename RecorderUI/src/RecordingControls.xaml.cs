/*
 * Code-behind for a user control whose constructor only loads the control's XAML-defined content.
 */
namespace RecorderUI
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic RecordingControls.xaml
    /// </summary>
    public partial class RecordingControls : UserControl
    {
        public RecordingControls()
        {
            this.InitializeComponent();
        }
    }
}
