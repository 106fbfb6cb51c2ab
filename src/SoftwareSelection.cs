/*
 * Modal dialog asking which software is in use. Program reads listBoxControl1's selection after
 * ShowDialog returns. The Ok button starts disabled, is enabled by any selection change, and hides
 * the form, which ends ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace GeniePlugin
{
    public partial class SoftwareSelection : DevExpress.XtraEditors.XtraForm
    {

        public SoftwareSelection()
        {
            InitializeComponent();
        }

        private void SoftwareSelection_Load(object sender, EventArgs e)
        {

        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void listBoxControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            simpleButton1.Enabled = true;
        }
    }
}
