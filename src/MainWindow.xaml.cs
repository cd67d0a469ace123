using System.Windows;

namespace EventSourcesExplorerCommon
{
    /// <summary>
    /// The program's main window, which App() opens when the program starts.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
