using GeniePlugin.Partners;
namespace GeniePlugin
{
    class Install
    {
        internal void doFirstRun()
        {
            try
            {
                doFirstRunTotal();
            }
            catch
            {
            }
        }

        private void doFirstRunTotal()
        {
            new TotalPartner().SetupDeps();
        }

    }
}
