using System.Windows;

namespace EventSourcesExplorerCommon
{
    /// <summary>
    /// The program's main window, opened by App when it starts without arguments.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
