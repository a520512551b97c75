/*
 * Code-behind for the recording window, whose constructor only loads its XAML.
 */
namespace RecorderUI
{
    using System.Windows;

    /// <summary>
    /// Interaction logic RecordingWindow.xaml
    /// </summary>
    public partial class RecordingWindow : Window
    {
        public RecordingWindow()
        {
            this.InitializeComponent();
        }
    }
}
