using System;
using System.IO;
using System.Text;
using GeniePlugin;
using GeniePlugin.Partners;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace OBREVO.Tests
{
    [Collection("OBREVO")]
    public class AciImportTests
    {
        private readonly ObrevoFixture obrevo;

        public AciImportTests(ObrevoFixture obrevo)
        {
            this.obrevo = obrevo;
        }

        /// <summary>
        /// A home with the ACI comps and a Source.xml; returns the source's path.
        /// </summary>
        private static string NewSource(string home)
        {
            var comps = Path.Combine(home, "Program Files (x86)/ACI32/Databases/ACI Research");
            Directory.CreateDirectory(comps);
            File.WriteAllText(Path.Combine(comps, "comps.db"), "comps");
            return ObrevoFixture.NewSource(home);
        }

        [Fact]
        public void AciImportFilesCopiesAndCallsBack()
        {
            var home = ObrevoFixture.NewHome();
            var token = Guid.NewGuid().ToString("N");
            var destination = Path.Combine(home, "dest");
            obrevo.Run(home, "-v", "aci", "-s", NewSource(home), "-t", token, "-d", destination,
                "-c", "touch " + Path.Combine(home, "called"), "-n");

            var source = File.ReadAllText(Path.Combine(home, "Source.xml"));
            Assert.Equal(source, File.ReadAllText(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane"), "Source.xml")));
            Assert.Equal(source, File.ReadAllText(Path.Combine(destination, "Source.xml")));
            Assert.True(File.Exists(Path.Combine(home, "called")));
            var session = obrevo.Session("token", token);
            Assert.Equal(source, File.ReadAllText(Path.Combine(session, "upload/Source.xml")));
            Assert.True(File.Exists(Path.Combine(session, "comps.zip")));
            var log = ObrevoFixture.Log(home);
            Assert.Contains("-t ****", log);
            Assert.DoesNotContain(token, log);
        }

        [Fact]
        public void FurtherImportsGoToNumberedFoldersAndACopyErrorIsOnlyLogged()
        {
            var home = ObrevoFixture.NewHome();
            var source = NewSource(home);
            var destination = Path.Combine(home, "dest");
            for (int i = 0; i < 3; i++)
            {
                obrevo.Run(home, "-v", "aci", "-s", source, "-d", destination, "-c", "touch " + Path.Combine(home, "called" + i), "-n");
            }

            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane-1"), "Source.xml")));
            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane-2"), "Source.xml")));
            Assert.Contains("already exists", ObrevoFixture.Log(home));
            Assert.True(File.Exists(Path.Combine(home, "called2")));
        }

        [Theory]
        [InlineData("<html>Server Error</html>")]
        [InlineData("[TOTALRedirect=Source.xml?resto=1]")]
        public void HubAnswerWithoutRedirectToAPageIsInvalid(string answer)
        {
            var partner = new ACIPartner(new CmdOpt());
            var e = Assert.Throws<Exception>(() => partner.launchGenie(Encoding.Default.GetBytes(answer)));
            Assert.Contains("Invalid Response", e.Message);
        }

        private static MemoryStream Zip(params string[] names)
        {
            var zip = new MemoryStream();
            using (var s = new ZipOutputStream(zip) { IsStreamOwner = false })
                foreach (var name in names) s.PutNextEntry(new ZipEntry(name));
            zip.Position = 0;
            return zip;
        }

        [Fact]
        public void ReportFoldersUnpack()
        {
            var report = Path.Combine(ObrevoFixture.NewHome(), "report");
            Compression.InflateReport(Zip("pages/", "pages/report.pdf"), report);
            Assert.True(File.Exists(Path.Combine(report, "pages/report.pdf")));
        }

        [Fact]
        public void ReportEntryOutsideTheReportFolderIsRefused()
        {
            var home = ObrevoFixture.NewHome();
            Assert.Throws<IOException>(() => Compression.InflateReport(Zip("../outside.txt"), Path.Combine(home, "report")));
            Assert.False(File.Exists(Path.Combine(home, "outside.txt")));
        }
    }
}
