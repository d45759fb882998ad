/*
 * Checks whether a live-update script calls for an update and reduces the outcome to an ExitCodes
 * value, all inside the constructor. The constructor logs its inputs, takes the script path from
 * Tools.ParamWorkScript, loads and validates it as a LiveUpdateScript, and maps the script's
 * status and file count to an exit code that callers read through GetExitCode. An exception at any
 * step is logged with its message and stack trace and becomes CheckException.
 */
using System;
using System.IO;
using DraraTix.Base;
using static DraraTix.Base.Tools;

namespace LiveUpdate
{
    internal class LiveUpdateRunner : IDisposable
    {
        private bool m_disposed;
        private LiveUpdateScript m_liveupdateScript;
        private ExitCodes m_exitCode;
        private string m_paramWorkScript;

        private LiveUpdateScript WorkScript
        {
            get { return m_liveupdateScript; }
            set { m_liveupdateScript = value; }
        }

        public ExitCodes GetExitCode()
        {
            return m_exitCode;
        }

        /// <summary>
        /// Public, so a caller can replace the result the constructor computed.
        /// </summary>
        public void SetExitCode(ExitCodes exitCode)
        {
            m_exitCode = exitCode;
        }

        private string ParamWorkScript
        {
            get { return m_paramWorkScript; }
            set { m_paramWorkScript = value; }
        }

        /// <summary>
        /// Each path through the try block or the catch sets an exit code, so GetExitCode has a
        /// result once construction returns.
        /// </summary>
        public LiveUpdateRunner()
        {
            ParamWorkScript = Tools.ParamWorkScript;
            try
            {
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, LiteralLookup.StringTable.be(0));
                // Logged before the script is touched, so the debug log shows the parameters even
                // when loading the script later throws.
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, GetCommandLineParameters() + LiteralLookup.StringTable.be(16));
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, LiteralLookup.StringTable.be(28) + ParamWorkScript + LiteralLookup.StringTable.be(96));
                // A missing file is reported as ScriptNotFound without constructing
                // LiveUpdateScript, so that type never sees a nonexistent path.
                if (File.Exists(ParamWorkScript))
                {
                    WorkScript = new LiveUpdateScript(ParamWorkScript, Tools.ParamLogScript, ResultCode.Known);
                    // ValidateScript has to run before IsValid is read, and the status and file
                    // count are acted on only after validation passes.
                    WorkScript.ValidateScript();
                    if (WorkScript.IsValid)
                    {
                        // The status test comes first, so a matching status yields Hotfix even
                        // when FilesToUpdate is above zero; otherwise a count of 3 yields
                        // UpdatesAvailable and a count of 0 or less yields NoUpdates.
                        if (WorkScript.LiveUpdateStatus == LiteralLookup.StringTable.be(108))
                        {
                            SetExitCode(ExitCodes.Hotfix);
                        }
                        else if (WorkScript.FilesToUpdate > 0)
                        {
                            Tools.WriteLogRecordToFile(Tools.LuDebugFilename, LiteralLookup.StringTable.be(130));
                            SetExitCode(ExitCodes.UpdatesAvailable);
                        }
                        else
                        {
                            Tools.WriteLogRecordToFile(Tools.LuDebugFilename, LiteralLookup.StringTable.be(176));
                            SetExitCode(ExitCodes.NoUpdates);
                        }
                    }
                    else
                    {
                        Tools.WriteLogRecordToFile(Tools.LuDebugFilename, LiteralLookup.StringTable.be(228));
                        SetExitCode(ExitCodes.ScriptNotValid);
                    }
                }
                else
                {
                    Tools.WriteLogRecordToFile(Tools.LuDebugFilename, LiteralLookup.StringTable.be(278));
                    SetExitCode(ExitCodes.ScriptNotFound);
                }
            }
            catch (Exception oExc)
            {
                string sMsg = LiteralLookup.StringTable.be(322);
                sMsg = sMsg + ParamWorkScript + LiteralLookup.StringTable.be(446);
                // Line breaks in the message and stack trace are replaced with table strings, and
                // the script path is included, so the whole failure goes into the log in a single
                // write.
                sMsg = sMsg + oExc.Message.Replace(Environment.NewLine, LiteralLookup.StringTable.be(458)) + LiteralLookup.StringTable.be(470) + oExc.StackTrace.Replace(Environment.NewLine, LiteralLookup.StringTable.be(482)) + LiteralLookup.StringTable.be(494);
                Tools.WriteLogRecordToFile(Tools.LuDebugFilename, sMsg);
                SetExitCode(ExitCodes.CheckException);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The script and path references are dropped on the first call with disposing true;
        /// m_disposed is set on every call, so repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    WorkScript = null;
                    ParamWorkScript = null;
                }
            }

            m_disposed = true;
        }
    }
}
