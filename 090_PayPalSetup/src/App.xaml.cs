using System;
using System.Windows;
using System.Windows.Navigation;
using TelteBex;
using PayPalSetup.Panels;

namespace PayPalSetup
{
    /// <summary>
    /// The setup wizard: started by the PayPal plug-in with its launch token, it shows the wizard
    /// pages from StartPage on. Any other start ends at once.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            ILogWriter debout = DeboutWriter.ProvideLogWriter("PayPalSetup", "DEBOUT.PayPalSetup");
            if (!LaunchToken.IsValid(e.Args, DateTime.Now))
            {
                debout.Write(LogSeverityLevel.Warning, "PayPalSetup was not started by the PayPal plug-in; exiting");
                Shutdown(1);
                return;
            }
            NavigationWindow window = new NavigationWindow();
            window.Title = "PayPal Setup";
            window.Navigate(new StartPage());
            window.Show();
        }
    }
}
