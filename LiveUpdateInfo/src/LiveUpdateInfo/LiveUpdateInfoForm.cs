/*
 * Gathers runtime parameters, proxy and server check results, and the text of a work script, a log
 * script and three log files into tabbed text boxes, then shows the path and attributes of the
 * file behind the selected tab. OnFormLoad derives the three log paths from the log script's
 * folder, values read between markers in the work script, and the common application data folder.
 * Shown then fills every tab, so the paths are in place before the first refresh. Refresh repeats
 * the whole gathering, while changing tabs only updates the two labels below.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using DraraTix.Base;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using static System.Environment;
using static System.IO.Path;


namespace LiveUpdateInfo
{
    public partial class LiveUpdateInfoForm : XtraForm
    {
        #region Private members
        /// <summary>
        /// The three log paths are set once in OnFormLoad and read by RefreshInformation and
        /// ShowFileDetails.
        /// </summary>
        private string updateLogPath;
        private string sftpLogPath;
        private string serviceLogPath;
        /// <summary>
        /// Status of the file last read or inspected; ReadFileContent and GetFileAttributes each
        /// overwrite it.
        /// </summary>
        private string fileStatus;
        /// <summary>
        /// Address used for both the proxy inspection and the connection test in
        /// RefreshInformation.
        /// </summary>
        private string liveUpdateUrl;
        #endregion
        #region Construction
        public LiveUpdateInfoForm()
        {
            InitializeComponent();
            liveUpdateUrl = "http://localhost:82/LiveUpdate/";
        }
        #endregion
        #region Event Handlers
        private void OnFormLoad(object sender, EventArgs e)
        {
            // The trailing backslash lets plain concatenation form a file path, e.g. a log script
            // in C:\X gives C:\X\ here.
            string logFolder = GetDirectoryName(Tools.ParamLogScript) + "\\";
            // Empty when the work script is missing or lacks the marker, in which case the update
            // log becomes _Updates_.log in the log folder.
            string logPrefix = ReadScriptParameter(Tools.ParamWorkScript, LiteralLookup.StringTable.be(7726));
            string dataFolder = Environment.GetFolderPath(SpecialFolder.CommonApplicationData);
            string targetPath = ReadScriptParameter(Tools.ParamWorkScript, LiteralLookup.StringTable.be(7752));
            // For D:\Apps\Client this gives Client, so the SFTP log becomes LiveUpdate_Client
            // under the data folder; with no backslash it is empty.
            string targetFolderName = GetLastPathSegment(targetPath);
            updateLogPath = logFolder + logPrefix + "_Updates_.log";
            serviceLogPath = dataFolder + "\\LiveUpdate.Service.log";
            sftpLogPath = dataFolder + "\\LiveUpdate_" + targetFolderName;
        }
        /// <summary>
        /// Returns the text after the last backslash; an empty path, a path without a backslash or
        /// one ending in a backslash yields an empty string.
        /// </summary>
        private string GetLastPathSegment(string path)
        {
            string result = string.Empty;
            if (path.Length > 0)
            {
                int index = path.LastIndexOf("\\", StringComparison.Ordinal);
                if (index > -1)
                {
                    result = path.Substring(index + 1);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the text between the start and end markers, e.g. PARAM:REPLACE:X=abcPARAM:END:X
        /// gives abc. The end marker is searched from the start of the file, so when it is missing
        /// or comes before the value the length is not positive and an empty string is returned.
        /// </summary>
        private string ReadScriptParameter(string scriptPath, string parameterName)
        {
            string value = string.Empty;
            string startMarker = "PARAM:REPLACE:" + parameterName + "=";
            string endMarker = "PARAM:END:" + parameterName;
            if (File.Exists(scriptPath))
            {
                string content = File.ReadAllText(scriptPath);
                int start = content.IndexOf(startMarker, StringComparison.Ordinal);
                if (start > -1)
                {
                    start += startMarker.Length;
                    int length = content.IndexOf(endMarker, StringComparison.Ordinal) - start;
                    if (length > 0)
                    {
                        value = content.Substring(start, length);
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// Shown follows Load, so the log paths are already set when the first refresh runs.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            RefreshInformation();
        }
        /// <summary>
        /// Rebuilds the version text line by line, adds a proxy section only when the proxy
        /// parameter matches exactly, runs the connection test, reloads all five text boxes and
        /// finally refreshes the labels for the current tab.
        /// </summary>
        private void RefreshInformation()
        {
            // Restored at the end, since the network checks below may take a while.
            Cursor previousCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            memoVersionInfo.Text = "VERSION INFO: Runtime=" + Tools.ParamRunMode + LiteralLookup.StringTable.be(8062) + NewLine;
            memoVersionInfo.Text += "PATH    INFO: " + Tools.ParamClientFolder + Tools.ParamClientName + @".exe" +
                              NewLine;
            memoVersionInfo.Text += "CLIENT  INFO: " + Tools.ParamClientDisplayName + LiteralLookup.StringTable.be(8128) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamWorkScript + LiteralLookup.StringTable.be(8156) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamLogScript + LiteralLookup.StringTable.be(8178) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamLanguage + LiteralLookup.StringTable.be(8210) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamCloseApp + LiteralLookup.StringTable.be(8242) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamDebugMode + LiteralLookup.StringTable.be(8268) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamProxy + LiteralLookup.StringTable.be(8294) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamSkin + LiteralLookup.StringTable.be(8318) + NewLine;
            memoVersionInfo.Text += "PARAM   INFO: " + Tools.ParamWizardCaption + LiteralLookup.StringTable.be(8348) + NewLine + NewLine;
            // The comparison is ordinal and case-sensitive, so a value such as use skips the proxy
            // section.
            if (Tools.ParamProxy.Equals("USE"))
            {
                Tools.UsingProxyInfo proxyInfo = new Tools.UsingProxyInfo(liveUpdateUrl);
                memoVersionInfo.Text += "USE-PROXY-CHECK: " + (proxyInfo.ProxyIsInUse ? "USE-PROXY" : "NO-PROXY") + NewLine;
                string authenticationText;
                // Any value not listed here falls to the default and is reported as unknown.
                switch (proxyInfo.ProxyAuthenticationRequired)
                {
                    case Tools.ProxyAuthenticationRequired.No:
                        authenticationText = "PROXY-NO-AUTHENTICATION-REQUIRED";
                        break;
                    case Tools.ProxyAuthenticationRequired.Basic:
                        authenticationText = "PROXY-BASIC-AUTHENTICATION-REQUIRED";
                        break;
                    case Tools.ProxyAuthenticationRequired.Digest:
                        authenticationText = "PROXY-DIGEST-AUTHENTICATION-REQUIRED";
                        break;
                    case Tools.ProxyAuthenticationRequired.NTLM:
                        authenticationText = "PROXY-NTLM-AUTHENTICATION-REQUIRED";
                        break;
                    case Tools.ProxyAuthenticationRequired.UnsupportedError:
                        authenticationText = "PROXY-AUTHENTICATION-MODE-ERROR";
                        break;
                    default:
                        authenticationText = "PROXY-AUTHENTICATION-MODE-UNKNOWN";
                        break;
                }
                memoVersionInfo.Text += authenticationText + NewLine + NewLine;
            }
            // Runs on every refresh whatever the proxy setting.
            bool connectionOk = Tools.IsLiveUpdateConnectionOk(liveUpdateUrl);
            memoVersionInfo.Text += "SERVER  INFO: " +
                              (connectionOk ? "[ OK ]" : "[ ERROR ]") + NewLine;
            memoVersionInfo.Text += "CLIENT  INFO: " + Thread.CurrentThread.CurrentCulture.Name + NewLine;
            // A missing file leaves its tab empty rather than showing a message.
            memoWorkScript.Text = ReadFileContent(Tools.ParamWorkScript);
            memoLogScript.Text = ReadFileContent(Tools.ParamLogScript);
            memoUpdateLog.Text = ReadFileContent(updateLogPath);
            memoSftpLog.Text = ReadFileContent(sftpLogPath);
            memoServiceLog.Text = ReadFileContent(serviceLogPath);
            // Needed because a refresh does not raise the page change event, so the labels would
            // otherwise keep stale attributes.
            ShowFileDetails(tabControl.SelectedTabPage.Name);
            Cursor = previousCursor;
        }
        /// <summary>
        /// Returns an empty string for a missing file and the reason for an unreadable one. A log
        /// that its writer holds open is read all the same.
        /// </summary>
        private string ReadFileContent(string path)
        {
            string content = string.Empty;
            if (File.Exists(path))
            {
                try
                {
                    using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        content = reader.ReadToEnd();
                    fileStatus = LiteralLookup.StringTable.be(9150);
                }
                catch (Exception ex)
                {
                    fileStatus = ex.Message;
                    // On failure the exception message becomes both the status and the text shown
                    // in the tab.
                    content = ex.Message;
                }
            }
            else
            {
                fileStatus = "INFO=[FILE_DOES_NOT_EXIST]" + NewLine;
            }
            return content;
        }
        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }
        private void OnRefreshClick(object sender, EventArgs e)
        {
            RefreshInformation();
        }
        /// <summary>
        /// Only the labels change here; the text boxes keep what the last refresh loaded.
        /// </summary>
        private void OnSelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            ShowFileDetails(e.Page.Name);
        }
        /// <summary>
        /// Chooses the path by the page's Name string, which must match the designer names; the
        /// version page and any renamed page fall to the default, which clears the attributes
        /// label.
        /// </summary>
        private void ShowFileDetails(string pageName)
        {
            switch (pageName)
            {
                case "tabPageWorkScript":
                    labelFilePath.Text = Tools.ParamWorkScript;
                    labelFileAttributes.Text = GetFileAttributes(Tools.ParamWorkScript);
                    break;
                case "tabPageLogScript":
                    labelFilePath.Text = Tools.ParamLogScript;
                    labelFileAttributes.Text = GetFileAttributes(Tools.ParamLogScript);
                    break;
                case "tabPageUpdateLog":
                    labelFilePath.Text = updateLogPath;
                    labelFileAttributes.Text = GetFileAttributes(updateLogPath);
                    break;
                case "tabPageSftpLog":
                    labelFilePath.Text = sftpLogPath;
                    labelFileAttributes.Text = GetFileAttributes(sftpLogPath);
                    break;
                case "tabPageServiceLog":
                    labelFilePath.Text = serviceLogPath;
                    labelFileAttributes.Text = GetFileAttributes(serviceLogPath);
                    break;
                default:
                    labelFilePath.Text = LiteralLookup.StringTable.be(9404);
                    labelFileAttributes.Text = string.Empty;
                    break;
            }
        }
        /// <summary>
        /// Builds the attributes label from the last write time in the current culture and the
        /// length in bytes, joined with looked-up strings; separate pieces frame the failure and
        /// missing-file cases.
        /// </summary>
        private string GetFileAttributes(string path)
        {
            string result;
            if (File.Exists(path))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(path);
                    // Set before use so the status is embedded in the result built on the next
                    // line.
                    fileStatus = LiteralLookup.StringTable.be(9416);
                    result = LiteralLookup.StringTable.be(9424) + fileInfo.LastWriteTime.ToString(
                        System.Globalization.CultureInfo.CurrentCulture) + LiteralLookup.StringTable.be(9454) +
                             fileInfo.Length.ToString() + LiteralLookup.StringTable.be(9490) + fileStatus +
                             LiteralLookup.StringTable.be(9542);
                }
                catch (Exception ex)
                {
                    fileStatus = ex.Message;
                    result = LiteralLookup.StringTable.be(9554) + fileStatus + LiteralLookup.StringTable.be(9580);
                }
            }
            else
            {
                fileStatus = "INFO=[FILE_DOES_NOT_EXIST]" + NewLine;
                result = LiteralLookup.StringTable.be(9624) + fileStatus + LiteralLookup.StringTable.be(9650);
            }
            return result;
        }
        #endregion
    }
}
