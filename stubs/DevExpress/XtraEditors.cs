// Stand-in for the DevExpress.XtraEditors controls that SoftwareSelection uses (DevExpress is not served):
// plain Windows Forms controls with only the members the form calls. Skins are kept but not drawn.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LookAndFeel
    {
        public string SkinName { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
    }

    public class Appearance
    {
        private readonly Control owner;

        public Appearance(Control owner)
        {
            this.owner = owner;
        }

        public Font Font
        {
            get { return owner.Font; }
            set { owner.Font = value; }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class XtraForm : Form
    {
        public LookAndFeel LookAndFeel { get; } = new LookAndFeel();
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public LookAndFeel LookAndFeel { get; } = new LookAndFeel();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance = new Appearance(this);
        }

        public Appearance Appearance { get; }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new Appearance(this);
        }

        public Appearance Appearance { get; }

        public LookAndFeel LookAndFeel { get; } = new LookAndFeel();
    }
}
