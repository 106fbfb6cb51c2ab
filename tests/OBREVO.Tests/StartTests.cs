using System.IO;
using Xunit;

namespace OBREVO.Tests
{
    [Collection("OBREVO")]
    public class StartTests
    {
        private readonly ObrevoFixture obrevo;

        public StartTests(ObrevoFixture obrevo)
        {
            this.obrevo = obrevo;
        }

        [Fact]
        public void HelpOrMissingVendorPrintsUsage()
        {
            var home = ObrevoFixture.NewHome();
            Assert.Contains("Skip any updates.", obrevo.Run(home, "-h"));

            var output = obrevo.Run(home, "-s", "x");
            Assert.Contains("-v/--vendor required option is missing.", output);
            Assert.Contains("report source", output);
        }

        [Fact]
        public void FirstRunUnpacksGenie()
        {
            var home = ObrevoFixture.NewHome();
            obrevo.Run(home);

            Assert.True(File.Exists(Path.Combine(home, ".local/share/Programs/ElmeTor Cloud/placeholder.txt")));
            Assert.Contains("doing first run", ObrevoFixture.Log(home));
        }
    }
}
