namespace GeniePlugin.Partners
{
    class ClickFormsPartner : MISMOBase
    {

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
