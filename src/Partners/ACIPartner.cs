/*
 * Partner whose comps upload is CompsLocator.ACI. Every other step comes from MISMOBase, with the
 * parsed options supplied at construction.
 */
namespace GeniePlugin.Partners
{
    class ACIPartner : MISMOBase
    {
        

        public ACIPartner(CmdOpt opts)
        {
            this.opts = opts;
        }

        public override string CompFile
        {
            get { return CompsLocator.ACI; }
        }

        public override string Name
        {
            get { return "ACI"; }
        }
    }
}
