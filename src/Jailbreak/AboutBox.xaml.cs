/*
 * Shows the running assembly's name and version in an about window owned by the application's main
 * window.
 */
using System.Reflection;
using System.Windows;

namespace Jailbreak
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();
            // An owned window stays above its owner and minimizes and closes with it.
            this.Owner = Application.Current.MainWindow;
            AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();
            this.textBlock1.Text = assembly.Name + "\nVersion " + assembly.Version;
        }
    }
}
