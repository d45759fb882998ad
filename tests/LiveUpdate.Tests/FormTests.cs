/*
 * Drives the Windows Forms in process, pumping messages with Application.DoEvents instead of
 * running a message loop. One test sends commands to the startup splash; one walks the update
 * wizard from welcome to completion against a local FolderServer and checks what it downloads and
 * the Copy script it leaves for the service; one checks the diagnostics window's memos, labels and
 * refresh against files in a test folder. Controls are fetched with Support.Field by field name,
 * so renaming one of the forms' fields breaks these tests at run time. The class shares the
 * Program collection with ModeTests, since both set the static Tools parameters through
 * ModeTests.Parse, and xUnit runs the tests of one collection one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraWizard;
using DraraTix.Base;
using LiteralLookup;
using LiveUpdateInfo;
using LiveUpdateWizard;
using SplashUi;
using Xunit;

namespace LiveUpdate.Tests
{
    [Collection("Program")]
    public class FormTests
    {
        /// <summary>
        /// Twenty passes let messages that are posted while earlier ones are handled run too, so
        /// shown forms finish loading before the asserts.
        /// </summary>
        private static void Pump()
        {
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
        }

        [Fact]
        public void SplashShowsTheCommandsItIsSent()
        {
            SplashScreenManager.ShowForm(typeof(StartupSplash));
            // Single requires that ShowForm put exactly one splash among the open forms.
            StartupSplash splash = Application.OpenForms.OfType<StartupSplash>().Single();
            SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.SetProgressDescription, "Loading scripts");
            SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.ReleaseOfSoftware, "Release 2");
            // Commands with a null argument still act: this one sets the skin name to the
            // command's own name and the next one loads the logo image.
            SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.PaintSkinOffice2019, null);
            SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.SST, null);

            Assert.Equal("Loading scripts", Support.Field<LabelControl>(splash, "lblApplicationLoadingMessage").Text);
            Assert.Equal("Release 2", Support.Field<LabelControl>(splash, "lblCopyright").Text);
            Assert.Equal("PaintSkinOffice2019", splash.LookAndFeel.SkinName);
            Assert.NotNull(Support.Field<PictureEdit>(splash, "pictureLogo").Image);
            // Closing through the manager disposes the splash form.
            SplashScreenManager.CloseForm();
            Assert.True(splash.IsDisposed);
        }

        [Fact]
        public void WizardDownloadsTheFlaggedFilesAndHandsThemToTheService()
        {
            string folder = Support.NewFolder();
            Directory.CreateDirectory(folder + "server");
            File.WriteAllText(folder + "server/a.dll", "new library");
            File.WriteAllText(folder + "server/b.dll", "current library");
            string serviceFolder = Tools.LuServiceScriptFolder;
            string pidBackup = File.Exists(ServiceController.PidFile) ? File.ReadAllText(ServiceController.PidFile) : null;
            File.WriteAllText(ServiceController.PidFile, Process.GetCurrentProcess().Id.ToString());
            try
            {
                // The server is disposed before the service script is read below, so the download
                // has to be complete by then.
                using (var server = new FolderServer(folder + "server"))
                {
                    // A leading separator keeps the download inside the temp folder that the
                    // placeholder strings build.
                    LiveUpdateObject flagged = Support.Entry("/a.dll", folder + "client", "size", folder + "server/a.dll");
                    LiveUpdateObject current = Support.Entry("/b.dll", folder + "client", "size", folder + "server/b.dll");
                    WizardControl wizard = null;
                    // Each call rewrites the log script from the current state of flagged and
                    // current, so a status changed between calls reaches the next run.
                    UpdateWizardForm DownloadInWizard()
                    {
                        Support.WriteScript(folder + "log/log.xml", server.Prefix.TrimEnd('/'), StringTable.be(7170), flagged, current);
                        var script = new LiveUpdateScript(folder + "log/log.xml", string.Empty, Tools.ResultCode.None);
                        script.DialogsEulaList.Add(new LicenseAgreement("en-gb") { Url = server.Prefix + "licence.txt" });
                        // The EULA is saved into the same log.xml before the wizard opens.
                        script.UpdateScriptData(folder + "log/log.xml");
                        // The work and log script arguments both name log.xml, so the wizard reads
                        // the script written just above.
                        ModeTests.Parse($"be596:{folder}client/Client.exe", $"be652:{folder}log/log.xml", $"be672:{folder}log/log.xml", "be686:en-gb");

                        SplashScreenManager.ShowForm(typeof(StartupSplash));
                        var shown = new UpdateWizardForm();
                        shown.Show();
                        Pump();
                        wizard = Support.Field<WizardControl>(shown, "wizardControl1");
                        Assert.Same(Support.Field<WelcomeWizardPage>(shown, "wizardControlPageWelcome"), wizard.SelectedPage);
                        // By the time pumping ends the wizard has closed the splash opened just
                        // before it.
                        Assert.Empty(Application.OpenForms.OfType<StartupSplash>());

                        wizard.NextButton.PerformClick();
                        Assert.Same(Support.Field<WizardPage>(shown, "pageLicense"), wizard.SelectedPage);
                        // Next stays disabled on the licence page until the acceptance box is
                        // checked.
                        Assert.False(wizard.NextButton.Enabled);
                        Support.Field<CheckEdit>(shown, "checkBoxEulaAccepted").Checked = true;
                        Assert.True(wizard.NextButton.Enabled);
                        wizard.NextButton.PerformClick();
                        Assert.Same(Support.Field<WizardPage>(shown, "pageReadyForUpdate"), wizard.SelectedPage);
                        // Next on the ready page runs the download; the completion page is already
                        // selected when PerformClick returns.
                        wizard.NextButton.PerformClick();
                        Assert.Same(Support.Field<CompletionWizardPage>(shown, "pageCompletion"), wizard.SelectedPage);
                        return shown;
                    }

                    // Nothing flagged: no download and no temp folder, yet the completion page opens.
                    UpdateWizardForm form = DownloadInWizard();
                    // With nothing flagged the label shows English text 26453 with 0 put into its
                    // placeholder.
                    Assert.Equal(string.Format(new Translation.Translation(DraraTix.Base.Language.English).Texte.GetText(26453), 0),
                                 Support.Field<LabelControl>(form, "labelDownloadInformation").Text);
                    form.Dispose();

                    // The new status reaches the script when the next DownloadInWizard call
                    // rewrites it.
                    flagged.StatusCode = 100;
                    form = DownloadInWizard();
                    // tempFolder is the form's download folder; entry names are appended with
                    // their leading slash.
                    string tempFolder = Support.Field<string>(form, "tempFolder");
                    Assert.Equal("new library", File.ReadAllText(tempFolder + "/a.dll"));
                    // b.dll kept its default status and is not downloaded, while the progress bar
                    // ends at its maximum.
                    Assert.False(File.Exists(tempFolder + "/b.dll"));
                    var progress = Support.Field<ProgressBarControl>(form, "progressBarDownloadProcess");
                    Assert.Equal(progress.Properties.Maximum, progress.Position);

                    // checkBoxCloseApp is cleared before Finish, which must leave the form
                    // disposed once messages are pumped.
                    Support.Field<CheckEdit>(form, "checkBoxCloseApp").Checked = false;
                    wizard.FinishButton.PerformClick();
                    Pump();
                    Assert.True(form.IsDisposed);
                }

                var service = new ServiceScript(serviceFolder + StringTable.be(1306));
                Assert.Equal("Open", service.WorkStatus);
                ServiceObject copy = service.FileList.Single();
                Assert.Equal("Copy", copy.Action);
                Assert.EndsWith("/a.dll", copy.SourceFile);
                // The target joins client, a backslash and a.dll without the entry's leading
                // slash, and the checksum is that of the server file.
                Assert.Equal(folder + "client\\a.dll", copy.TargetFile);
                Assert.Equal(Tools.CalculateChecksumFromFile(folder + "server/a.dll"), copy.Checksum);
            }
            finally
            {
                // The pid file is put back as it was, or removed when this test created it.
                if (pidBackup == null) File.Delete(ServiceController.PidFile);
                else File.WriteAllText(ServiceController.PidFile, pidBackup);
            }
        }

        [Fact]
        public void DiagnosticsWindowShowsTheScriptsLogsAndFileDetails()
        {
            string folder = Support.NewFolder();
            Directory.CreateDirectory(folder + "LiveUpdate");
            // The work script starts with a PARAM comment before its element; the memo shows the
            // element text.
            File.WriteAllText(folder + "work.xml", "<!-- PARAM:REPLACE:be7726:=ClientPARAM:END:be7726: --><LiveUpdateScript />");
            // first update is 12 characters, the size the attributes label reports below.
            File.WriteAllText(folder + "Client_Updates_.log", "first update");
            ModeTests.Parse($"be652:{folder}work.xml", $"be672:{folder}log.xml", "be758:be1512:");
            // The server is rooted at the test folder under a fixed prefix, and the SERVER INFO
            // line reads OK while it runs.
            using (new FolderServer(folder, "http://localhost:82/LiveUpdate/"))
            {
                var form = new LiveUpdateInfoForm();
                form.Show();
                Pump();

                Assert.Contains("SERVER  INFO: [ OK ]", Support.Field<MemoEdit>(form, "memoVersionInfo").Text);
                // PARAM INFO shows the debug value given on the command line above.
                Assert.Contains("PARAM   INFO: " + StringTable.be(1512), Support.Field<MemoEdit>(form, "memoVersionInfo").Text);
                Assert.Contains("<LiveUpdateScript />", Support.Field<MemoEdit>(form, "memoWorkScript").Text);
                Assert.Equal("first update", Support.Field<MemoEdit>(form, "memoUpdateLog").Text);
                var tabs = Support.Field<XtraTabControl>(form, "tabControl");
                // log.xml is never written, and the log script tab has no parent, so it is not on
                // show.
                Assert.DoesNotContain(Support.Field<XtraTabPage>(form, "tabPageLogScript"), tabs.TabPages.Cast<TabPage>().Where(tab => tab.Parent != null));
                var path = Support.Field<LabelControl>(form, "labelFilePath");
                var attributes = Support.Field<LabelControl>(form, "labelFileAttributes");
                // Before any tab change the path label shows fixed text 9404.
                Assert.Equal(StringTable.be(9404), path.Text);

                tabs.SelectedTab = Support.Field<XtraTabPage>(form, "tabPageUpdateLog");
                // The path is the folder without its last slash, a backslash and the log name; the
                // attributes give its size, 12 for first update.
                Assert.Equal(folder.TrimEnd('/') + "\\Client_Updates_.log", path.Text);
                Assert.Contains(StringTable.be(9454) + "12" + StringTable.be(9490), attributes.Text);
                tabs.SelectedTab = Support.Field<XtraTabPage>(form, "tabPageSftpLog");
                // The SFTP log tab names a file that is absent, which the attributes label
                // reports.
                Assert.Contains("FILE_DOES_NOT_EXIST", attributes.Text);

                File.WriteAllText(folder + "Client_Updates_.log", "second update");
                // Refresh reads the log again, so the new text appears.
                Support.Field<SimpleButton>(form, "buttonRefresh").PerformClick();
                Assert.Equal("second update", Support.Field<MemoEdit>(form, "memoUpdateLog").Text);
                // A log that cannot be read shows why instead of a blank tab.
                using (new FileStream(folder + "Client_Updates_.log", FileMode.Open, FileAccess.Write, FileShare.None))
                    Support.Field<SimpleButton>(form, "buttonRefresh").PerformClick();
                Assert.Contains("Client_Updates_.log", Support.Field<MemoEdit>(form, "memoUpdateLog").Text);
                // Close disposes the form.
                Support.Field<SimpleButton>(form, "buttonClose").PerformClick();
                Assert.True(form.IsDisposed);
            }
        }
    }
}
