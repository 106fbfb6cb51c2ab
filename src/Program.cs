/*
 * Entry point that picks a partner from the command line and drives one export-and-import round.
 * Other running OBREVO processes are killed first. Then "-total", "update [force]", or parsed
 * CmdOpt options with a vendor decide what happens, and no arguments runs first-run setup. A
 * chosen partner runs PreExportTasks, ExportSourceFromSoftware and BackgroundTasks, which blocks
 * until the report is imported. An update check may follow, which starts a new setup and exits.
 * Log appends timestamped lines to log.txt in the settings folder.
 */
using GeniePlugin.Partners;
using GeniePlugin.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CommandLine;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.Net;
namespace GeniePlugin
{
 
    static class Program
    {
        /// <summary>
        /// Stays null for help, parse failures, updates, first run and unknown vendors, and then
        /// Main ends without an export.
        /// </summary>
        private static PartnerBase partner = null;
        public static string ThisExe
        {
            get { return Assembly.GetEntryAssembly().Location; }
        }


        [STAThread]
        static void Main(string[] args)
        {
            // Runs before anything else, so only one instance polls for a report at a time.
            KillOtherGenies();
            if (args.Length > 0)
            {
                // The command line is logged with the token masked: both the value after -t or
                // --token and the form --token=value are written as ****.
                StringBuilder sb = new StringBuilder();
                string previous = null;
                foreach (string s in args)
                {
                    if (previous == "-t" || previous == "--token")
                        sb.Append("****").Append(" ");
                    else if (s.StartsWith("--token="))
                        sb.Append("--token=****").Append(" ");
                    else
                        sb.Append(s).Append(" ");
                    previous = s;
                }

                Log("command: " + sb.ToString());
                // "-total" is compared lower-cased and takes no further options, while "update"
                // must match exactly.
                if (args[0].ToLower() == "-total")
                {

                    partner = new TotalPartner();
                    Log("Launching Total Import");
                }
                else if (args[0] == "update")
                {
                    // force skips the If-Modified-Since check and starts setup without
                    // /VERYSILENT. After starting a setup, checkDoUpdate exits the process.
                    if (args.Length > 1 && args[1] == "force")
                        checkDoUpdate(true);

                    else
                        checkDoUpdate(false);
                }
                else
                {
                    CmdOpt opts = new CmdOpt();
                    // Parsing fails when the required vendor option is missing, and the usage text
                    // is printed instead.
                    if (CommandLine.Parser.Default.ParseArguments(args, opts))
                    {

                        if (opts.help)
                        {
                            Console.WriteLine(opts.GetUsage());

                        }
                        else if (opts.Vendor != null)
                        {
                            // Vendor is compared lower-cased, and an unrecognised vendor leaves
                            // partner null.
                            if (opts.Vendor.ToLower() == "sfrep")
                            {
                                partner = new SFREPPartner(opts);
                                Log("Launching sfrep Import");
                            }
                            else if (opts.Vendor.ToLower() == "aci")
                            {
                                partner = new ACIPartner(opts);
                                Log("Launching ACI Import");
                            }
                            else if (opts.Vendor.ToLower() == "clickforms")
                            {
                                partner = new ClickFormsPartner(opts);
                                Log("Launching ClickForms Import");
                            }
                            else if (opts.Vendor.ToLower() == "generic")
                            {
                                // The software choice is saved only when a non-empty item is
                                // selected, so closing without a choice, or picking the blank
                                // entry, asks again next time. With the preference still NotSet,
                                // the generic MISMO partner is used.
                                if (Settings.Default.SoftwarePref == "NotSet")
                                {
                                    var sel = new SoftwareSelection();
                                    // ShowDialog returns when the Ok button hides the form, and
                                    // the selection is read afterwards.
                                    sel.ShowDialog();
                                    if (sel.listBoxControl1.SelectedItem != null && "" != (string)sel.listBoxControl1.SelectedItem)
                                    {
                                        Settings.Default.SoftwarePref = (string)sel.listBoxControl1.SelectedItem;
                                        Settings.Default.Save();
                                    }
                                    sel.Close();
                                }

                                if (Settings.Default.SoftwarePref != "a la mode")
                                {
                                    // opts is set through an initializer because
                                    // GenericMISMOPartner has no constructor that takes it.
                                    partner = new GenericMISMOPartner() { opts = opts };
                                    Log("Launching generic genie");
                                }
                                else
                                {
                                    partner = new TotalManualPartner();
                                    Log("Launching manual total");
                                }
                            }
                        }

                    }
                    else
                    {
                        Console.WriteLine(opts.GetUsage());
                    }
                }
            }
            //INSTALLER STUFF
            else
            {
                new Install().doFirstRun();
                Log("doing first run");
            }
            //ENDOF INSTALLER STUFF

            if (partner != null)
            {
                partner.PreExportTasks();

                try
                {
                    // The session ID is stored before BackgroundTasks runs, because both the comps
                    // upload and the report poll use it.
                    partner.SessionID = partner.ExportSourceFromSoftware(args);

                    // Blocks until the report has been downloaded and imported.
                    partner.BackgroundTasks();

                    // MISMO partners honour --noupdate, and every other partner always checks for
                    // an update after the import.
                    if (partner is MISMOBase)
                    {
                        if (!(partner as MISMOBase).opts.noupdate)
                        {
                            checkDoUpdate();
                        }
                    }
                    else
                    {
                        checkDoUpdate();
                    }
                }
                catch (Exception e)
                {
                    // A failure in export, polling or import is logged, and Main then returns.
                    Log(e.ToString());
                }
           
            }
        }

