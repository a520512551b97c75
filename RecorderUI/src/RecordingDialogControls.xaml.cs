/*
 * Code-behind for the dialog controls, whose constructor only loads the control's XAML-defined
 * content.
 */
namespace RecorderUI
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic RecordingDialogControls.xaml
    /// </summary>
    public partial class RecordingDialogControls : UserControl
    {
        public RecordingDialogControls()
        {
            this.InitializeComponent();
        }
    }
}
