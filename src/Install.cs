/*
 * Runs first-run setup through TotalPartner.SetupDeps when the program starts with no arguments,
 * and logs any exception instead of letting it escape.
 */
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
            catch (System.Exception e)
            {
                Program.Log(e.ToString());
            }
        }

        private void doFirstRunTotal()
        {
            new TotalPartner().SetupDeps();
        }

    }
}
