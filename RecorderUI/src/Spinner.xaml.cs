/*
 * Code-behind for a spinner control that only loads its XAML.
 */
namespace RecorderUI
{
    using System.Windows.Controls;

    public partial class Spinner : UserControl
    {
        public Spinner()
        {
            this.InitializeComponent();
        }
    }
}
