using System;
using System.Net;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.XtraSplashScreen;
using CommandLine;
using LiteralLookup;
using LiveUpdate;
using LiveUpdateWizard;
using SplashUi;
using UpdateCheck;
using DraraTix.Base;

namespace Launcher
{
    internal class Startup
    {
        /// <summary>
        /// Main function of the program
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Register and enable third-party skins
            BonusSkins.Register();
            SkinManager.EnableFormSkins();
            UserLookAndFeel.Default.SetSkinStyle(StringTable.be(6372));

            // Force the application to use TLS 1.2 rather than TLS 1.0
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Get the command line parameters
            var cmdArgs = Environment.GetCommandLineArgs();
            // GetCommandLineArgs always puts the program path first, so a length below one never
            // occurs in practice and this return is only a guard.
            if (cmdArgs.Length < 1)
                return;

            using (var parser = new CommandLineParser(cmdArgs))
            {
                String runMode = parser.GetRunMode();
                if (runMode == StringTable.be(6408))
                {
                    // Check the client files against the update script
                    var updateChecker = new UpdateChecker(default(Tools.ResultCode));
                    // The checker does all its work in the constructor: it connects, downloads
                    // and loads the script before any result is read.
                    if (updateChecker.IsScriptValid())
                    {
                        // Exit codes: 0 means the script is valid and nothing is flagged, 3
                        // means the script reports an update, and 5 means the script could not
                        // be used. Files are compared only in the 0 case.
                        if (!updateChecker.IsUpdateRequired())
                        {
                            updateChecker.CompareFiles();
                            Environment.ExitCode = 0;
                        }
                        else
                        {
                            Environment.ExitCode = 3;
                        }
                    }
                    else
                    {
                        Environment.ExitCode = 5;
                    }
                }
                else if (runMode == StringTable.be(6424))
                {
                    // Read the result of a compared script
                    using (var liveUpdateRunner = new LiveUpdateRunner())
                    {
                        // The runner's result enum is passed straight through as the process
                        // exit code, so the caller sees its numeric values.
                        Environment.ExitCode = (Int32) liveUpdateRunner.GetExitCode();
                    }
                }
                else
                {
                    // Show splash screen
                    SplashScreenManager.ShowForm(typeof (StartupSplash));

                    Application.Run(new UpdateWizardForm());
                }
            }
        }
    }
}
