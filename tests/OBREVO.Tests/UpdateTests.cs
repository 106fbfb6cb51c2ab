using System.IO;
using Xunit;

namespace OBREVO.Tests
{
    [Collection("OBREVO")]
    public class UpdateTests
    {
        private readonly ObrevoFixture obrevo;

        public UpdateTests(ObrevoFixture obrevo)
        {
            this.obrevo = obrevo;
        }

        [Fact]
        public void UpdateAppliesOnceThenOnlyWhenForced()
        {
            var home = ObrevoFixture.NewHome();
            obrevo.Run(home, "update");
            Assert.Equal(new[] { "setup /VERYSILENT" }, ObrevoFixture.SetupLog(home, 1));
            Assert.Contains("Update Applied", ObrevoFixture.Log(home));

            obrevo.Run(home, "update");
            Assert.Contains("No update needed.", ObrevoFixture.Log(home));

            obrevo.Run(home, "update", "force");
            Assert.Equal(new[] { "setup /VERYSILENT", "setup " }, ObrevoFixture.SetupLog(home, 2));
        }

        [Fact]
        public void ImportEndsWithTheUpdate()
        {
            var home = ObrevoFixture.NewHome();
            obrevo.Run(home, "-v", "sfrep", "-s", ObrevoFixture.NewSource(home));

            Assert.True(File.Exists(Path.Combine(ObrevoFixture.ReportFolder(home, "12 Oak Lane"), "Source.xml")));
            Assert.Equal(new[] { "setup /VERYSILENT" }, ObrevoFixture.SetupLog(home, 1));
        }
    }
}
