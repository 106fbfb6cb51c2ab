namespace GeniePlugin.Partners
{
    class SFREPPartner : MISMOBase
    {
        public SFREPPartner(CmdOpt opts)
        {
            this.opts = opts;
        }

        public override string CompFile
        {
            get { return CompsLocator.SFREP; }
        }

        public override string Name
        {
            get { return "SFREP"; }
        }
    }
}
