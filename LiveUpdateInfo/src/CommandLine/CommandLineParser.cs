/*
 * Turns the program's argument array into a set of parameter values. The constructor stores the
 * array, seeds each parameter with a default from LiteralLookup.StringTable, then runs
 * ParseCommandLineArgs, which overwrites the default of each parameter whose prefix an argument
 * matches. Prefix tests ignore case under the invariant culture, and each argument's value comes
 * from GetParameterValue. The run mode is kept twice, in ParamRunMode and in the field behind
 * GetRunMode, and Dispose clears only the second.
 */
using System;
using System.Globalization;
using System.IO;
using DraraTix.Base;
using static DraraTix.Base.Tools;

namespace CommandLine
{
    internal class CommandLineParser : IDisposable
    {
        /// <summary>
        /// Set only when a run-mode argument is parsed, so GetRunMode returns null when none was
        /// given, even though ParamRunMode holds a default.
        /// </summary>
        private string m_runMode;
        private string[] m_commandLineArgs;
        private bool m_disposed;

        public string GetRunMode()
        {
            return m_runMode;
        }

        private void SetRunMode(string runMode)
        {
            m_runMode = runMode;
        }

        private string[] CommandLineArgs
        {
            get { return m_commandLineArgs; }
            set { m_commandLineArgs = value; }
        }

        /// <summary>
        /// Parsing runs here, so the values are ready once construction returns; the defaults have
        /// to be assigned first because parsing overwrites only the parameters whose argument
        /// appears.
        /// </summary>
        public CommandLineParser(string[] args)
        {
            CommandLineArgs = args;
            ParamRunMode = LiteralLookup.StringTable.be(504);
            ParamClientFolder = string.Empty;
            ParamClientName = string.Empty;
            ParamClientDisplayName = string.Empty;
            ParamWorkScript = string.Empty;
            ParamLogScript = string.Empty;
            ParamLanguage = LiteralLookup.StringTable.be(520);
            ParamCloseApp = LiteralLookup.StringTable.be(528);
            ParamDebugMode = LiteralLookup.StringTable.be(544);
            ParamProxy = LiteralLookup.StringTable.be(554);
            ParseCommandLineArgs();
        }

        private void ParseCommandLineArgs()
        {
            CultureInfo oInv = CultureInfo.InvariantCulture;
            // Arguments are read in order, so when one parameter is given twice the later argument
            // wins; a null array throws here.
            foreach (string sArg in CommandLineArgs)
            {
                string sValue = GetParameterValue(sArg);
                // The else-if chain hands each argument to the first matching prefix, so if one
                // prefix begins another, the earlier test takes the argument.
                if (sArg.StartsWith(LiteralLookup.StringTable.be(564), true, oInv))
                {
                    // A blank value falls back to a table default; otherwise the value is
                    // lower-cased with the current culture, and the same string is stored for
                    // GetRunMode.
                    ParamRunMode = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(580) : sValue.ToLower();
                    SetRunMode(ParamRunMode);
                }
                else if (sArg.StartsWith(LiteralLookup.StringTable.be(596), true, oInv))
                {
                    // The value is split into folder and file name; the folder gets a suffix
                    // appended, while the name is kept as given. An empty value leaves both empty.
                    ParamClientFolder = string.IsNullOrWhiteSpace(sValue) ? string.Empty : Path.GetDirectoryName(sValue) + LiteralLookup.StringTable.be(616);
                    // Example: a value of C:\Apps\client.exe gives the name client.exe and the
                    // folder C:\Apps plus the suffix, while a bare client.exe gives a folder that
                    // is the suffix alone.
                    ParamClientName = Path.GetFileName(sValue);
                }
                else if (sArg.StartsWith(LiteralLookup.StringTable.be(622), true, oInv))
                {
                    ParamClientDisplayName = string.IsNullOrWhiteSpace(sValue) ? string.Empty : sValue;
                }
                else if (sArg.StartsWith(LiteralLookup.StringTable.be(652), true, oInv))
                {
                    // Unlike the neighbouring branches, the work and log script values are stored
                    // as given, with no default for a blank value.
                    ParamWorkScript = sValue;
                }
                else if (sArg.StartsWith(LiteralLookup.StringTable.be(672), true, oInv))
                {
                    ParamLogScript = sValue;
                }
                else if (sArg.StartsWith(LiteralLookup.StringTable.be(686), true, oInv))
                {
                    // A non-blank value is passed through Tools.ConvertToBririLixLanguage instead
                    // of being kept as typed.
                    ParamLanguage = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(710) : Tools.ConvertToBririLixLanguage(sValue);
                }
                else if (sArg.StartsWith(LiteralLookup.StringTable.be(718), true, oInv))
                {
                    ParamCloseApp = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(742) : sValue;
                }
                else
                {
                    // These four tests are separate ifs, reached only when no earlier branch
                    // matched, so one argument that matches several of these prefixes sets each
                    // matching parameter.
                    if (sArg.StartsWith(LiteralLookup.StringTable.be(758), true, oInv))
                    {
                        ParamDebugMode = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(776) : sValue;
                    }
                    if (sArg.StartsWith(LiteralLookup.StringTable.be(786), true, oInv))
                    {
                        ParamProxy = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(804) : sValue;
                    }
                    if (sArg.StartsWith(LiteralLookup.StringTable.be(814), true, oInv))
                    {
                        ParamSkin = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(830) : sValue;
                    }
                    if (sArg.StartsWith(LiteralLookup.StringTable.be(858), true, oInv))
                    {
                        ParamWizardCaption = string.IsNullOrWhiteSpace(sValue) ? LiteralLookup.StringTable.be(880) : sValue;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The stored arguments and run mode are cleared only on the first call with disposing
        /// true; the flag is set on every call, so later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    SetRunMode(null);
                    CommandLineArgs = null;
                }
            }

            m_disposed = true;
        }
    }
}