        /// <summary>
        /// Downloads the setup program to the temp folder and starts it. A normal check sends
        /// If-Modified-Since with the last update time, so the server can answer 304. On success
        /// the time is saved and the process exits, so nothing after a successful update runs.
        /// </summary>
        private static void checkDoUpdate(bool forceUpdate = false)
        {
            using (UpdateClient updateClient = new UpdateClient())
            {
                string args;
                if (!forceUpdate)
                {
                    // UpdateClient clears this value after the first request, so it applies only
                    // to this download.
                    updateClient.IfModifiedSince = Settings.Default.LastUpdate;
                    args = "/VERYSILENT";
                }
                else
                {
                    args = "";
                }
                try
                {
                    string localSetupPath = Path.Combine(Path.GetTempPath(),
                       "OBREVOSetup.exe");

                    updateClient.DownloadFile("http://valuation-hub.example/obrevo/setup.exe",
                       localSetupPath);
                    Process.Start(localSetupPath, args);
                    Settings.Default.LastUpdate = DateTime.Now;
                    Settings.Default.Save();
                    Log("Update Applied");
                    Environment.Exit(0);
                }
                catch (WebException ex)
                {
                    HttpWebResponse response = ex.Response as HttpWebResponse;
                    // A 304 reply arrives as a WebException from DownloadFile and is logged as no
                    // update needed. Any other failure logs its message.
                    if (response != null && response.StatusCode == HttpStatusCode.NotModified)
                    {
                        Log("No update needed.");
                    }
                    else
                    {
                        Log(ex.Message);
                    }


                }
                catch (Exception e)
                {
                    Log(e.Message);
                }
            }
        }

        private static void KillOtherGenies()
        {
            // Also matches the .vshost process name. The current process is spared by comparing
            // process IDs.
            List<Process> genieProcs = new List<Process>(Process.GetProcessesByName("OBREVO.vshost"));
        genieProcs.AddRange(Process.GetProcessesByName("OBREVO"));
            foreach(Process p in genieProcs)
            {
                if (p.Id != Process.GetCurrentProcess().Id)
                {
                    p.Kill();
                }
            }
        }

        public static void Log(string v)
        {
            // Each call reads GenieSettingsPath, which creates the settings folder if it is
            // missing before the append.
            string f = PartnerBase.GenieSettingsPath + "\\log.txt";
            File.AppendAllText(f, DateTime.Now + ": " + v + Environment.NewLine);
        }
    }
}
