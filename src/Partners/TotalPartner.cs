using GeniePlugin.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
namespace GeniePlugin.Partners
{
    /// <summary>
    /// a la mode's TOTAL: it starts OBREVO.exe -total &lt;file&gt; and opens the report.tdcx it gets back
    /// </summary>
    class TotalPartner : PartnerBase
    {
        public const string TotalUploadPathTpl = "http://cloud.valuation-hub.example/upload.ashx?vendor=Total&fileName={0}";

        public override string CompFile
        {
            get { return CompsLocator.Total; }
        }

        public override string Name
        {
            get { return "Total"; }
        }

        public override string ExportSourceFromSoftware(string[] LaunchArgs)
        {
            byte[] byteResponse;
            using (WebClient client = new WebClient())
            {
                byteResponse = client.UploadData(string.Format(TotalUploadPathTpl, Uri.EscapeDataString(Path.GetFileName(LaunchArgs[1]))), File.ReadAllBytes(LaunchArgs[1]));
            }
            return launchGenie(byteResponse);
        }

        public override void ImportReportToFormSoftware(string report)
        {
            //explorer.exe opens the report in TOTAL, the program that owns the file
            Process.Start("explorer.exe", Path.Combine(userDocPath, report));
        }

        public override void PostReportTasks()
        {

        }
        public override void PreExportTasks()
        {

        }

        /// <summary>
        /// unpack the embedded Genie package into InstallPath
        /// </summary>
        public void SetupDeps()
        {
            Compression.InflateReport(new MemoryStream(Resources.Genie), InstallPath);
        }
    }
}
