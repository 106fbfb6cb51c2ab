using System;
using System.IO;
using System.Linq;
using Xunit;

namespace OBREVO.Tests
{
    [Collection("OBREVO")]
    public class TotalImportTests
    {
        private readonly ObrevoFixture obrevo;

        public TotalImportTests(ObrevoFixture obrevo)
        {
            this.obrevo = obrevo;
        }

        [Fact]
        public void TotalImportHandsTheReportToTotal()
        {
            var home = ObrevoFixture.NewHome();
            var comps = Path.Combine(home, "a la mode/Database");
            Directory.CreateDirectory(comps);
            File.WriteAllText(Path.Combine(comps, "Spectrum.s3db"), "comps");
            var file = Path.Combine(home, "order.zap");
            var order = Guid.NewGuid().ToString("N");
            File.WriteAllText(file, order);
            obrevo.Run(home, "-total", file);

            var report = Path.Combine(home, "report.tdcx");
            Assert.Equal(order, File.ReadAllText(report));
            Assert.Contains(report, File.ReadAllText(Path.Combine(home, "opened.txt")));
            Assert.True(File.Exists(Path.Combine(obrevo.Session("upload/order.zap", order), "comps.zip")));
        }

        [Fact]
        public void ManualTotalOpensASessionWithoutAFile()
        {
            var home = ObrevoFixture.NewHome();
            obrevo.RunPicking(home, "Home Tab space", "-v", "generic", "-s", ObrevoFixture.NewSource(home));

            var report = Path.Combine(home, "report.tdcx");
            Assert.StartsWith("<SESSION", File.ReadAllText(report));
            Assert.Contains(report, File.ReadAllText(Path.Combine(home, "opened.txt")));
            Assert.Contains("Launching manual total", ObrevoFixture.Log(home));
        }

        [Fact]
        public void InstallerCommitStartsTheFirstRun()
        {
            var home = ObrevoFixture.NewHome();
            using (var installer = obrevo.Start(home, "mono", "/usr/lib/mono/4.5/installutil.exe", "OBREVO.exe"))
            {
                Assert.True(installer.WaitForExit(60000));
            }

            ObrevoFixture.WaitFor(Path.Combine(home, ".local/share/ElmeTor/log.txt"), lines => lines.Any(l => l.EndsWith("doing first run")));
            Assert.Contains("doing first run", ObrevoFixture.Log(home));
            Assert.True(File.Exists(Path.Combine(home, ".local/share/Programs/ElmeTor Cloud/placeholder.txt")));
        }
    }
}
