/*
 * Runs a multi-page update wizard that prepares a live-update work script, downloads the files
 * marked for update into a working folder, checks each against its published checksum, and then
 * hands the installation to a Windows service by writing a service script. Load validates the
 * service state, the parameters and the work script. Shown derives every folder and script path
 * from the log script location and writes them back into the work script. The page-change handler
 * runs the download synchronously when leaving the ready page. Finish triggers the copy action,
 * and a timer then polls the service log script until the service reports completion. Shared
 * boolean flags carry the phase state between handlers, so the order of these handlers matters.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;
using LiteralLookup;
using LiveUpdate.Translation;
using LiveUpdateInfo;
using SplashUi;
using DraraTix.Base;

namespace LiveUpdateWizard
{
    /// <summary>
    /// Klasse für den Wizard
    /// </summary>
    public class UpdateWizardForm : XtraForm
    {
        #region Konstanten und Variablen

        /// <summary>
        /// Klassenvariable 'Sprachpaket'
        /// </summary>
        private Translation trans;

        private DevExpress.XtraWizard.WizardButton buttonDebug;
        /// <summary>
        /// Work script loaded in Load, extended with paths in Shown, and rewritten by
        /// LogPreparation before the service copy. FormClosing sets it to null after a confirmed
        /// close.
        /// </summary>
        private DraraTix.Base.LiveUpdateScript luScript;
        /// <summary>
        /// Last service log script read by the timer. ProcessUpdateFiles and LogPreparation use
        /// local variables of the same name, so they leave this field untouched.
        /// </summary>
        private DraraTix.Base.ServiceScript zswsScript;
        private const string luWorkScriptSearchString = "zslu_script_*.xml";
        private const string copyBatchFileName = "cancel_service.cmd";

        /// <summary>
        /// Skript-Verzeichnis des LiveUpdate-Dienstes
        /// </summary>
        private string luServiceScriptFolder;

        /// <summary>
        /// Download target folder. It is built in Shown under the work script folder and named
        /// after the project, emptied when the user leaves the licence page forward, and counted on
        /// the completion page.
        /// </summary>
        private string tempFolder;
        /// <summary>
        /// Directory of the live-update log script, ending with a separator. It is the base for
        /// tempFolder and localServiceScript.
        /// </summary>
        private string luWorkScriptFolder;
        /// <summary>
        /// Path of the work script in the service's script folder. The project name is substituted
        /// into a template name.
        /// </summary>
        private string serviceWorkScript;
        /// <summary>
        /// Path of the log script that the service writes. The timer reads the work status from
        /// this file.
        /// </summary>
        private string serviceLogScript;
        /// <summary>
        /// Service script written locally by ProcessUpdateFiles with the download results.
        /// LogPreparation reads it back before the copy.
        /// </summary>
        private string localServiceScript;
        /// <summary>
        /// Application name used to replace placeholders in the welcome, completion and checkbox
        /// texts. It comes from the display name parameter, or from the project name when that
        /// parameter is blank.
        /// </summary>
        private string clientDisplayName;

        /// <summary>
        /// Set from the service log status by the timer and forced to true by Finish. Together with
        /// serviceAction, it decides whether FormClosing writes the cancel file.
        /// </summary>
        private bool restoreServicePerformed;
        /// <summary>
        /// While true, the timer skips reading the service log. ProcessUpdateFiles sets it to true,
        /// Finish resets it to false so polling starts, and a log status matching the update value
        /// sets it to true again.
        /// </summary>
        private bool updateActionPerformed;
        /// <summary>
        /// Set by Cancel and cleared again when the close is refused. While true, the timer does
        /// not read the log script.
        /// </summary>
        private bool serviceStop;
        /// <summary>
        /// True when every listed file, or every file the service reports, succeeded. A successful
        /// update together with Finish lets FormClosing close the form without asking.
        /// </summary>
        private bool updateSucceeded;
        /// <summary>
        /// Set to true at the end of ProcessUpdateFiles, even after a cancel. Finish only starts
        /// the service copy when this and downloadSucceeded are both true.
        /// </summary>
        private bool downloadPerformed;
        /// <summary>
        /// Checked before each file in the download loop. The DoEvents call inside that loop lets a
        /// Cancel click set it while downloads are still running.
        /// </summary>
        private bool cancelWizardPressed;
        private bool downloadSucceeded;
        /// <summary>
        /// Set by Finish. Until then, FormClosing always asks for confirmation before closing.
        /// </summary>
        private bool finishPressed;
        /// <summary>
        /// Set by showErrorMessageAndClose. Finish reads it after WriteServiceScript to learn that
        /// the form is already closing.
        /// </summary>
        private bool closeAppAllowed;

        // Variablen für den Update-Vorgang im Service
        private DraraTix.Base.Tools.ServiceAction serviceAction;
        #endregion

        #region UserInterface

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraWizard.WizardControl wizardControl1;
        private DevExpress.XtraWizard.WelcomeWizardPage wizardControlPageWelcome;
        private DevExpress.XtraWizard.WizardPage pageCheckUpdates;
        private DevExpress.XtraWizard.CompletionWizardPage pageCompletion;
        private System.Windows.Forms.GroupBox groupBoxSelectComponents;
        private DevExpress.XtraTreeList.TreeList treeListComponents;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumnComponent;
        private DevExpress.XtraWizard.WizardPage pageShowResults;
        private DevExpress.XtraWizard.WizardPage pageHistorie;
        private DevExpress.XtraWizard.WizardPage pageLicense;
        private DevExpress.XtraEditors.CheckEdit checkBoxEulaAccepted;
        private DevExpress.XtraWizard.WizardPage pageReadyForUpdate;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private System.Windows.Forms.Label labelUpdateFolder;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Timer timerCheckUpdate;
        private DevExpress.XtraEditors.ProgressBarControl progressBarDownloadProcess;
        private DevExpress.XtraEditors.LabelControl labelOperation;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanelWait;
        private System.Windows.Forms.Label labelShowResults;
        private DevExpress.XtraEditors.CheckEdit checkBoxCloseApp;
        private System.Windows.Forms.WebBrowser webBrowserHistory;
        private System.Windows.Forms.WebBrowser webBrowserEula;
        private DevExpress.XtraRichEdit.RichEditControl richEditControlHistory;
        private DevExpress.XtraEditors.LabelControl labelDownloadInformation;
        private DevExpress.XtraEditors.ProgressBarControl progressBarFileDownload;
        private DevExpress.XtraEditors.LabelControl labelFileDownload;

        #endregion

        #region Konstruktoren

        /// <summary>
        /// Konstruktor ohne Parametern
        /// </summary>
        public UpdateWizardForm()
        {
            // Skin des SplashScreens passend zum gewählten Skin setzen
            string skin = DraraTix.Base.Tools.ParamSkin;
            // Each of the configured skin values selects a matching paint command for the splash
            // screen. Any other value leaves the splash unchanged.
            if (skin == StringTable.be(938))
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.PaintSkinOffice2013, null);
            }
            else if (skin == StringTable.be(970))
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.PaintSkinOffice2016, null);
            }
            else if (skin == StringTable.be(1012))
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.PaintSkinOffice2019, null);
            }
            else if (skin == StringTable.be(1042))
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.PaintSkinMicrosoft365, null);
            }
            else if (skin == StringTable.be(1070))
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.PaintSkinWin81, null);
            }

            // The designer setup runs after the splash command, so the splash is repainted before
            // the controls are built.
            InitializeComponent();
        }

        /// <summary>
        /// Initialisierung
        /// </summary>
        private void LiveUpdateWizard_Load(object sender, EventArgs e)
        {
            // Cleared first, because only a later error message sets it. Finish and FormClosing
            // depend on its value.
            closeAppAllowed = false;
            // The debug button must exist before the button-layout handler positions it and sets
            // its visibility.
            CreateButtonDebug();
            pageCheckUpdates.Visible = false;

            // Splash-Screen
            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.SetProgressDescription, StringTable.be(1090));

            // Initialisierung des Wizards
            trans = new Translation(new Sprachen()[DraraTix.Base.Tools.ParamLanguage]) { UseDefaultText = true };
            // The translation object must be created before InitializeWizard and before any
            // warning, because all of them read their texts from it.
            InitializeWizard();

            // Prüfen, ob der LiveUpdate-Dienst läuft
            if (!IsServiceRunning(StringTable.be(1132)))
            {
                // Each warning shows a message and closes the form. The return stops any further
                // initialisation.
                showWarningServiceNotRunning();
                return;
            }
            // Fails when any of the client folder, client name, work script or log script
            // parameters is null, empty or whitespace.
            if (paramsInvalid())
            {
                showWarningParamsIncomplete();
                return;
            }
            if (!File.Exists(DraraTix.Base.Tools.ParamWorkScript))
            {
                showWarningWorkScriptNotFound();
                return;
            }

            // Laden des Scriptes und Prüfen, ob es fehlerhaft ist bzw. nicht validiert werden kann
            luScript = new DraraTix.Base.LiveUpdateScript(DraraTix.Base.Tools.ParamWorkScript, DraraTix.Base.Tools.ParamLogScript, DraraTix.Base.Tools.ResultCode.FileNotFound);
            // The script object reports file errors through a message text. Any text other than
            // the empty string counts as a failure.
            if (!String.Equals(luScript.FileOperationMessage, String.Empty))
            {
                showWarningFileOperation();
                return;
            }
            if (!luScript.IsValid)
            {
                // The warning closes the form, but there is no return, so the display name below
                // is still computed.
                showWarningWorkScriptNotValid();
            }

            // Application-Titel anpassen: Von LiveUpdate-Skript übernommenen Namen verwenden
            clientDisplayName = String.IsNullOrWhiteSpace(DraraTix.Base.Tools.ParamClientDisplayName) ? luScript.ProjectName.Replace(StringTable.be(1208), StringTable.be(1214)) : DraraTix.Base.Tools.ParamClientDisplayName.Replace(StringTable.be(1186), StringTable.be(1192));
        }

        /// <summary>
        /// Methode für das Testen der Parameter.
        /// </summary>
        private Boolean paramsInvalid()
        {
            // Vefügbarkeit von wichtigen Parametern prüfen
            if (String.IsNullOrWhiteSpace(DraraTix.Base.Tools.ParamClientFolder)) return true;
            // The checks return at the first missing parameter, so their order only decides which
            // test fails first.
            if (String.IsNullOrWhiteSpace(DraraTix.Base.Tools.ParamClientName)) return true;
            if (String.IsNullOrWhiteSpace(DraraTix.Base.Tools.ParamWorkScript)) return true;
            if (String.IsNullOrWhiteSpace(DraraTix.Base.Tools.ParamLogScript)) return true;

            // Parameter sind fehlerfrei
            return false;
        }

        /// <summary>
        /// Anpassen des Fenstertitels
        /// </summary>
        private void adaptWizardTitle()
        {
            // Titel des Wizards
            string title = String.IsNullOrWhiteSpace(DraraTix.Base.Tools.ParamWizardCaption) ? trans.Texte.GetText(26262) : DraraTix.Base.Tools.ParamWizardCaption;

            // Anpassen des Fenstertitels
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            // The date is formatted in the current thread culture. The four-digit year inside that
            // text is then replaced by its last two digits, taken with Substring(2).
            string datumK = DateTime.Now.ToString(StringTable.be(1230), Thread.CurrentThread.CurrentCulture);
            string datumL = DateTime.Now.Year.ToString();
            string datum2 = datumL.Substring(2);
            string datumO = DateTime.Now.ToString(StringTable.be(1236));
            // The title is rebuilt from the caption, the executing assembly version and both date
            // texts. Because this runs on every page change, the time shown refreshes as the user
            // moves through the wizard.
            Text = string.Format(StringTable.be(1242), title, version, datumK.Replace(datumL, datum2), datumO);
        }

        /// <summary>
        /// Methode für das Durchführen von Kontrollschritten und Vorbereitungen nach dem Anzeigen des Wizards
        /// </summary>
        private void LiveUpdateWizard_Shown(object sender, EventArgs e)
        {
            // Parameter vorbereiten
            adaptWizardTitle();

            // Visuelle Darstellung des Wartezeigers
            this.Cursor = Cursors.WaitCursor;

            // Service-Script
            luServiceScriptFolder = DraraTix.Base.Tools.LuServiceScriptFolder;
            // adaptFilePath also creates the folder when it is missing, so the later writes into
            // this folder and the temp folder have a parent directory.
            luWorkScriptFolder = adaptFilePath(luScript.LiveUpdateLogScript);
            // The working folder is nested under the log script folder and named after the
            // project. The downloads, the cleanup and the completion count all use it.
            tempFolder = luWorkScriptFolder + StringTable.be(1286) + luScript.ProjectName + StringTable.be(1300);
            serviceWorkScript = DraraTix.Base.Tools.LuServiceScriptFolder + StringTable.be(1306).Replace(StringTable.be(1344), luScript.ProjectName);
            serviceLogScript = DraraTix.Base.Tools.LuServiceFilesFolder + StringTable.be(1350) + luScript.ProjectName + StringTable.be(1378);
            localServiceScript = luWorkScriptFolder + luScript.ProjectName + StringTable.be(1390);

            // Update-Script
            luScript.ServiceWorkScript = serviceWorkScript;
            luScript.ServiceLogScript = serviceLogScript;
            luScript.TempFolder = tempFolder;
            // The application path is the client folder parameter joined with the client name
            // parameter. Finish uses it to find and kill the running application, and the timer
            // uses it to restart the application.
            luScript.AppName = DraraTix.Base.Tools.ParamClientFolder + DraraTix.Base.Tools.ParamClientName;

            // Datei schreiben
            luScript.UpdateScriptData(DraraTix.Base.Tools.ParamWorkScript);
            // After the write, a non-empty FileOperationMessage means the work script could not be
            // written. The warning closes the wizard, but the page preparation below still runs.
            if (!String.Equals(luScript.FileOperationMessage, String.Empty))
            {
                showWarningFileOperation();
            }

            // Historie vorbereiten
            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.SetProgressDescription, StringTable.be(1434));
            // The history page downloads or navigates before the splash closes, so a slow server
            // delays the first view of the wizard.
            CreateHistoryPage();

            // Lizenzvereinbarung vorbereiten
            DevExpress.XtraSplashScreen.SplashScreenManager.Default.SendCommand(StartupSplash.SplashCommand.SetProgressDescription, StringTable.be(1468));
            CreateEulaPage();

            // The flags are reset only after the pages are prepared. The timer and FormClosing
            // read them from this point on.
            restoreServicePerformed = false;
            updateActionPerformed = false;
            serviceStop = false;
            finishPressed = false;
            this.Cursor = Cursors.Default;

            // Closing the splash form here ends the startup progress display that the constructor
            // and Load updated.
            DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm();
        }

        /// <summary>
        /// Liefert das Verzeichnis einer Datei mit abschließendem Trennzeichen und legt es bei Bedarf an
        /// </summary>
        /// <param name="path">Dateipfad</param>
        /// <returns>Verzeichnis der Datei</returns>
        private string adaptFilePath(string path)
        {
            // Path.GetDirectoryName returns null for a root path or a null path. That case yields
            // the empty string, and nothing is created.
            string pathTemp = Path.GetDirectoryName(path);
            if (pathTemp == null) { return string.Empty; }
            if (!Directory.Exists(pathTemp)) { Directory.CreateDirectory(pathTemp); }
            return pathTemp + StringTable.be(1506);
        }

        /// <summary>
        /// Anordnen und Ein-/Ausblenden der Schaltflächen des Wizards
        /// </summary>
        private void customizeCommandButtons_CustomizeCommandButtons(object sender, CustomizeCommandButtonsEventArgs e)
        {
            // The buttons are placed from right to left on the row of the Back button. With a
            // width of 508 and 75-pixel buttons, Cancel sits at 413, Next at 333 and Back at 253.
            int bottomY = e.PrevButton.Location.Y;
            e.CancelButton.Location = new System.Drawing.Point(Width - 20 - e.CancelButton.Size.Width, bottomY);
            e.NextButton.Location = new System.Drawing.Point(e.CancelButton.Location.X - 5 - e.NextButton.Size.Width, bottomY);
            // Finish shares the position of Next. On any page, only one of the two is visible.
            e.FinishButton.Location = new System.Drawing.Point(e.NextButton.Location.X, bottomY);
            // The Back position uses the width of Next, not its own width, so it assumes both
            // buttons have the same size.
            e.PrevButton.Location = new System.Drawing.Point(e.NextButton.Location.X - 5 - e.NextButton.Size.Width, bottomY);
            buttonDebug.Location = new System.Drawing.Point(10, bottomY);
            // This is recomputed on every button customisation, so a toggle made with the keyboard
            // shortcut lasts only until the next customisation. The button is shown only on the
            // welcome page and only when the debug parameter has the configured value.
            buttonDebug.Visible = (DraraTix.Base.Tools.ParamDebugMode == StringTable.be(1512)) & (e.Page == wizardControlPageWelcome);
            // Defaults apply to every page. The checks below then enable Back on the history,
            // licence, check and ready pages, and swap Next for Finish on the completion page.
            e.PrevButton.Visible = false;
            e.NextButton.Visible = true;
            e.CancelButton.Visible = true;
            e.FinishButton.Visible = false;
            e.HelpButton.Visible = false;
            if ((e.Page == pageHistorie) || (e.Page == pageLicense))
            {
                e.PrevButton.Visible = true;
            }
            if (e.Page == pageCheckUpdates)
            {
                e.PrevButton.Visible = true;
            }
            if (e.Page == pageReadyForUpdate)
            {
                e.PrevButton.Visible = true;
            }
            if (e.Page == pageCompletion)
            {
                e.NextButton.Visible = false;
                e.CancelButton.Visible = true;
                e.FinishButton.Visible = true;
            }
        }

        /// <summary>
        /// Methode für die Initialisierung des Wizards
        /// </summary>
        private void InitializeWizard()
        {
            // Parameter vorbereiten
            adaptWizardTitle();

            // Panel-Texte mit übergebenen Übersetzungen und Titeln setzen
            wizardControl1.CancelText = trans.Texte.GetText(26263);
            // Replaces the designer placeholder texts with translations. This runs once in Load,
            // after the translation object exists.
            wizardControl1.FinishText = trans.Texte.GetText(26264);
            wizardControl1.NextText = trans.Texte.GetText(26265);
            wizardControl1.PreviousText = trans.Texte.GetText(26266);
            wizardControl1.HelpText = trans.Texte.GetText(26267);

            wizardControlPageWelcome.Text = trans.Texte.GetText(26256);
            wizardControlPageWelcome.IntroductionText = trans.Texte.GetText(26268);
            wizardControlPageWelcome.ProceedText = trans.Texte.GetText(26269);

            pageHistorie.DescriptionText = trans.Texte.GetText(26272);
            pageHistorie.Text = trans.Texte.GetText(26273);

            pageLicense.DescriptionText = trans.Texte.GetText(26274);
            pageLicense.Text = trans.Texte.GetText(26275);
            checkBoxEulaAccepted.Text = trans.Texte.GetText(26276);

            pageCheckUpdates.DescriptionText = trans.Texte.GetText(26277);
            pageCheckUpdates.Text = trans.Texte.GetText(26278);
            groupBoxSelectComponents.Text = trans.Texte.GetText(26279);

            pageReadyForUpdate.DescriptionText = trans.Texte.GetText(26280);
            pageReadyForUpdate.Text = trans.Texte.GetText(26281);
            labelUpdateFolder.Text = trans.Texte.GetText(26282);

            pageShowResults.DescriptionText = String.Empty;
            labelShowResults.Text = trans.Texte.GetText(26323);
            pageShowResults.Text = trans.Texte.GetText(26283);
            labelOperation.Text = trans.Texte.GetText(26284);

            pageCompletion.FinishText = trans.Texte.GetText(26285);
            pageCompletion.ProceedText = trans.Texte.GetText(26286);
            pageCompletion.Text = trans.Texte.GetText(26287);
            checkBoxCloseApp.Text = trans.Texte.GetText(26288);
        }

        /// <summary>
        /// Methode für das Prüfen des Dienststatus'
        /// </summary>
        private void timerCheckUpdate_Tick(object sender, EventArgs e)
        {
            // Timer anhalten
            timerCheckUpdate.Enabled = false;

            // Der Status wird aus dem Log-Skript des Dienstes ausgelesen
            if (File.Exists(luScript.ServiceLogScript))
            {
                // The log is read only while the service action is still pending and no cancel has
                // been requested. Once a status sets updateActionPerformed, later ticks skip the
                // read.
                if (!updateActionPerformed) {
                    if (!serviceStop) {

                        // Wartezeiger anzeigen
                        Cursor backupCursor = this.Cursor;
                        // The current cursor is saved and restored, so that the tick's wait cursor
                        // does not override a cursor set elsewhere.
                        this.Cursor = Cursors.WaitCursor;

                        // Service-Skript einlesen
                        zswsScript = new DraraTix.Base.ServiceScript(luScript.ServiceLogScript);
                        // An invalid or missing log structure leaves all three status flags
                        // unchanged until a later tick.
                        if (zswsScript.IsValid) {
                            restoreServicePerformed = zswsScript.WorkStatus == StringTable.be(1520);
                            updateActionPerformed = zswsScript.WorkStatus == StringTable.be(1544);
                            // Success means the service succeeded on every file it counted. For
                            // example, 4 of 4 gives true, and 3 of 4 gives false.
                            updateSucceeded = (zswsScript.FilesSucceeded == zswsScript.FilesCount);

                            // The wizard closes on its own only after a copy action that the
                            // service finished on every file without a restore status. The
                            // application restarts first if the user asked for it.
                            if ((serviceAction == DraraTix.Base.Tools.ServiceAction.Copy) && (!restoreServicePerformed) && updateActionPerformed && updateSucceeded) {
                                if (checkBoxCloseApp.Checked) {
                                    // Anwendung neu starten
                                    StartApplication(luScript.AppName, luScript.AppArguments);
                                }

                                // Wizard schließen
                                this.Close();
                            }
                        }
                        this.Cursor = backupCursor;
                    }

                }
            }

            // Timer wieder starten
            timerCheckUpdate.Enabled = true;
        }

        /// <summary>
        /// Methode für das Behandeln des Abbrechens des Update-Dialoges
        /// </summary>
        private void wizardControl1_CancelClick(object sender, CancelEventArgs e)
        {
            // Close raises FormClosing, which asks for confirmation. Answering no there clears
            // both flags again, so the download or the polling continues.
            cancelWizardPressed = true;
            serviceStop = true;
            this.Close();
        }

        /// <summary>
        /// Methode für das Aktualisieren der Download-Daten
        /// </summary>
        private void pageCompletion_PageInit(object sender, System.EventArgs e)
        {
            // The files are counted recursively in the working folder. Without downloads the
            // folder does not exist and the count is 0.
            int files = Directory.Exists(tempFolder) ? Directory.GetFiles(tempFolder, StringTable.be(1556), SearchOption.AllDirectories).Length : 0;

            // Replacing the placeholder changes the stored text. After the first run the
            // placeholder is gone, so later runs leave the text unchanged.
            checkBoxCloseApp.Text = checkBoxCloseApp.Text.Replace(StringTable.be(1562), clientDisplayName);
            pageCompletion.FinishText = pageCompletion.FinishText.Replace(StringTable.be(1576), clientDisplayName);

            // Exactly one file uses the singular text. Every other count, 0 included, fills the
            // number into the plural format, so 3 files gives the plural text with 3.
            labelDownloadInformation.Text = (files == 1) ? trans.Texte.GetText(26454) : String.Format(trans.Texte.GetText(26453), files);
        }

        /// <summary>
        /// Abschluss des Wizards: Anwendung beenden und Installation über den Dienst anstoßen
        /// </summary>
        private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
        {
            // Finish is disabled while the work runs so that a second click cannot start it again.
            // Every branch that cancels turns it back on.
            pageCompletion.AllowFinish = false;
            finishPressed = true;

            // When the download failed or never ran, no service work starts. The form then closes
            // below, because the completion page has already unchecked the restart box.
            if (downloadPerformed && downloadSucceeded)
            {
                // Prüfen, ob die zu aktualisierende Anwendung noch ausgeführt wird
                Process[] runningProcesses = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(luScript.AppName));
                // Processes are matched by the application file name without its extension, so
                // other programs with the same name are found too.
                if (runningProcesses.Length != 0)
                {
                    if (DraraTix.Base.Tools.ParamCloseApp == StringTable.be(1590))
                    {
                        try
                        {
                            foreach (Process runningProcess in runningProcesses)
                            {
                                // Only processes whose main module path equals the application
                                // path exactly, as an ordinal string comparison, are killed.
                                // Same-named processes from other paths are left running.
                                if (runningProcess.MainModule.FileName == luScript.AppName)
                                {
                                    runningProcess.Kill();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reading the main module or killing a process can throw, for example
                            // when access to the process is denied. The message shows the
                            // exception text.
                            String feldNachricht = trans.Texte.GetText(26299) + StringTable.be(1602) + ex.Message;
                            String feldFehlermeldung = trans.Texte.GetText(26300);

                            XtraMessageBox.Show(feldNachricht, feldFehlermeldung, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // Cancelling the event keeps the wizard on the completion page, and
                            // Finish is enabled again, so the user can retry.
                            pageCompletion.AllowFinish = true;
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        // Every process name is appended with a separator text. The singular or
                        // plural wording depends on whether more than one process was found.
                        string processNames = runningProcesses.Aggregate(string.Empty, (current, runningProcess) => current + runningProcess.ProcessName + StringTable.be(11192));
                        string feldNachricht = trans.Texte.GetText(26301);
                        string feldEinzahl = trans.Texte.GetText(26302);
                        string feldMehrzahl = trans.Texte.GetText(26303);
                        feldNachricht = feldNachricht + StringTable.be(1610) + (runningProcesses.Length > 1 ? feldMehrzahl : feldEinzahl) + StringTable.be(1616) + processNames;
                        string feldFehlermeldung = trans.Texte.GetText(26300);

                        XtraMessageBox.Show(feldNachricht, feldFehlermeldung, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        pageCompletion.AllowFinish = true;
                        e.Cancel = true;
                        return;
                    }
                }

                // Installation über den Dienst anstoßen
                LogPreparation(localServiceScript, luScript.LiveUpdateLogScript);
                // Switching the action to Copy matters. The timer only closes the wizard for a
                // copy action, and FormClosing writes the cancel file only in the download phase.
                serviceAction = DraraTix.Base.Tools.ServiceAction.Copy;
                WriteServiceScript(luScript, DraraTix.Base.Tools.ServiceAction.Copy, DraraTix.Base.Tools.ResultCode.None);
                // The warning that the service is not running has closed the wizard.
                if (closeAppAllowed) { return; }
                // These three values reopen polling. With updateActionPerformed and serviceStop
                // both false, the timer reads the service log again on its next tick.
                updateActionPerformed = false;
                serviceStop = false;
                restoreServicePerformed = true;
                // The UI thread sleeps for 3 seconds before polling begins, and the form does not
                // repaint during that time.
                WaitWithCursor(3000);
                timerCheckUpdate.Interval = 500;
                timerCheckUpdate.Enabled = true;
            }

            // Without the restart option, nothing waits for the service. The timer stops and the
            // wizard closes right away; after a successful download FormClosing then closes
            // without asking, because Finish was pressed and updateSucceeded is true.
            if (!checkBoxCloseApp.Checked)
            {
                timerCheckUpdate.Enabled = false;
                this.Close();
            }
        }

        /// <summary>
        /// Wartet die angegebene Zeit mit Wartezeiger
        /// </summary>
        private void WaitWithCursor(int milliseconds)
        {
            // Cursor.Current is set before the sleep, because no messages are processed while the
            // thread sleeps.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Thread.Sleep(milliseconds);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Handles every page change. It refreshes the title, keeps the licence Next button tied to
        /// the checkbox, clears old downloads after the licence page and runs the whole download
        /// when the user leaves the ready page. Because ProcessUpdateFiles ends by selecting the
        /// completion page, this handler runs again for that page before the outer call returns.
        /// </summary>
        private void wizardControl1_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            // Parameter vorbereiten
            adaptWizardTitle();

            if (e.Page == pageLicense)
            {
                // Entering the licence page again restores the Next state from the checkbox, whose
                // value persists when the user navigates back.
                pageLicense.AllowNext = checkBoxEulaAccepted.Checked;
            }

            if ((e.PrevPage == pageLicense) && (e.Direction == Direction.Forward))
            {
                Cursor backupCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                // Files left from an earlier run in the working folder are deleted here, before a
                // new download can mix with them.
                if (Directory.Exists(tempFolder))
                {
                    DeleteDownloadedFiles(tempFolder);
                }
                this.Cursor = backupCursor;
            }

            if (e.PrevPage == pageReadyForUpdate && (e.Direction == Direction.Forward))
            {
                // The page after the ready page is the results page, because the check page is
                // hidden. Back and Next are blocked there until the download has finished.
                e.Page.AllowBack = false;
                e.Page.AllowNext = false;
                serviceStop = false;
                downloadPerformed = false;
                cancelWizardPressed = false;
                downloadSucceeded = false;

                // serviceAction stays Download until Finish switches it to Copy. The closing
                // handler and the timer tell the two phases apart by this value.
                this.serviceAction = DraraTix.Base.Tools.ServiceAction.Download;

                // The download runs synchronously on the UI thread. Only the DoEvents call per
                // file keeps the window responsive to clicks.
                ProcessUpdateFiles();
            }

            if (e.Page == pageCompletion)
            {
                e.Page.AllowCancel = true;
                // The downloadSucceeded test below runs afterwards and sets the checkbox state and
                // texts last, so its values are the ones shown.
                if (serviceStop)
                {
                    checkBoxCloseApp.Checked = false;
                    checkBoxCloseApp.Visible = false;
                    pageCompletion.FinishText = trans.Texte.GetText(26308);
                    pageCompletion.ProceedText = trans.Texte.GetText(26309);
                }
                // Only a complete download keeps the restart checkbox. On failure the box is
                // unchecked and hidden, so Finish then closes the form.
                if (downloadSucceeded)
                {
                    checkBoxCloseApp.Visible = true;
                    pageCompletion.FinishText = trans.Texte.GetText(26310).Replace(StringTable.be(1774), clientDisplayName);
                    pageCompletion.ProceedText = trans.Texte.GetText(26311);
                }
                else
                {
                    checkBoxCloseApp.Checked = false;
                    checkBoxCloseApp.Visible = false;
                    pageCompletion.FinishText = trans.Texte.GetText(26312);
                    pageCompletion.ProceedText = trans.Texte.GetText(26313);

                }
            }

        }

        /// <summary>
        /// Herunterladen und Prüfen der zu aktualisierenden Dateien
        /// </summary>
        private void ProcessUpdateFiles()
        {
            // Array mit den zu aktualisierenden Dateien aus dem übergebenen Skript 
            List<DraraTix.Base.ServiceObject> filesToDownload = GetUpdatedFilesList();

            // service script with parameters
            DraraTix.Base.ServiceScript zswsScript = new DraraTix.Base.ServiceScript()
            {
                ProjectName = luScript.ProjectName,
                TempFolder = tempFolder,
                WorkScript = serviceWorkScript,
                LogScript = serviceLogScript,
                CreationTime = DateTime.Now,
                CompletionTime = DateTime.Now,
                FilesCount = filesToDownload.Count,
                FilesSucceeded = 0,
                FilesFailed = 0,
                WorkStatus = StringTable.be(1788)
            };

            // Wenn Dateien heruntergeladen werden sollen (mindestens 1 Datei)
            if (filesToDownload.Count > 0)
            {
                // Downloading - Label-Text definieren
                labelOperation.Text = trans.Texte.GetText(26457) + StringTable.be(1800) + trans.Texte.GetText(26456) + StringTable.be(1808) + filesToDownload.Count;
                // Refresh repaints the label at once, because the loop below keeps the UI thread
                // busy between DoEvents calls.
                labelOperation.Refresh();

                // Downloading- und Download-Fortschritts-Leiste - Initialisierung
                progressBarDownloadProcess.Position = 0;
                // The overall bar counts files. Each loop pass advances it by one, whatever the
                // result of that file.
                progressBarDownloadProcess.Properties.Maximum = filesToDownload.Count;
                progressBarDownloadProcess.Refresh();

                // Dateien herunterladen
                int counter = 1;
                // A cancel is detected only between files. The file being downloaded finishes
                // first.
                foreach (DraraTix.Base.ServiceObject fileEntry in filesToDownload)
                {
                    // Zwangsbeendigung über die Buttons Cancel oder X (oben rechts, Schließen)
                    if (cancelWizardPressed) { break; }

                    // Datei herunterladen
                    try
                    {
                        // DownloadFile catches its own network errors and reports them as a
                        // non-success code. Exceptions reach the catch below only from work before
                        // its try block, such as path checks or folder creation.
                        DraraTix.Base.Tools.ResultCode downloadResultCode = DownloadFile(fileEntry.SourceFile, fileEntry.TargetFile);
                        // DoEvents lets a Cancel or close click run its handler, which is how
                        // cancelWizardPressed can become true during the loop.
                        Application.DoEvents();

                        // Download war erfolgreich
                        if (downloadResultCode == DraraTix.Base.Tools.ResultCode.Success)
                        {
                            // Veröffentlichter Prüfsummenwert entspricht dem Prüfsummenwert der lokalen Kopie der heruntergeladenen Datei (Datei ist gültig)
                            if (ChecksumMatches(fileEntry.TargetFile, fileEntry.Checksum))
                            {

                                // Only a download whose checksum matches counts as succeeded and
                                // gets an attempts count of 1.
                                fileEntry.CurrentState = StringTable.be(1818);
                                fileEntry.StatusCode = (int)DraraTix.Base.Tools.ResultCode.Success;
                                fileEntry.StatusMessage = StringTable.be(1830);
                                fileEntry.AttemptsCount = 1;
                                zswsScript.FilesSucceeded++;
                            }
                            else
                            {
                                fileEntry.CurrentState = StringTable.be(1848);
                                fileEntry.StatusCode = (int)DraraTix.Base.Tools.ResultCode.WrongChecksum;
                                fileEntry.StatusMessage = StringTable.be(1866);
                            }
                        }
                        else
                        {
                            fileEntry.CurrentState = StringTable.be(1882);
                            fileEntry.StatusCode = (int)DraraTix.Base.Tools.ResultCode.WebException;
                            fileEntry.StatusMessage = StringTable.be(1900);
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception leaves CurrentState at the value it had when the list was
                        // built, and records only the code and the exception message.
                        fileEntry.StatusCode = (int)DraraTix.Base.Tools.ResultCode.WebException;
                        fileEntry.StatusMessage = e.Message;
                    }

                    // Every attempted entry is recorded, failed ones included. Entries skipped
                    // after a cancel are not added.
                    zswsScript.FileList.Add(fileEntry);

                    // Label-Text definieren
                    labelOperation.Text = trans.Texte.GetText(26457) + StringTable.be(1916) + trans.Texte.GetText(26456) + StringTable.be(1924) + counter + StringTable.be(1930) + filesToDownload.Count + StringTable.be(1936) + fileEntry.TargetFile;
                    labelOperation.Refresh();

                    // Forschritts-Leiste x% für Download
                    counter++;
                    progressBarDownloadProcess.Increment(1);
                    progressBarDownloadProcess.Refresh();
                }
            }
            // Files not attempted count as failed. For example, when Cancel stops after 2 of 5
            // files with 2 successes, FilesFailed is 3.
            zswsScript.FilesFailed = zswsScript.FilesCount - zswsScript.FilesSucceeded;
            zswsScript.WorkStatus = StringTable.be(1942);
            zswsScript.UpdateScriptData(localServiceScript);
            downloadPerformed = true;
            // With no files to download, both counts are 0, so the download counts as succeeded
            // and Finish still runs the service copy.
            downloadSucceeded = (zswsScript.FilesSucceeded == zswsScript.FilesCount);
            updateActionPerformed = true;
            updateSucceeded = (zswsScript.FilesSucceeded == zswsScript.FilesCount);
            wizardControl1.SelectedPage = pageCompletion;

        }

        /// <summary>
        /// Datei herunterladen
        /// </summary>
        private DraraTix.Base.Tools.ResultCode DownloadFile(string remoteFileUri, string localFile)
        {
            // Puffergröße von 32kB für Stabilität 
            int bufferSize = 32768;

            // Zieldatei muss im Arbeitsverzeichnis liegen
            if (!IsPathInsideFolder(tempFolder, localFile))
            {
                // The target is rejected before any network access when it resolves outside the
                // working folder. The caller records this as a failed download.
                return DraraTix.Base.Tools.ResultCode.UnsupportedError;
            }

            // The target's folder is created first, because ServerFilename may contain subfolders
            // under the working folder.
            DraraTix.Base.Tools.CreateDirectoryIfMissing(localFile);
            byte[] buffer = new byte[bufferSize];

            // The format call receives no arguments, so the translated text is used as it is,
            // followed by a suffix.
            labelFileDownload.Text = String.Format(trans.Texte.GetText(26455), new object[] { }) + StringTable.be(1954);
            labelFileDownload.Refresh();

            progressBarFileDownload.Position = 0;
            progressBarFileDownload.Refresh();

            try
            {
                // Webrequest erstellen, ggf. über den System-Proxy
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(remoteFileUri));
                // Only when the proxy parameter has the configured value does the request use the
                // system proxy with the default credentials. Otherwise the request keeps its
                // default proxy.
                if (DraraTix.Base.Tools.ParamProxy.Equals(StringTable.be(1968))) { request.Proxy = WebRequest.GetSystemWebProxy(); request.Proxy.Credentials = CredentialCache.DefaultCredentials; }

                using (WebResponse response = request.GetResponse())
                {
                    // Länge, darf nicht -1 sein.
                    long fileSize = response.ContentLength;
                    int downloadedLength = 0;
                    // The file bar works in whole kilobytes. A 100000-byte file gives a maximum of
                    // 97.
                    int maximumLength = (int)(fileSize / 1024);

                    progressBarFileDownload.Properties.Maximum = maximumLength;

                    using (Stream stream = response.GetResponseStream())
                    {
                        if (stream != null)
                        {
                            using (FileStream file = new FileStream(localFile, FileMode.Create, FileAccess.Write))
                            {
                                // The loop ends when the announced length has arrived or the
                                // stream returns no more data. With a ContentLength of 0 or less,
                                // the body never runs and an empty target file remains for the
                                // checksum check.
                                while (downloadedLength < fileSize)
                                {
                                    int count = stream.Read(buffer, 0, bufferSize);
                                    if (count <= 0) { break; }
                                    // Each chunk is converted to kilobytes with truncation. A
                                    // 32768-byte read adds 32, while a 1000-byte read adds 0, so
                                    // the bar can fall short of its maximum.
                                    int countKb = (count / 1024);
                                    downloadedLength += count;
                                    int downloadedLengthKb = downloadedLength / 1024;
                                    file.Write(buffer, 0, count);
                                    labelFileDownload.Text = String.Format(trans.Texte.GetText(26455) + StringTable.be(1976), downloadedLengthKb, maximumLength);
                                    labelFileDownload.Refresh();
                                    progressBarFileDownload.Increment(countKb);
                                    progressBarFileDownload.Refresh();
                                }
                                // Setting the bar to the maximum at the end makes up for the
                                // kilobytes lost to truncation above.
                                progressBarFileDownload.Position = maximumLength;
                                progressBarFileDownload.Refresh();
                                return DraraTix.Base.Tools.ResultCode.Success;
                            }
                        }
                        else
                        {
                            return DraraTix.Base.Tools.ResultCode.UnsupportedError;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                String feldNachricht = e.Message;
                String feldFehlermeldung = StringTable.be(2002);

                XtraMessageBox.Show(feldNachricht, feldFehlermeldung, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return DraraTix.Base.Tools.ResultCode.UnsupportedError;
            }
        }

        /// <summary>
        /// Prüft, ob ein Pfad innerhalb eines Verzeichnisses liegt
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            // Both paths go through GetFullPath, so relative segments such as ".." are resolved
            // before the comparison. An empty folder means the current directory.
            string baseFull = String.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            // GetFullPath throws on paths with invalid characters. The exception reaches the
            // caller.
            string fullPath = Path.GetFullPath(path);
            // The trailing separator added above keeps a sibling folder from passing. A working
            // folder named tmp does not contain a path in tmp2, because "tmp2" does not start with
            // "tmp" plus a separator. The comparison ignores case.
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Prüfsumme einer Datei prüfen
        /// </summary>
        private Boolean ChecksumMatches(string filename, string checksum)
        {
            // Parameterfehler
            if ((String.IsNullOrWhiteSpace(filename)) | (!File.Exists(filename)) | (String.IsNullOrWhiteSpace(checksum)))
                return false;

            // Ergebnis des Vergleiches liefern
            return String.Equals(DraraTix.Base.Tools.CalculateChecksumFromFile(filename), checksum);
        }

        /// <summary>
        /// Array mit den zu aktualisierenden Dateien aus dem übergebenen Skript 
        /// </summary>
        private List<DraraTix.Base.ServiceObject> GetUpdatedFilesList()
        {
            // The returned list is new on each call. It is empty when the script lists no files or
            // none needs updating.
            List<DraraTix.Base.ServiceObject> serviceFileList = new List<DraraTix.Base.ServiceObject>();
            if (luScript.FileList.Count > 0)
            {
                foreach (DraraTix.Base.LiveUpdateObject liveUpdateFileEntry in luScript.FileList)
                {
                    // Only entries whose status code equals NeedToBeUpdated are downloaded. Every
                    // other entry is left out of the service script.
                    if (liveUpdateFileEntry.StatusCode == (int)DraraTix.Base.Tools.ResultCode.NeedToBeUpdated)
                    {
                        DraraTix.Base.ServiceObject serviceFileEntry = new DraraTix.Base.ServiceObject()
                        {
                            Action = StringTable.be(2032),
                            SourceFile = luScript.DownloadUrl + liveUpdateFileEntry.ServerFilename,
                            TargetFile = tempFolder + liveUpdateFileEntry.ServerFilename,
                            Checksum = liveUpdateFileEntry.ServerFileChecksum,
                            FileSize = liveUpdateFileEntry.ServerFileSize,
                            ReceivedBytes = 0,
                            ReceivedPercentage = 0,
                            ExtractArchive = liveUpdateFileEntry.ExtractArchive,
                            AttemptsCount = 0,
                            StatusCode = 0,
                            StatusMessage = StringTable.be(2052),
                            CurrentState = StringTable.be(2070)
                        };
                        // Source and target are built by plain concatenation. The download URL and
                        // the working folder must therefore already end with their separators for
                        // ServerFilename to append cleanly.
                        serviceFileList.Add(serviceFileEntry);
                    }
                }
            }

            return serviceFileList;
        }

        /// <summary>
        /// Prüft, ob ein Windows-Dienst läuft
        /// </summary>
        /// <returns>true, wenn der Dienst läuft</returns>
        private static Boolean IsServiceRunning(String serviceName)
        {
            try
            {
                // The ServiceController constructor does not look up the service. Reading Status
                // does, and it throws for an unknown service, which leads to false below.
                using (ServiceController serviceController = new ServiceController(serviceName))
                {
                    return serviceController.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing service or denied access, is treated as not
                // running.
                return false;
            }
        }

        /// <summary>
        /// Anzeigen der EULAs
        /// </summary>
        private void CreateEulaPage()
        {
            // Testen, ob die Ausgabe eines Eulas ausgegeben werden kann
            if (luScript.DialogsEulaList.Count == 0)
            {
                // Without any licence entries the page is hidden, so the wizard goes from history
                // straight to the next visible page.
                pageLicense.Visible = false;
                return;
            }

            // Default-Sprache der Lizenz
            string licenseDefaultCode = luScript.DefaultLicenseLanguage;
            string licenseZsluCode = DraraTix.Base.Tools.ParamLanguage;
            // The parameter language is tried first. The script's default licence language is used
            // only when the first lookup returns the empty string.
            string licenseUrl = FindLicenseUrl(licenseZsluCode);

            // Testen, ob die Ausgabe erfolgen kann, sonst Default-EULA verwenden
            if (String.IsNullOrWhiteSpace(licenseUrl))
            {
                licenseUrl = FindLicenseUrl(licenseDefaultCode);
            }

            // Testen, ob die Ausgabe des Dialogs für den EULA besser unterlassen wird
            if (String.IsNullOrWhiteSpace(licenseUrl))
            {
                // The page is hidden when neither language has a licence URL.
                pageLicense.Visible = false;
            }

            // Navigieren
            webBrowserEula.Navigate(licenseUrl);
        }

        /// <summary>
        /// Sucht die URL der Lizenzvereinbarung für eine Sprache
        /// </summary>
        /// <returns>URL oder Leerstring</returns>
        private string FindLicenseUrl(string language)
        {
            // Both the requested language and each entry's language go through the same
            // conversion, so codes written in different notations can still match.
            string langCode = DraraTix.Base.Tools.ConvertToBririLixLanguage(language);
            foreach (LicenseAgreement licenseEntry in luScript.DialogsEulaList)
            {
                // The first matching entry wins. Later entries with the same language are ignored.
                if (DraraTix.Base.Tools.ConvertToBririLixLanguage(licenseEntry.Language) == langCode)
                {
                    return licenseEntry.Url;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Anzeigen der Historie
        /// </summary>
        private void CreateHistoryPage()
        {
            bool hasUrl = !String.IsNullOrWhiteSpace(luScript.HistoryUrl);
            bool hasFilename = !String.IsNullOrWhiteSpace(luScript.HistoryFilename);
            // The page is shown when a URL or a file name is set. It is hidden again below
            // whenever loading the file fails.
            pageHistorie.Visible = hasUrl || hasFilename;
            // A URL takes priority over a file name. The web browser fills the page and the rich
            // edit control is hidden.
            if (hasUrl)
            {
                richEditControlHistory.Visible = false;
                richEditControlHistory.Dock = System.Windows.Forms.DockStyle.None;
                webBrowserHistory.Visible = true;
                webBrowserHistory.Dock = System.Windows.Forms.DockStyle.Fill;
                webBrowserHistory.Navigate(luScript.HistoryUrl);
            }
            else
            {
                // Herunterladen einer Datei für die Historie, die das Rich-Edit-Control (Textfeld) anzeigen kann
                webBrowserHistory.Visible = false;
                webBrowserHistory.Dock = System.Windows.Forms.DockStyle.None;
                richEditControlHistory.Visible = true;
                richEditControlHistory.Dock = System.Windows.Forms.DockStyle.Fill;

                // Download-Pfad und URL
                string downloadPath = luScript.DownloadUrl + luScript.HistoryFilename;
                // The history file is stored next to the log script and downloaded from the same
                // base URL as the update files.
                string logFolder = Path.GetDirectoryName(DraraTix.Base.Tools.ParamLogScript);
                if (logFolder != null)
                {
                    // The separator is appended only when it is missing, so the file name is not
                    // joined directly onto the folder name.
                    if (!logFolder.EndsWith(StringTable.be(2088)))
                    {
                        logFolder += StringTable.be(2094);
                    }
                    string writePath = logFolder + luScript.HistoryFilename;

                    // Problem mit Standardproxy beheben
                    if (DraraTix.Base.Tools.ParamProxy.Equals(StringTable.be(2100)))
                    {
                        // This sets the credentials on the process-wide default proxy, so they
                        // also apply to later requests that use that proxy.
                        WebRequest.DefaultWebProxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                    }

                    // History-Datei herunterladen
                    WebClient downloadClient = new WebClient();
                    try
                    {
                        // Zieldatei muss im Log-Verzeichnis liegen
                        if (!IsPathInsideFolder(logFolder, writePath))
                        {
                            // A file name that resolves outside the log folder hides the page, and
                            // nothing is downloaded.
                            pageHistorie.Visible = false;
                            return;
                        }

                        // DownloadFile overwrites an existing file at the target. Any network or
                        // file error falls to the catch, which hides the page.
                        downloadClient.DownloadFile(downloadPath, writePath);

                        // Wenn die Datei heruntergeladen wurde, dann anzeigen, ansonsten Seite ausblenden
                        if (File.Exists(writePath))
                        {
                            richEditControlHistory.LoadDocument(writePath);
                        }
                        else
                        {
                            pageHistorie.Visible = false;
                        }
                    }
                    catch (Exception)
                    {
                        pageHistorie.Visible = false;
                    }
                    finally
                    {
                        // The client is disposed on every path, including the early return after
                        // the path check.
                        downloadClient.Dispose();
                    }
                }
                else
                {
                    pageHistorie.Visible = false;
                }
            }
        }

        /// <summary>
        /// Anwendung starten
        /// </summary>
        private void StartApplication(string applicationName, string applicationArguments)
        {
            // Neuer Prozess
            Process process = new Process()
            {
                StartInfo =
                {
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    FileName = applicationName,
                    CreateNoWindow = true
                }
            };

            // Optionale Argumente besetzen
            if (!String.IsNullOrWhiteSpace(applicationArguments))
            {
                // Arguments are set only when they are not blank, so an empty argument text starts
                // the application without arguments.
                process.StartInfo.Arguments = applicationArguments;
            }

            // Prozess starten
            try
            {
                // Because UseShellExecute is false, FileName must name an executable file
                // directly. A failure to start only shows a message, and the wizard still closes.
                process.Start();
            }
            catch (Exception e)
            {
                String feldNachricht = trans.Texte.GetText(26315) + StringTable.be(2108) + e.Message;
                String feldFehlermeldung = trans.Texte.GetText(26316);

                XtraMessageBox.Show(feldNachricht, feldFehlermeldung, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Übernimmt die erfolgreich heruntergeladenen Dateien aus dem Service-Skript in das LiveUpdate-Skript.
        /// </summary>
        private void LogPreparation(string serviceScriptFile, string logScriptFile)
        {
            // Service-Skript einlesen und Skripte synchronisieren
            DraraTix.Base.ServiceScript zswsScript = new DraraTix.Base.ServiceScript(serviceScriptFile);
            // The work script and log script are both pointed at the same log file, and the
            // service paths are taken from the service script written by ProcessUpdateFiles.
            luScript.LiveUpdateWorkScript = logScriptFile;
            luScript.LiveUpdateLogScript = logScriptFile;
            luScript.ServiceWorkScript = zswsScript.WorkScript;
            luScript.ServiceLogScript = zswsScript.LogScript;
            // Counts restart for the copy phase. Only the successfully downloaded files are
            // counted, and the succeeded and failed counts start at zero.
            luScript.FilesCount = zswsScript.FilesSucceeded;
            luScript.FilesSucceeded = 0;
            luScript.FilesFailed = 0;
            luScript.FilesToUpdate = zswsScript.FilesSucceeded;
            luScript.LiveUpdateStatus = StringTable.be(2116);

            // Dateiliste des LiveUpdate-Skriptes aufbauen
            List<DraraTix.Base.LiveUpdateObject> luFileList = new List<DraraTix.Base.LiveUpdateObject>();
            // Finish calls this only after every download succeeded, so each service entry here
            // stands for a downloaded file.
            foreach (DraraTix.Base.ServiceObject serviceEntry in zswsScript.FileList)
            {
                string serviceFilename = Path.GetFileName(serviceEntry.TargetFile);
                foreach (DraraTix.Base.LiveUpdateObject luEntry in luScript.FileList)
                {
                    // Entries are matched by file name only, without folders. If two script
                    // entries share the file name a.dll in different folders, both service entries
                    // match the first one.
                    if (Path.GetFileName(luEntry.ServerFilename) == serviceFilename)
                    {
                        DraraTix.Base.LiveUpdateObject luObject = new DraraTix.Base.LiveUpdateObject()
                        {
                            ModuleName = luEntry.ModuleName,
                            ModuleDescription = luEntry.ModuleDescription,
                            ServerFilename = luEntry.ServerFilename,
                            ServerFileChecksum = luEntry.ServerFileChecksum,
                            TargetFolder = luEntry.TargetFolder,
                            OriginalFilename = luEntry.OriginalFilename,
                            Checksum = luEntry.Checksum,
                            Size = luEntry.Size,
                            ServerFileSize = luEntry.ServerFileSize,
                            Version = luEntry.Version,
                            LastWriteTime = luEntry.LastWriteTime,
                            ComparisonCriteria = luEntry.ComparisonCriteria,
                            ExtractArchive = luEntry.ExtractArchive,
                            AttemptsCount = 0,
                            StatusCode = 0,
                            StatusMessage = StringTable.be(2128),
                            CurrentState = StringTable.be(2146)
                        };
                        luFileList.Add(luObject);
                        // After the first match, the search for this service entry stops, so each
                        // service entry adds at most one new entry.
                        break;
                    }
                }
            }

            // History-Datei automatisch übertragen
            if (luScript.HistoryAutoTransfer)
            {
                // The history file is added only when it exists locally. FilesCount then grows by
                // one, while FilesToUpdate keeps the download count.
                DraraTix.Base.LiveUpdateObject historyFile = findHistEntry(luScript);
                if (historyFile != null)
                {
                    luFileList.Add(historyFile);
                    luScript.FilesCount++;
                }
            }
            // The new list replaces the script's list, so entries that were not downloaded are
            // dropped from the copy run.
            luScript.FileList = luFileList;
        }

        /// <summary>
        /// Erzeugt den Dateieintrag für die lokal vorhandene History-Datei
        /// </summary>
        private DraraTix.Base.LiveUpdateObject findHistEntry(DraraTix.Base.LiveUpdateScript scriptObject)
        {
            // The local file next to the log script is used, which is the file CreateHistoryPage
            // downloaded earlier.
            string histFilename = Path.GetDirectoryName(DraraTix.Base.Tools.ParamLogScript) + StringTable.be(2164) + scriptObject.HistoryFilename;
            if (File.Exists(histFilename))
            {
                // The same local checksum and size serve as both the server values and the local
                // values, so the entry describes the file that is already present.
                string histChecksum = DraraTix.Base.Tools.CalculateChecksumFromFile(histFilename);
                long histFilesize = DraraTix.Base.Tools.GetFileSize(histFilename);
                return new DraraTix.Base.LiveUpdateObject()
                {
                    ModuleName = scriptObject.HistoryFilename,
                    ModuleDescription = scriptObject.ProjectName + StringTable.be(2170),
                    ServerFilename = histFilename,
                    ServerFileChecksum = histChecksum,
                    TargetFolder = scriptObject.AppFolder,
                    OriginalFilename = scriptObject.HistoryFilename,
                    Checksum = histChecksum,
                    Size = histFilesize,
                    ServerFileSize = histFilesize,
                    Version = DraraTix.Base.Tools.GetFileVersion(histFilename),
                    LastWriteTime = DraraTix.Base.Tools.GetLastWriteTime(histFilename),
                    ComparisonCriteria = StringTable.be(2204),
                    ExtractArchive = false,
                    AttemptsCount = 0,
                    StatusCode = 0,
                    StatusMessage = StringTable.be(2224),
                    CurrentState = StringTable.be(2242)
                };
            }
            // A missing local file yields null, and LogPreparation then adds nothing.
            return null;
        }

        /// <summary>
        /// Behandeln des Schließens des Update-Dialoges
        /// </summary>
        private void LiveUpdateWizard_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The non-short-circuit operator evaluates both sides. The question appears whenever
            // Finish has not been pressed, or when neither an error close nor a successful update
            // is recorded. After a successful download and Finish, both sides are false and the
            // form closes without asking.
            if ((!closeAppAllowed && !updateSucceeded) | !finishPressed)
            {
                string feldNachricht = trans.Texte.GetText(26289);
                string feldFrage = trans.Texte.GetText(26290);
                // Any answer other than Yes keeps the form open.
                if (XtraMessageBox.Show(feldNachricht, feldFrage, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    // The wizard stays open, so a download or the polling goes on.
                    cancelWizardPressed = false;
                    serviceStop = false;
                    e.Cancel = true;
                    return;
                }

                // Dienst über den Abbruch informieren
                if (restoreServicePerformed && serviceAction == DraraTix.Base.Tools.ServiceAction.Download)
                {
                    timerCheckUpdate.Enabled = false;
                    // A cancel file holding the product code is written into the service script
                    // folder, but only when both the restore flag and the download action are set.
                    // The timer stops first, so no further poll runs.
                    File.WriteAllText(luServiceScriptFolder + StringTable.be(2260), luScript.ProductCode);
                }
                // The script references are dropped only on a close the user confirmed. The error
                // and Finish paths that skip the question keep them.
                zswsScript = null;
                luScript = null;
            }

            // Another open form, looked up by name, is closed together with the wizard when one
            // exists.
            Application.OpenForms[StringTable.be(2300)]?.Close();
        }

        /// <summary>
        /// Meldungen
        /// </summary>
        private void showWarningWorkScriptNotValid()
        {
            // The translated text is a format string that receives the work script path as its
            // argument.
            string feldInformation = trans.Texte.GetText(26317);
            string feldMessage = trans.Texte.GetText(26318);
            showErrorMessageAndClose(String.Format(feldInformation, DraraTix.Base.Tools.ParamWorkScript), feldMessage);
        }

        /// <summary>
        /// Shows the message text recorded by the script object for the failed read or write.
        /// </summary>
        private void showWarningFileOperation()
        {
            string feldInformation = trans.Texte.GetText(26319);
            string feldMessage = trans.Texte.GetText(26318);
            showErrorMessageAndClose(String.Format(feldInformation, luScript.FileOperationMessage), feldMessage);
        }

        /// <summary>
        /// Combines the three translated parts with separator texts into one message, then closes
        /// the form.
        /// </summary>
        private void showWarningServiceNotRunning()
        {
            string feldInformation = trans.Texte.GetText(26304);
            string feldDetail = trans.Texte.GetText(26305);
            string feldRemedy = trans.Texte.GetText(26306);
            // The order of the parts is fixed: the information, then the detail, then the remedy.
            string feldMessage = feldInformation + StringTable.be(2330) + feldDetail + StringTable.be(2338) + feldRemedy;
            string feldProgramHint = trans.Texte.GetText(26318);

            showErrorMessageAndClose(feldMessage, feldProgramHint);
        }

        private void showWarningWorkScriptNotFound()
        {
            string feldInformation = trans.Texte.GetText(26320);
            string feldMessage = trans.Texte.GetText(26318);

            showErrorMessageAndClose(String.Format(feldInformation, DraraTix.Base.Tools.ParamWorkScript), feldMessage);
        }

        /// <summary>
        /// Reports missing parameters as found by paramsInvalid.
        /// </summary>
        private void showWarningParamsIncomplete()
        {
            string feldInformation = trans.Texte.GetText(26322);
            string feldMessage = trans.Texte.GetText(26318);
            showErrorMessageAndClose(feldInformation, feldMessage);
        }

        /// <summary>
        /// Fehlermeldung anzeigen und den Wizard schließen
        /// </summary>
        private void showErrorMessageAndClose(string infoText, string caption)
        {
            // The flag is set before the message and the Close call, so code that runs after this
            // method returns, such as in Finish, can see that the form is closing.
            closeAppAllowed = true;
            // Fehlermeldung anzeigen
            XtraMessageBox.Show(infoText, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

            // and out
            this.Close();
        }

        /// <summary>
        /// Debug-Button erzeugen
        /// </summary>
        private void CreateButtonDebug()
        {
            // Debug-Button erzeugen
            buttonDebug = new WizardButton(wizardControl1) { Visible = false, TabIndex = 3 };
            // The button belongs to the wizard control, but the layout handler decides its
            // position and visibility.
            buttonDebug.SetText(StringTable.be(2346));
            // The handler is static and needs no state from this form.
            buttonDebug.Click += new System.EventHandler(buttonDebug_Click);
        }

        /// <summary>
        /// Anzeigen des Informationsfensters
        /// </summary>
        private static void buttonDebug_Click(object sender, EventArgs e)
        {
            // The lookup by name keeps a single information window. A second click brings the
            // existing window to the front instead of opening another one.
            Form form = Application.OpenForms[StringTable.be(2360)];
            if (form == null)
            {
                LiveUpdateInfoForm updateDebug = new LiveUpdateInfoForm();
                updateDebug.Show();
            }
            else
            {
                form.BringToFront(); // stellt Form nach vorne zum Anwender hin      
            }
        }

        /// <summary>
        /// Tastenkombination Strg+Alt+D blendet den Debug-Button ein oder aus
        /// </summary>
        private void keyDownTastenkombination(object sender, KeyEventArgs e)
        {
            // KeyPreview is enabled on the form, so this shortcut works even while a child control
            // has the focus.
            if (e.Control && e.Alt && e.KeyCode == Keys.D)
            {
                buttonDebug.Visible = !buttonDebug.Visible;
            }
        }

        /// <summary>
        ///  Datei über den LiveUpdate-Dienst aktualisieren
        /// </summary>
        /// <param name="liveUpdateScript">LiveUpdate-Skript mit Dateiliste</param>
        /// <param name="actiontype">Aktion wie z. B. Installieren, Update, Backup oder Wiederherstellen (Dateien updaten)</param>
        /// <param name="statuscode">Statuscode für die Aktualisierung der Datei</param>
        private void WriteServiceScript(DraraTix.Base.LiveUpdateScript liveUpdateScript, DraraTix.Base.Tools.ServiceAction actiontype, DraraTix.Base.Tools.ResultCode statuscode)
        {
            // Prüfen, ob der Dienst läuft
            if (!IsServiceRunning(StringTable.be(1626)))
            {
                // The warning closes the form, and no service script is written.
                showWarningServiceNotRunning();
                // The service is checked again, because it may have stopped while the wizard was
                // open.
                return;
            }

            // Datei schreiben
            DraraTix.Base.Tools.WriteServiceScript(liveUpdateScript, actiontype, statuscode);
        }

        /// <summary>
        /// Ereignis für das Ändern der Checkbox zum Akzeptieren der Lizenzvereinbarung
        /// </summary>
        private void checkBoxEulaAccepted_CheckedChanged(object sender, EventArgs e)
        {
            // Next on the licence page is enabled exactly while the acceptance box is checked.
            pageLicense.AllowNext = checkBoxEulaAccepted.Checked;
        }

        /// <summary>
        /// Platzhalter der Willkommensseite ersetzen
        /// </summary>
        private void wizardPageWelcome_PageInit(object sender, EventArgs e)
        {
            // Titel im Einführungstext ändern
            string newIntroductionText = wizardControlPageWelcome.Text.Replace(StringTable.be(1680), StringTable.be(1688)).Replace(StringTable.be(1702), StringTable.be(1710));
            // Two replacements are applied to the title first, and then the display name
            // placeholder is filled in.
            newIntroductionText = newIntroductionText.Replace(StringTable.be(1724), clientDisplayName);
            // A fixed prefix is put in front. If this handler runs again, the prefix is added
            // again.
            wizardControlPageWelcome.Text = StringTable.be(1738) + newIntroductionText;
            // The introduction text gets the same display name substitution, which Load computed
            // before this page is shown.
            wizardControlPageWelcome.IntroductionText = wizardControlPageWelcome.IntroductionText.Replace(StringTable.be(1760), clientDisplayName);
        }

        /// <summary>
        /// Löscht die in das TEMP-Verzeichnis heruntergeladenen Dateien und Unterverzeichnisse
        /// </summary>
        /// <param name="path">Arbeitsverzeichnis</param>
        private void DeleteDownloadedFiles(string path)
        {
            // The root folder itself is kept. Only its files and subfolders are removed.
            DirectoryInfo directoryRoot = new DirectoryInfo(path);
            int problems = 0;

            // Lösche alle heruntergeladenen (vom Server übertragenen) Dateien im Arbeitsverzeichnis
            FileInfo[] files = directoryRoot.GetFiles();
            // A file that cannot be deleted, for example because it is locked, is counted, and
            // deletion goes on with the next file.
            foreach (FileInfo file in files)
            {
                try
                {
                    file.Delete();
                }
                catch (Exception)
                {
                    problems++;
                }
            }

            // Lösche rekursiv alle Unterverzeichnisse
            DirectoryInfo[] subdirectories = directoryRoot.GetDirectories();
            foreach (DirectoryInfo subdirectory in subdirectories)
            {
                // Each subfolder is emptied recursively first, because DirectoryInfo.Delete
                // without the recursive flag needs an empty folder.
                DeleteDownloadedFiles(subdirectory.FullName);
                // A subfolder whose content could not be removed fails here as well. For example,
                // one locked file in a subfolder makes that call report 1 problem, and the parent
                // then counts the subfolder as a second problem.
                try
                {
                    subdirectory.Delete();
                }
                catch (Exception)
                {
                    problems++;
                }
            }

            // Prüfen ob das Löschen geklappt hat
            if (problems > 0)
            {
                // Every recursion level reports its own problems, so failures in nested folders
                // can raise several messages. Exactly one problem uses the singular word.
                string file = (problems == 1) ? trans.Texte.GetText(26448) : trans.Texte.GetText(26449);
                string feldNachricht = String.Format(trans.Texte.GetText(26450), problems, file, path);
                string feldFehlermeldung = trans.Texte.GetText(26451);
                XtraMessageBox.Show(feldNachricht, feldFehlermeldung, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Vom Designer generierter Code

        /// <summary>
        /// Releases the components container, which holds the look-and-feel, binding source and
        /// timer, before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The order in Pages.AddRange defines the navigation order: welcome,
        /// history, licence, check, ready, results, completion. The tree list nodes are static, and
        /// each parent index refers to the node's position in insertion order, so node 0 is the
        /// root, nodes 1, 5 and 9 are its children, and each of those has two or three children.
        /// The timer starts disabled with a 500 ms interval, and the Load, Shown, FormClosing and
        /// KeyDown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, null, true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateWizardForm));
            this.wizardControl1 = new DevExpress.XtraWizard.WizardControl();
            this.wizardControlPageWelcome = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.pageCheckUpdates = new DevExpress.XtraWizard.WizardPage();
            this.treeListComponents = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumnComponent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.groupBoxSelectComponents = new System.Windows.Forms.GroupBox();
            this.pageCompletion = new DevExpress.XtraWizard.CompletionWizardPage();
            this.labelDownloadInformation = new DevExpress.XtraEditors.LabelControl();
            this.checkBoxCloseApp = new DevExpress.XtraEditors.CheckEdit();
            this.pageShowResults = new DevExpress.XtraWizard.WizardPage();
            this.progressBarFileDownload = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelFileDownload = new DevExpress.XtraEditors.LabelControl();
            this.labelShowResults = new System.Windows.Forms.Label();
            this.progressBarDownloadProcess = new DevExpress.XtraEditors.ProgressBarControl();
            this.labelOperation = new DevExpress.XtraEditors.LabelControl();
            this.progressPanelWait = new DevExpress.XtraWaitForm.ProgressPanel();
            this.pageHistorie = new DevExpress.XtraWizard.WizardPage();
            this.richEditControlHistory = new DevExpress.XtraRichEdit.RichEditControl();
            this.webBrowserHistory = new System.Windows.Forms.WebBrowser();
            this.pageLicense = new DevExpress.XtraWizard.WizardPage();
            this.webBrowserEula = new System.Windows.Forms.WebBrowser();
            this.checkBoxEulaAccepted = new DevExpress.XtraEditors.CheckEdit();
            this.pageReadyForUpdate = new DevExpress.XtraWizard.WizardPage();
            this.labelUpdateFolder = new System.Windows.Forms.Label();
            this.defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.timerCheckUpdate = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).BeginInit();
            this.wizardControl1.SuspendLayout();
            this.pageCheckUpdates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeListComponents)).BeginInit();
            this.pageCompletion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxCloseApp.Properties)).BeginInit();
            this.pageShowResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarFileDownload.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarDownloadProcess.Properties)).BeginInit();
            this.pageHistorie.SuspendLayout();
            this.pageLicense.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxEulaAccepted.Properties)).BeginInit();
            this.pageReadyForUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splashScreenManager
            // 
            splashScreenManager.ClosingDelay = 500;
            // 
            // wizardControl1
            // 
            this.wizardControl1.AllowHtmlText = true;
            this.wizardControl1.Appearance.ExteriorPageTitle.Options.UseTextOptions = true;
            this.wizardControl1.Appearance.ExteriorPageTitle.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.wizardControl1.CancelText = StringTable.be(2390);
            this.wizardControl1.Controls.Add(this.wizardControlPageWelcome);
            this.wizardControl1.Controls.Add(this.pageCheckUpdates);
            this.wizardControl1.Controls.Add(this.pageCompletion);
            this.wizardControl1.Controls.Add(this.pageShowResults);
            this.wizardControl1.Controls.Add(this.pageHistorie);
            this.wizardControl1.Controls.Add(this.pageLicense);
            this.wizardControl1.Controls.Add(this.pageReadyForUpdate);
            this.wizardControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardControl1.FinishText = StringTable.be(2408);
            this.wizardControl1.HeaderImage = ((System.Drawing.Image)(resources.GetObject(StringTable.be(2426))));
            this.wizardControl1.HelpText = StringTable.be(2480);
            this.wizardControl1.HelpVisible = true;
            this.wizardControl1.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.be(2494))));
            this.wizardControl1.ImageLayout = System.Windows.Forms.ImageLayout.None;
            this.wizardControl1.ImageWidth = 163;
            this.wizardControl1.Location = new System.Drawing.Point(0, 0);
            this.wizardControl1.Name = StringTable.be(2536);
            this.wizardControl1.NavigationMode = DevExpress.XtraWizard.NavigationMode.Stacked;
            this.wizardControl1.NextText = StringTable.be(2566);
            this.wizardControl1.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.wizardControlPageWelcome,
            this.pageHistorie,
            this.pageLicense,
            this.pageCheckUpdates,
            this.pageReadyForUpdate,
            this.pageShowResults,
            this.pageCompletion});
            this.wizardControl1.PreviousText = StringTable.be(2582);
            this.wizardControl1.Size = new System.Drawing.Size(508, 343);
            this.wizardControl1.SelectedPageChanged += new DevExpress.XtraWizard.WizardPageChangedEventHandler(this.wizardControl1_SelectedPageChanged);
            this.wizardControl1.CancelClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_CancelClick);
            this.wizardControl1.FinishClick += new System.ComponentModel.CancelEventHandler(this.wizardControl1_FinishClick);
            this.wizardControl1.CustomizeCommandButtons += new DevExpress.XtraWizard.WizardCustomizeCommandButtonsEventHandler(this.customizeCommandButtons_CustomizeCommandButtons);
            // 
            // wizardControlPageWelcome
            // 
            this.wizardControlPageWelcome.IntroductionText = StringTable.be(2596);
            this.wizardControlPageWelcome.Name = StringTable.be(2898);
            this.wizardControlPageWelcome.ProceedText = StringTable.be(2920);
            this.wizardControlPageWelcome.Size = new System.Drawing.Size(313, 187);
            this.wizardControlPageWelcome.Text = StringTable.be(3052);
            this.wizardControlPageWelcome.PageInit += new System.EventHandler(this.wizardPageWelcome_PageInit);
            // 
            // pageCheckUpdates
            // 
            this.pageCheckUpdates.Controls.Add(this.treeListComponents);
            this.pageCheckUpdates.Controls.Add(this.groupBoxSelectComponents);
            this.pageCheckUpdates.DescriptionText = StringTable.be(3128);
            this.pageCheckUpdates.Name = StringTable.be(3218);
            this.pageCheckUpdates.Size = new System.Drawing.Size(476, 198);
            this.pageCheckUpdates.Text = StringTable.be(3248);
            // 
            // treeListComponents
            // 
            this.treeListComponents.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumnComponent});
            this.treeListComponents.DataSource = null;
            this.treeListComponents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeListComponents.Location = new System.Drawing.Point(0, 0);
            this.treeListComponents.Name = StringTable.be(3276);
            this.treeListComponents.BeginUnboundLoad();
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3332) }, -1, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3368) }, 0, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3388) }, 1, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3410) }, 1, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3432) }, 1, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3454) }, 0, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3474) }, 5, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3496) }, 5, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3518) }, 5, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3540) }, 0, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3560) }, 9, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.AppendNode(new object[] { StringTable.be(3580) }, 9, System.Windows.Forms.CheckState.Checked);
            this.treeListComponents.EndUnboundLoad();
            this.treeListComponents.OptionsBehavior.Editable = false;
            this.treeListComponents.OptionsView.ShowCheckBoxes = true;
            this.treeListComponents.OptionsView.ShowColumns = false;
            this.treeListComponents.OptionsView.ShowIndicator = false;
            this.treeListComponents.Size = new System.Drawing.Size(307, 198);
            this.treeListComponents.TabIndex = 1;
            // 
            // treeListColumnComponent
            // 
            this.treeListColumnComponent.Caption = StringTable.be(3600);
            this.treeListColumnComponent.FieldName = StringTable.be(3634);
            this.treeListColumnComponent.MinWidth = 88;
            this.treeListColumnComponent.Name = StringTable.be(3668);
            this.treeListColumnComponent.Visible = true;
            this.treeListColumnComponent.VisibleIndex = 0;
            this.treeListColumnComponent.Width = 93;
            // 
            // groupBoxSelectComponents
            // 
            this.groupBoxSelectComponents.Dock = System.Windows.Forms.DockStyle.Right;
            this.groupBoxSelectComponents.Location = new System.Drawing.Point(307, 0);
            this.groupBoxSelectComponents.Name = StringTable.be(3702);
            this.groupBoxSelectComponents.Size = new System.Drawing.Size(169, 198);
            this.groupBoxSelectComponents.TabIndex = 0;
            this.groupBoxSelectComponents.TabStop = false;
            this.groupBoxSelectComponents.Text = StringTable.be(3732);
            // 
            // pageCompletion
            // 
            this.pageCompletion.AllowBack = false;
            this.pageCompletion.AllowCancel = false;
            this.pageCompletion.AllowNext = false;
            this.pageCompletion.Controls.Add(this.labelDownloadInformation);
            this.pageCompletion.Controls.Add(this.checkBoxCloseApp);
            this.pageCompletion.FinishText = StringTable.be(3758);
            this.pageCompletion.Name = StringTable.be(3886);
            this.pageCompletion.ProceedText = StringTable.be(3912);
            this.pageCompletion.Size = new System.Drawing.Size(313, 187);
            this.pageCompletion.Text = StringTable.be(4004);
            this.pageCompletion.PageInit += new System.EventHandler(this.pageCompletion_PageInit);
            // 
            // labelDownloadInformation
            // 
            this.labelDownloadInformation.Appearance.Options.UseTextOptions = true;
            this.labelDownloadInformation.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.labelDownloadInformation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelDownloadInformation.Location = new System.Drawing.Point(4, 49);
            this.labelDownloadInformation.MinimumSize = new System.Drawing.Size(0, 20);
            this.labelDownloadInformation.Name = StringTable.be(4074);
            this.labelDownloadInformation.Size = new System.Drawing.Size(306, 20);
            this.labelDownloadInformation.TabIndex = 4;
            this.labelDownloadInformation.Text = StringTable.be(4110);
            // 
            // checkBoxCloseApp
            // 
            this.checkBoxCloseApp.AllowHtmlTextInToolTip = DevExpress.Utils.DefaultBoolean.True;
            this.checkBoxCloseApp.EditValue = true;
            this.checkBoxCloseApp.Location = new System.Drawing.Point(4, 81);
            this.checkBoxCloseApp.Name = StringTable.be(4184);
            this.checkBoxCloseApp.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            this.checkBoxCloseApp.Properties.Caption = StringTable.be(4206);
            this.checkBoxCloseApp.Size = new System.Drawing.Size(306, 19);
            this.checkBoxCloseApp.TabIndex = 0;
            // 
            // pageShowResults
            // 
            this.pageShowResults.AllowBack = false;
            this.pageShowResults.AllowFinish = false;
            this.pageShowResults.Controls.Add(this.progressBarFileDownload);
            this.pageShowResults.Controls.Add(this.labelFileDownload);
            this.pageShowResults.Controls.Add(this.labelShowResults);
            this.pageShowResults.Controls.Add(this.progressBarDownloadProcess);
            this.pageShowResults.Controls.Add(this.labelOperation);
            this.pageShowResults.Controls.Add(this.progressPanelWait);
            this.pageShowResults.DescriptionText = "";
            this.pageShowResults.Name = StringTable.be(4234);
            this.pageShowResults.Size = new System.Drawing.Size(476, 198);
            this.pageShowResults.Text = StringTable.be(4256);
            // 
            // progressBarFileDownload
            // 
            this.progressBarFileDownload.Location = new System.Drawing.Point(3, 144);
            this.progressBarFileDownload.Name = StringTable.be(4306);
            this.progressBarFileDownload.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressBarFileDownload.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.progressBarFileDownload.Properties.EndColor = System.Drawing.Color.DodgerBlue;
            this.progressBarFileDownload.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.progressBarFileDownload.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressBarFileDownload.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.progressBarFileDownload.Properties.ShowTitle = true;
            this.progressBarFileDownload.Properties.StartColor = System.Drawing.Color.DodgerBlue;
            this.progressBarFileDownload.Size = new System.Drawing.Size(470, 15);
            this.progressBarFileDownload.TabIndex = 7;
            // 
            // labelFileDownload
            // 
            this.labelFileDownload.Appearance.Options.UseTextOptions = true;
            this.labelFileDownload.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.labelFileDownload.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelFileDownload.Location = new System.Drawing.Point(5, 123);
            this.labelFileDownload.MinimumSize = new System.Drawing.Size(0, 20);
            this.labelFileDownload.Name = StringTable.be(4340);
            this.labelFileDownload.Size = new System.Drawing.Size(468, 20);
            this.labelFileDownload.TabIndex = 6;
            this.labelFileDownload.Text = StringTable.be(4378);
            // 
            // labelShowResults
            // 
            this.labelShowResults.Location = new System.Drawing.Point(4, 15);
            this.labelShowResults.Name = StringTable.be(4634);
            this.labelShowResults.Size = new System.Drawing.Size(470, 60);
            this.labelShowResults.TabIndex = 5;
            this.labelShowResults.Text = StringTable.be(4668);
            // 
            // progressBarDownloadProcess
            // 
            this.progressBarDownloadProcess.Location = new System.Drawing.Point(3, 95);
            this.progressBarDownloadProcess.Name = StringTable.be(4842);
            this.progressBarDownloadProcess.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressBarDownloadProcess.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.progressBarDownloadProcess.Properties.EndColor = System.Drawing.Color.DodgerBlue;
            this.progressBarDownloadProcess.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.progressBarDownloadProcess.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.progressBarDownloadProcess.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.progressBarDownloadProcess.Properties.ShowTitle = true;
            this.progressBarDownloadProcess.Properties.StartColor = System.Drawing.Color.DodgerBlue;
            this.progressBarDownloadProcess.ShowProgressInTaskBar = true;
            this.progressBarDownloadProcess.Size = new System.Drawing.Size(470, 15);
            this.progressBarDownloadProcess.TabIndex = 4;
            // 
            // labelOperation
            // 
            this.labelOperation.Appearance.Options.UseTextOptions = true;
            this.labelOperation.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.labelOperation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelOperation.Location = new System.Drawing.Point(5, 74);
            this.labelOperation.MinimumSize = new System.Drawing.Size(0, 20);
            this.labelOperation.Name = StringTable.be(4878);
            this.labelOperation.Size = new System.Drawing.Size(468, 20);
            this.labelOperation.TabIndex = 3;
            this.labelOperation.Text = StringTable.be(4914);
            // 
            // progressPanelWait
            // 
            this.progressPanelWait.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.progressPanelWait.Appearance.ForeColor = System.Drawing.Color.DodgerBlue;
            this.progressPanelWait.Appearance.Options.UseBackColor = true;
            this.progressPanelWait.Appearance.Options.UseForeColor = true;
            this.progressPanelWait.BarAnimationElementThickness = 2;
            this.progressPanelWait.Caption = "";
            this.progressPanelWait.Description = "";
            this.progressPanelWait.LineAnimationElementHeight = 6;
            this.progressPanelWait.Location = new System.Drawing.Point(0, 171);
            this.progressPanelWait.Name = StringTable.be(5170);
            this.progressPanelWait.Size = new System.Drawing.Size(476, 10);
            this.progressPanelWait.TabIndex = 0;
            this.progressPanelWait.Visible = false;
            this.progressPanelWait.WaitAnimationType = DevExpress.Utils.Animation.WaitingAnimatorType.Bar;
            // 
            // pageHistorie
            // 
            this.pageHistorie.Controls.Add(this.richEditControlHistory);
            this.pageHistorie.Controls.Add(this.webBrowserHistory);
            this.pageHistorie.DescriptionText = StringTable.be(5200);
            this.pageHistorie.Name = StringTable.be(5272);
            this.pageHistorie.Size = new System.Drawing.Size(476, 198);
            this.pageHistorie.Text = StringTable.be(5294);
            // 
            // richEditControlHistory
            // 
            this.richEditControlHistory.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.richEditControlHistory.Location = new System.Drawing.Point(4, 107);
            this.richEditControlHistory.Name = StringTable.be(5326);
            this.richEditControlHistory.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.richEditControlHistory.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.richEditControlHistory.Size = new System.Drawing.Size(469, 91);
            this.richEditControlHistory.TabIndex = 1;
            this.richEditControlHistory.Text = StringTable.be(5360);
            // 
            // webBrowserHistory
            // 
            this.webBrowserHistory.AllowWebBrowserDrop = false;
            this.webBrowserHistory.Location = new System.Drawing.Point(0, 0);
            this.webBrowserHistory.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserHistory.Name = StringTable.be(5396);
            this.webBrowserHistory.ScriptErrorsSuppressed = true;
            this.webBrowserHistory.Size = new System.Drawing.Size(473, 100);
            this.webBrowserHistory.TabIndex = 0;
            this.webBrowserHistory.Url = new System.Uri(StringTable.be(5432), System.UriKind.Absolute);
            // 
            // pageLicense
            // 
            this.pageLicense.AllowNext = false;
            this.pageLicense.Controls.Add(this.webBrowserEula);
            this.pageLicense.Controls.Add(this.checkBoxEulaAccepted);
            this.pageLicense.DescriptionText = StringTable.be(5458);
            this.pageLicense.Name = StringTable.be(5570);
            this.pageLicense.Size = new System.Drawing.Size(476, 198);
            this.pageLicense.Text = StringTable.be(5592);
            // 
            // webBrowserEula
            // 
            this.webBrowserEula.AllowWebBrowserDrop = false;
            this.webBrowserEula.Dock = System.Windows.Forms.DockStyle.Top;
            this.webBrowserEula.Location = new System.Drawing.Point(0, 0);
            this.webBrowserEula.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserEula.Name = StringTable.be(5648);
            this.webBrowserEula.ScriptErrorsSuppressed = true;
            this.webBrowserEula.Size = new System.Drawing.Size(476, 170);
            this.webBrowserEula.TabIndex = 1;
            this.webBrowserEula.Url = new System.Uri(StringTable.be(5690), System.UriKind.Absolute);
            // 
            // checkBoxEulaAccepted
            // 
            this.checkBoxEulaAccepted.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.checkBoxEulaAccepted.Location = new System.Drawing.Point(0, 179);
            this.checkBoxEulaAccepted.Name = StringTable.be(5716);
            this.checkBoxEulaAccepted.Properties.Caption = StringTable.be(5752);
            this.checkBoxEulaAccepted.Size = new System.Drawing.Size(476, 19);
            this.checkBoxEulaAccepted.TabIndex = 0;
            this.checkBoxEulaAccepted.CheckedChanged += new System.EventHandler(this.checkBoxEulaAccepted_CheckedChanged);
            // 
            // pageReadyForUpdate
            // 
            this.pageReadyForUpdate.Controls.Add(this.labelUpdateFolder);
            this.pageReadyForUpdate.DescriptionText = StringTable.be(5842);
            this.pageReadyForUpdate.Name = StringTable.be(5922);
            this.pageReadyForUpdate.Size = new System.Drawing.Size(476, 198);
            this.pageReadyForUpdate.Text = StringTable.be(5944);
            // 
            // labelUpdateFolder
            // 
            this.labelUpdateFolder.Location = new System.Drawing.Point(5, 15);
            this.labelUpdateFolder.Name = StringTable.be(5982);
            this.labelUpdateFolder.Size = new System.Drawing.Size(470, 60);
            this.labelUpdateFolder.TabIndex = 1;
            this.labelUpdateFolder.Text = StringTable.be(6036);
            // 
            // timerCheckUpdate
            // 
            this.timerCheckUpdate.Interval = 500;
            this.timerCheckUpdate.Tick += new System.EventHandler(this.timerCheckUpdate_Tick);
            // 
            // UpdateWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 343);
            this.Controls.Add(this.wizardControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.be(6304))));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.be(6328);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.be(6348);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LiveUpdateWizard_FormClosing);
            this.Load += new System.EventHandler(this.LiveUpdateWizard_Load);
            this.Shown += new System.EventHandler(this.LiveUpdateWizard_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.keyDownTastenkombination);
            ((System.ComponentModel.ISupportInitialize)(this.wizardControl1)).EndInit();
            this.wizardControl1.ResumeLayout(false);
            this.pageCheckUpdates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeListComponents)).EndInit();
            this.pageCompletion.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxCloseApp.Properties)).EndInit();
            this.pageShowResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBarFileDownload.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarDownloadProcess.Properties)).EndInit();
            this.pageHistorie.ResumeLayout(false);
            this.pageLicense.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxEulaAccepted.Properties)).EndInit();
            this.pageReadyForUpdate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
