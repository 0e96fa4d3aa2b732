/*
 * Main window whose menu items pass save and load to the game control, close the window or open
 * the about box.
 */
using System.Windows;
using System.Windows.Controls;

namespace Jailbreak
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void SaveMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The file dialog and the writing both happen inside MainUserControl; the window only
            // passes the click on.
            this.mainUserControl1.verb_save();
        }

        private void LoadMenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.mainUserControl1.LoadGame();
        }

        private void ExitMenuItem_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void AboutMenuItem_Click(object sender, RoutedEventArgs e)
        {
            AboutBox ab = new AboutBox();
            ab.ShowDialog();
        }

    }
}
