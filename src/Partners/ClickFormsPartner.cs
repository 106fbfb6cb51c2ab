/*
 * Partner whose CompFile is CompsLocator.ClickForms, so each read zips the databases folder into a
 * new temp file. Every other step is inherited from MISMOBase.
 */
namespace GeniePlugin.Partners
{
    class ClickFormsPartner : MISMOBase
    {
        public ClickFormsPartner(CmdOpt opts)
        {
            this.opts = opts;
        }

        public override string CompFile
        {
            get
            {
                return CompsLocator.ClickForms;
            }
        }

        public override string Name
        {
            get
            {
                return "ClickForms";
            }
        }
    }
}
