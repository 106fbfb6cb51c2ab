using System;
using System.IO;
using Xunit;

namespace OBREVO.Tests
{
    [Collection("OBREVO")]
    public class MismoImportTests
    {
        private readonly ObrevoFixture obrevo;

        public MismoImportTests(ObrevoFixture obrevo)
        {
            this.obrevo = obrevo;
        }

        [Fact]
        public void SfrepImportWithoutCompsFilesTheReport()
        {
            var home = ObrevoFixture.NewHome();
            obrevo.Run(home, "-v", "sfrep", "-s", ObrevoFixture.NewSource(home), "-n");

            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane"), "Source.xml")));
        }

        [Fact]
        public void ClickFormsImportUploadsCompsAndFilesTheReport()
        {
            var home = ObrevoFixture.NewHome();
            var comps = Path.Combine(home, "My ClickFORMS/Databases");
            Directory.CreateDirectory(comps);
            File.WriteAllText(Path.Combine(comps, "comps.db"), "comps");
            var token = Guid.NewGuid().ToString("N");
            obrevo.Run(home, "-v", "clickforms", "-s", ObrevoFixture.NewSource(home), "-t", token, "-n");

            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane"), "Source.xml")));
            Assert.True(File.Exists(Path.Combine(obrevo.Session("token", token), "comps.zip")));
        }

        [Fact]
        public void GenericImportAsksForTheSoftwareOnceAndFilesTheReport()
        {
            var home = ObrevoFixture.NewHome();
            var source = ObrevoFixture.NewSource(home);
            obrevo.RunPicking(home, "Home Down Tab space", "-v", "generic", "-s", source, "-n");
            obrevo.Run(home, "-v", "generic", "-s", source, "-n");

            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane"), "session.xml")));
            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane-1"), "session.xml")));
            Assert.Equal(2, ObrevoFixture.Log(home).Split(new[] { "Launching generic genie" }, StringSplitOptions.None).Length - 1);
        }
    }
}
