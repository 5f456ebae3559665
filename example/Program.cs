using System;
using System.IO;
using System.Windows.Forms;
using Siemens.Automation.FrameApplication;

namespace TcGatewayHost
{
    /// <summary>Starts the host stand-in with the plug-in's and the business logic's registrations.</summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            var host = new HostApplication(Path.Combine(folder, "TcGatewayClient.uigf"), Path.Combine(folder, "TcGatewayBusinessLogic.uigf"));
            Application.Run(new MainWindow(host));
        }
    }
}
