/*
 * Partner for the generic vendor path. Instead of uploading a source file, it requests a session
 * with no file, opens the returned page through launchGenie and records the session ID. CompFile
 * is an empty string.
 */
using System.Windows.Forms;
using System.Net;

namespace GeniePlugin.Partners
{
    class GenericMISMOPartner : MISMOBase
    {
        public override string CompFile
        {
            get { return ""; }
        }

        public override string Name
        {
            get { return "MISMO"; }
        }

        public override string ExportSourceFromSoftware(string[] LaunchArgs)
        {
            using (WebClient client = new WebClient())
            {
                byte[] byteResponse = client.DownloadData("http://cloud.valuation-hub.example/upload.ashx?nofile=1");
                string sessionID = launchGenie(byteResponse);
                this.SessionID = sessionID;
                return sessionID;
            }
        }
    }
}
