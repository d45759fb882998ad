/*
 * Runs the command-line modes in process instead of starting the program: Parse feeds arguments to
 * CommandLineParser, which fills the static Tools parameters, and Check and Result rebuild the
 * exit codes of the check and result branches from UpdateChecker and LiveUpdateRunner. The check
 * tests serve a script from a FolderServer and read back the log script the checker writes,
 * covering per-file status codes, counts, the kept earlier log and the debug log rollover. The
 * remaining tests cover result-mode exit codes, settings with their defaults, and the fallback of
 * translations to default text. These tests and FormTests set the same statics, so both classes
 * sit in the Program collection.
 */
using System;
using System.IO;
using System.Linq;
using CommandLine;
using DraraTix.Base;
using LiteralLookup;
using LiveUpdate.Translation;
using UpdateCheck;
using Xunit;

namespace LiveUpdate.Tests
{
    [Collection("Program")]
    public class ModeTests
    {
        /// <summary>Parses the arguments as Startup.Main does and returns the run mode.</summary>
        internal static string Parse(params string[] args)
        {
            // The parser gets a program name ahead of the arguments, so the first real argument
            // follows it.
            using (var parser = new CommandLineParser(new[] { "LiveUpdateInfo.exe" }.Concat(args).ToArray()))
                return parser.GetRunMode();
        }

        /// <summary>Startup.Main's check branch: the exit code it sets.</summary>
        private static int Check(Tools.ResultCode result = default(Tools.ResultCode))
        {
            using (var checker = new UpdateChecker(result))
            {
                // The order sets precedence: an invalid script gives 5 before updates are looked
                // at, a required update gives 3, and files are compared only when neither applies.
                if (!checker.IsScriptValid()) return 5;
                if (checker.IsUpdateRequired()) return 3;
                checker.CompareFiles();
                return 0;
            }
        }

        private static int Result()
        {
            using (var runner = new LiveUpdateRunner())
                return (int)runner.GetExitCode();
        }

        [Fact]
        public void CheckModeMarksEachFileAndWritesTheLogScript()
        {
            string folder = Support.NewFolder();
            Directory.CreateDirectory(folder + "server");
            Directory.CreateDirectory(folder + "client");
            File.WriteAllText(folder + "server/new.dll", "new content");
            File.WriteAllText(folder + "client/new.dll", "old");
            File.WriteAllText(folder + "client/same.dll", "same");
            // changed is checked by size (old is 3 bytes, the server file 11), same by checksum
            // against an identical file, and invalid has no criterion at all.
            LiveUpdateObject changed = Support.Entry("new.dll", "{Application}", "size", folder + "server/new.dll");
            LiveUpdateObject same = Support.Entry("same.dll", "{Application}", "checksum", folder + "client/same.dll");
            LiveUpdateObject invalid = Support.Entry("bad.dll", "{Application}", string.Empty);
            using (var server = new FolderServer(folder + "server"))
            {
                Support.WriteScript(folder + "server/script.xml", server.Prefix, "Published", changed, same, invalid);
                string mode = Parse("be564:be6408:", $"be596:{folder}client/Client.exe", $"be652:{server.Prefix}script.xml",
                                    $"be672:{folder}log/log.xml");
                Assert.Equal(StringTable.be(6408), mode);
                // The stand-in string table appends its placeholder to the client folder.
                Tools.ParamClientFolder = folder + "client/";

                // The script is valid and needs no update, so the comparison runs and the exit
                // code is 0.
                Assert.Equal(0, Check());
            }

            var log = new LiveUpdateScript(folder + "log/log.xml", string.Empty, Tools.ResultCode.None);
            // Statuses follow entry order: 100 for the size mismatch, 0 for the matching checksum
            // and 2 for the entry with no criterion.
            Assert.Equal(new[] { 100, 0, 2 }, log.FileList.Select(file => file.StatusCode));
            // {Application} expands to the client folder with its slash, followed by a backslash.
            Assert.Equal(folder + "client/\\", log.FileList[0].TargetFolder);
            Assert.Equal(1, log.FilesToUpdate);
            // Two entries were compared without error and one failed, while only new.dll needs an
            // update.
            Assert.Equal(2, log.FilesSucceeded);
            Assert.Equal(1, log.FilesFailed);
            Assert.Equal(StringTable.be(7170), log.LiveUpdateStatus);
            // The checker also keeps a copy of the fetched script under the LiveUpdate files
            // directory.
            Assert.True(File.Exists(Tools.GetLiveUpdateFilesDirectory() + "script.xml"));

            // A second run keeps the earlier log script under another name.
            using (var server = new FolderServer(folder + "server"))
            {
                Support.WriteScript(folder + "server/script.xml", server.Prefix, StringTable.be(6542));
                Tools.ParamWorkScript = server.Prefix + "script.xml";
                // With status text 6542 and no entries IsUpdateRequired holds, so Check returns 3
                // before comparing.
                Assert.Equal(3, Check());
            }
            Assert.True(File.Exists(folder + "log/log.xml" + StringTable.be(6474)));
        }

