using System;
using System.Windows;
using log4net.Config;

namespace EduClientEx
{
    /// <summary>
    /// The program's start: with a link argument ("...//<params>") the room named by it is entered
    /// ("Net" boot), else the account login window opens. Each LoginWnd constructor runs its whole
    /// flow and shows its windows modally.
    /// </summary>
    public partial class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            XmlConfigurator.Configure();
            App app = new App();
            app.InitializeComponent();
            if (args.Length > 0 && args[0].Contains("//"))
            {
                GlobalData.gblBootType = enuBootType.Net;
                new LoginWnd(args);
            }
            else
            {
                new LoginWnd();
            }
            app.Shutdown();
        }
    }
}
