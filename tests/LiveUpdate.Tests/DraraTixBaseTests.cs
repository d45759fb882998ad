/*
 * Checks the shared script model and helper functions of DraraTix.Base without any form or server.
 * A LiveUpdateScript saved with UpdateScriptData must read back to the same XML, and a missing,
 * truncated or URL-less file must give an invalid script. Tools.WriteServiceScript must turn only
 * some of the flagged entries into a service script. The remaining tests pin down the proxy check,
 * the file comparison criteria, the folder codes and the language mapping. Each file test works in
 * a folder from Support.NewFolder; the proxy test replaces the process-wide
 * WebRequest.DefaultWebProxy and restores it, and the folder test leaves Tools.ParamClientFolder
 * set.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using DraraTix.Base;
using Xunit;

namespace LiveUpdate.Tests
{
    public class DraraTixBaseTests
    {
        [Fact]
        public void WrittenScriptReadsBackWhole()
        {
            string folder = Support.NewFolder();
            // The script is built over a path the test never writes, so the values compared below
            // are the ones set in this initializer, not ones read from disk.
            var script = new LiveUpdateScript(folder + "none.xml", folder + "log.xml", Tools.ResultCode.None)
            {
                ProjectName = "Project", ProductCode = "P-7", DownloadUrl = "http://127.0.0.1/files/",
                AppFolder = "/app/", AppName = "/app/run", AppArguments = "-x", ServiceWorkScript = "/s/work",
                ServiceLogScript = "/s/log", TempFolder = "/tmp/t/", LiveUpdateStatus = "Done",
                ComparisonTime = new DateTime(2026, 5, 4, 3, 2, 1), FilesCount = 3, FilesToUpdate = 2,
                FilesSucceeded = 1, FilesFailed = 1, DefaultLicenseLanguage = "de-de", HistoryUrl = "http://h",
                HistoryFilename = "history.rtf", HistoryAutoTransfer = true
            };
            LiveUpdateObject entry = Support.Entry("a.dll", "/app/bin", "version");
            entry.Version = "1.2.3.4";
            entry.StatusCode = 100;
            script.FileList.Add(entry);
            script.DialogsEulaList.Add(new LicenseAgreement("de-de") { Url = "http://eula" });

            // The sub folder is not created by the test, so the read below only succeeds if
            // UpdateScriptData creates the missing folder before writing.
            script.UpdateScriptData(folder + "sub/written.xml");
            var read = new LiveUpdateScript(folder + "sub/written.xml", folder + "log.xml", Tools.ResultCode.None);

            // An empty FileOperationMessage shows the file was found and parsed; validity is
            // checked separately.
            Assert.Equal(string.Empty, read.FileOperationMessage);
            Assert.True(read.IsValid);
            // The serialised child elements must match one by one and in order;
            // LiveUpdateWorkScript is left out because the read copy records the path it was
            // loaded from, as the next assert checks.
            Assert.Equal(script.ToXmlElement().Elements().Where(e => e.Name != "LiveUpdateWorkScript").Select(e => e.ToString()),
                         read.ToXmlElement().Elements().Where(e => e.Name != "LiveUpdateWorkScript").Select(e => e.ToString()));
            Assert.Equal(folder + "sub/written.xml", read.LiveUpdateWorkScript);
            // The entry was made with /app/bin and reads back as /app/bin\ with a backslash
            // appended.
            Assert.Equal("/app/bin\\", read.FileList.Single().TargetFolder);
            Assert.Equal(100, read.FileList.Single().StatusCode);
            Assert.Equal("http://eula", read.DialogsEulaList.Single().Url);
        }

        [Fact]
        public void MissingBrokenOrIncompleteScriptIsNotValid()
        {
            string folder = Support.NewFolder();
            // A path with no file gives a non-empty FileOperationMessage and an invalid script
            // rather than an exception.
            var missing = new LiveUpdateScript(folder + "missing.xml", string.Empty, Tools.ResultCode.None);
            Assert.NotEqual(string.Empty, missing.FileOperationMessage);
            Assert.False(missing.IsValid);

            // Truncated XML takes the same route as a missing file: a message is set and the
            // script is invalid.
            File.WriteAllText(folder + "broken.xml", "<LiveUpdateScript><ProjectName>");
            var broken = new LiveUpdateScript(folder + "broken.xml", string.Empty, Tools.ResultCode.None);
            Assert.NotEqual(string.Empty, broken.FileOperationMessage);
            Assert.False(broken.IsValid);

            // Well-formed XML with only a ProjectName parses without a message but is still
            // invalid; DownloadUrl is the one field added before validity turns true.
            File.WriteAllText(folder + "nourl.xml", "<LiveUpdateScript><ProjectName>P</ProjectName></LiveUpdateScript>");
            var noUrl = new LiveUpdateScript(folder + "nourl.xml", string.Empty, Tools.ResultCode.None);
            Assert.Equal(string.Empty, noUrl.FileOperationMessage);
            Assert.False(noUrl.IsValid);
            noUrl.DownloadUrl = "http://x/";
            // IsValid is read again only after ValidateScript has run on the changed fields.
            noUrl.ValidateScript();
            Assert.True(noUrl.IsValid);

            // ServiceScript, the reader the service side uses, is invalid for a missing file too.
            Assert.False(new ServiceScript(folder + "missing.xml").IsValid);
        }

        [Fact]
        public void WriteServiceScriptTakesOnlyFilteredEntriesInsideTheirFolders()
        {
            string folder = Support.NewFolder();
            File.WriteAllText(folder + "a.dll", "content a");
            var script = new LiveUpdateScript(folder + "none.xml", string.Empty, Tools.ResultCode.None)
            {
                ProjectName = "Project", DownloadUrl = "http://127.0.0.1/files/", TempFolder = folder + "temp/",
                ServiceWorkScript = folder + "service/work.xml", ServiceLogScript = folder + "service/log.xml"
            };
            // wanted carries status 100 and a real 9-byte source file, current keeps its default
            // status, and outside has status 100 but a relative name that climbs above the client
            // folder.
            LiveUpdateObject wanted = Support.Entry("a.dll", folder + "client", "size", folder + "a.dll");
            wanted.StatusCode = 100;
            LiveUpdateObject current = Support.Entry("b.dll", folder + "client", "size");
            LiveUpdateObject outside = Support.Entry("c.dll", folder + "client", "size");
            outside.OriginalFilename = "../../c.dll";
            outside.StatusCode = 100;
            script.FileList.AddRange(new[] { wanted, current, outside });

            // With the Copy action and the NeedToBeUpdated filter only wanted ends up in the
            // service script, so FilesCount is 1.
            Tools.WriteServiceScript(script, Tools.ServiceAction.Copy, Tools.ResultCode.NeedToBeUpdated);
            var service = new ServiceScript(folder + "service/work.xml");

            Assert.True(service.IsValid);
            Assert.Equal("Open", service.WorkStatus);
            Assert.Equal(folder + "service/log.xml", service.LogScript);
            Assert.Equal(1, service.FilesCount);
            ServiceObject copy = service.FileList.Single();
            Assert.Equal("Copy", copy.Action);
            // For Copy the source is TempFolder plus the name and the target is the entry's
            // folder, a backslash and the name; checksum and size match the file passed to
            // Support.Entry, whose text content a is 9 bytes.
            Assert.Equal(folder + "temp/a.dll", copy.SourceFile);
            Assert.Equal(folder + "client\\a.dll", copy.TargetFile);
            Assert.Equal(Tools.CalculateChecksumFromFile(folder + "a.dll"), copy.Checksum);
            Assert.Equal(9, copy.FileSize);

            // Download rewrites the same work.xml with the other leg of the transfer: from
            // DownloadUrl plus the name into the temp path that Copy reads from.
            Tools.WriteServiceScript(script, Tools.ServiceAction.Download, Tools.ResultCode.NeedToBeUpdated);
            ServiceObject download = new ServiceScript(folder + "service/work.xml").FileList.First();
            Assert.Equal("Download", download.Action);
            Assert.Equal("http://127.0.0.1/files/a.dll", download.SourceFile);
            Assert.Equal(folder + "temp/a.dll", download.TargetFile);
        }

        [Fact]
        public void ProxyIsInUseOnlyWhereTheProxyDiffersFromTheAddress()
        {
            IWebProxy systemProxy = WebRequest.DefaultWebProxy;
            try
            {
                // A WebProxy with no address counts as no proxy.
                WebRequest.DefaultWebProxy = new WebProxy();
                Assert.False(Tools.IsProxyInUse("http://127.0.0.1:8765/files/script.xml"));
                // A proxy whose address differs from the requested host counts as in use.
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:3128");
                Assert.True(Tools.IsProxyInUse("http://updates.test/files/script.xml"));
            }
            finally
            {
                // DefaultWebProxy is process-wide, so the original is put back even when an assert
                // fails.
                WebRequest.DefaultWebProxy = systemProxy;
            }
        }

        [Fact]
        public void IsUpdateNeededFollowsTheComparisonCriteria()
        {
            string folder = Support.NewFolder();
            // The file holds 12345, five bytes, and gets a fixed write time for the date
            // criterion.
            File.WriteAllText(folder + "f.txt", "12345");
            File.SetLastWriteTime(folder + "f.txt", new DateTime(2020, 1, 1));
            LiveUpdateObject Item(string criteria) => Support.Entry("f.txt", folder, criteria);

            LiveUpdateObject size = Item("size");
            // Size 5 equals the file's length so no update is needed; 6 differs and one is.
            size.Size = 5;
            Assert.False(Tools.IsUpdateNeeded(size));
            size.Size = 6;
            Assert.True(Tools.IsUpdateNeeded(size));

            LiveUpdateObject date = Item("Date");
            // The write time set on the file means no update; a later one asks for one.
            date.LastWriteTime = new DateTime(2020, 1, 1);
            Assert.False(Tools.IsUpdateNeeded(date));
            date.LastWriteTime = new DateTime(2021, 1, 1);
            Assert.True(Tools.IsUpdateNeeded(date));

            LiveUpdateObject checksum = Item("checksum");
            checksum.Checksum = Tools.CalculateChecksumFromFile(folder + "f.txt");
            Assert.False(Tools.IsUpdateNeeded(checksum));
            checksum.Checksum = "00";
            Assert.True(Tools.IsUpdateNeeded(checksum));

            LiveUpdateObject version = Item("version");
            // The entry has no version yet and a text file has no version resource, so they match;
            // any stated version then differs.
            Assert.False(Tools.IsUpdateNeeded(version));
            version.Version = "1.0";
            Assert.True(Tools.IsUpdateNeeded(version));

            // An unrecognised criterion and a missing local file both count as needing an update.
            Assert.True(Tools.IsUpdateNeeded(Item("unknown")));
            LiveUpdateObject missing = Item("size");
            missing.OriginalFilename = "absent.txt";
            Assert.True(Tools.IsUpdateNeeded(missing));
        }

        [Fact]
        public void FolderCodesAndLanguagesAreConverted()
        {
            // Sets the static folder that {Application} expands to; it stays set after this test.
            Tools.ParamClientFolder = "/opt/client/";
            // {Application}\bin\ with client folder /opt/client/ becomes /opt/client/bin\ with no
            // extra separator, while the special-folder code keeps the backslash written after it.
            Assert.Equal("/opt/client/bin\\", Tools.ConvertCodeToPath("{Application}\\bin\\"));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Vendor\\",
                         Tools.ConvertCodeToPath("{LocalApplicationData}\\Vendor\\"));
            // Text with no braced code passes through unchanged, and a braced code with no known
            // folder throws ArgumentException.
            Assert.Equal("/plain/path\\", Tools.ConvertCodeToPath("/plain/path\\"));
            Assert.Throws<ArgumentException>(() => Tools.ConvertCodeToPath("{NoSuchFolder}\\x"));

            // de-DE and en-us, written with different case, map to D and GB; sve comes back as SVE
            // and an unknown culture falls back to GB.
            Assert.Equal("D", Tools.ConvertToBririLixLanguage("de-DE"));
            Assert.Equal("GB", Tools.ConvertToBririLixLanguage("en-us"));
            Assert.Equal("SVE", Tools.ConvertToBririLixLanguage("sve"));
            Assert.Equal("GB", Tools.ConvertToBririLixLanguage("xx-XX"));
        }
    }
}
