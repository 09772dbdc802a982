/*
 * Builds the window from XAML and binds it to the shared view model instance.
 */
using System.Windows;
using HikkoshiServer.ViewModel;

namespace HikkoshiServer.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = MainWindowViewModel.Instance;
        }
    }
}
