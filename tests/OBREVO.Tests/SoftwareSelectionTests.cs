using System.Linq;
using System.Windows.Forms;
using GeniePlugin;
using Xunit;

namespace OBREVO.Tests
{
    /// <summary>
    /// In the OBREVO collection: while it runs, no other test may look for a Software Selection window,
    /// and the window is gone when it ends.
    /// </summary>
    [Collection("OBREVO")]
    public class SoftwareSelectionTests
    {
        [Fact]
        public void OkIsEnabledBySelectingAndHidesTheDialog()
        {
            using (var dialog = new SoftwareSelection())
            {
                dialog.Show();
                var ok = dialog.Controls.OfType<Button>().Single();
                Assert.False(ok.Enabled);

                dialog.listBoxControl1.SelectedIndex = 1;
                Assert.True(ok.Enabled);

                ok.PerformClick();
                Assert.False(dialog.Visible);
            }
            Application.DoEvents();
        }
    }
}