        [Fact]
        public void CheckModeGivesFiveForAnUnreachableOrUnusableScript()
        {
            string folder = Support.NewFolder();
            // The script URL cannot be fetched, so Check gives 5 and the debug log records ERROR
            // #I200.
            Parse("be564:be6408:", $"be596:{folder}Client.exe", "be652:http://127.0.0.1:9/script.xml", $"be672:{folder}log.xml");
            Assert.Equal(5, Check());
            Assert.Contains("ERROR #I200", File.ReadAllText(Tools.LuDebugFilename));
            // A debug log past 1 MB moves to the backup and starts afresh.
            File.WriteAllText(Tools.LuDebugFilename, new string('x', 1048577));
            Assert.Equal(5, Check());
            Assert.True(new FileInfo(Tools.LuDebugFilename).Length < 1048576);
            Assert.Equal(1048577, new FileInfo(Tools.LuDebugFilename.Replace(".log", ".bak")).Length);

            using (var server = new FolderServer(folder))
            {
                // A script that parses but has no DownloadUrl gives 5, as does a script the server
                // does not have.
                File.WriteAllText(folder + "script.xml", "<LiveUpdateScript><ProjectName>P</ProjectName></LiveUpdateScript>");
                Tools.ParamWorkScript = server.Prefix + "script.xml";
                Assert.Equal(5, Check());
                Tools.ParamWorkScript = server.Prefix + "absent.xml";
                Assert.Equal(5, Check());
            }
        }

        [Fact]
        public void ResultModeGivesTheExitCodeOfTheScript()
        {
            string folder = Support.NewFolder();
            Assert.Equal(StringTable.be(6424), Parse("be564:be6424:", $"be652:{folder}log.xml"));
            // With no log.xml in the folder the result is ScriptNotFound.
            Assert.Equal((int)Tools.ExitCodes.ScriptNotFound, Result());

            LiveUpdateObject entry = Support.Entry("a.dll", folder, "size");
            Support.WriteScript(folder + "log.xml", "http://127.0.0.1/", "Compared", entry);
            // The freshly written script with one entry gives NoUpdates.
            Assert.Equal((int)Tools.ExitCodes.NoUpdates, Result());

            var script = new LiveUpdateScript(folder + "log.xml", string.Empty, Tools.ResultCode.None) { FilesToUpdate = 1 };
            script.UpdateScriptData(folder + "log.xml");
            // Raising FilesToUpdate to 1 gives UpdatesAvailable.
            Assert.Equal((int)Tools.ExitCodes.UpdatesAvailable, Result());

            script.LiveUpdateStatus = StringTable.be(108);
            script.UpdateScriptData(folder + "log.xml");
            // Status text 108 gives Hotfix although FilesToUpdate is still 1, and an empty
            // DownloadUrl then gives ScriptNotValid over both.
            Assert.Equal((int)Tools.ExitCodes.Hotfix, Result());

            script.DownloadUrl = string.Empty;
            script.UpdateScriptData(folder + "log.xml");
            Assert.Equal((int)Tools.ExitCodes.ScriptNotValid, Result());
        }

        [Fact]
        public void CommandLineFillsTheSettingsAndTheirDefaults()
        {
            // With no arguments there is no run mode and each setting keeps its default from the
            // string table.
            Assert.Null(Parse());
            Assert.Equal(StringTable.be(504), Tools.ParamRunMode);
            Assert.Equal(string.Empty, Tools.ParamWorkScript);
            Assert.Equal(StringTable.be(520), Tools.ParamLanguage);
            Assert.Equal(StringTable.be(528), Tools.ParamCloseApp);
            Assert.Equal(StringTable.be(544), Tools.ParamDebugMode);
            Assert.Equal(StringTable.be(554), Tools.ParamProxy);

            // The option prefix is matched in capitals too, an empty mode value gives the default
            // mode, the client path splits into folder and file name, and a repeated script option
            // keeps its last value.
            Assert.Equal(StringTable.be(580), Parse("BE564:", "be596:/opt/app/Client.exe", "be686:de-de", "be686:", "be758:be1512:",
                                                    "be814:Skin", "be652:/first.xml", "be652:/second.xml"));
            Assert.Equal("/opt/app" + StringTable.be(616), Tools.ParamClientFolder);
            Assert.Equal("Client.exe", Tools.ParamClientName);
            // A second, empty language option follows de-de, and the language ends as text 710.
            Assert.Equal(StringTable.be(710), Tools.ParamLanguage);
            Assert.Equal(StringTable.be(1512), Tools.ParamDebugMode);
            Assert.Equal("Skin", Tools.ParamSkin);
            Assert.Equal("/second.xml", Tools.ParamWorkScript);

            // The mode value comes back in lower case, and fr-fr maps to F.
            Assert.Equal("check", Parse("be564:CHECK", "be686:fr-fr"));
            Assert.Equal("F", Tools.ConvertToBririLixLanguage(Tools.ParamLanguage));
        }

        [Fact]
        public void TranslationFallsBackToTheDefaultLanguage()
        {
            Assert.Equal(DraraTix.Base.Language.German, new Sprachen()["D"]);
            // A key the language lookup does not know gives NotSet.
            Assert.Equal(DraraTix.Base.Language.NotSet, new Sprachen()[StringTable.be(520)]);
            var german = new Translation.Translation(new Sprachen()["D"]);
            // German has no text 26263 of its own and returns empty until UseDefaultText is set;
            // then it returns the English text, which is not empty.
            Assert.Equal(string.Empty, german.Texte.GetText(26263));
            german.UseDefaultText = true;
            Assert.Equal(new Translation.Translation(DraraTix.Base.Language.English).Texte.GetText(26263), german.Texte.GetText(26263));
            Assert.NotEqual(string.Empty, german.Texte.GetText(26263));
            // Text 26453 holds the {0} placeholder that FormTests fills with 0.
            Assert.Contains("{0}", german.Texte.GetText(26453));
        }
    }
}
