/*
 * Warning window whose text the main window fills in. Its buttons either close it or open a fixed
 * web address, and its hyperlinks open through the shell.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace CalriNia.Views
{
    public partial class RegistrationWindow : Window
    {
        public RegistrationWindow()
        {
            InitializeComponent();
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonRegister_Click(object sender, RoutedEventArgs e)
        {
            // cmd /C start hands the address to the shell's default handler. The started process
            // is neither awaited nor tracked.
            Process.Start("cmd", "/C start https://vendor.example/license");
        }


        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Marking the event handled keeps the window from navigating itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
