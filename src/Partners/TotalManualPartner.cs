/*
 * Variant of TotalPartner that replaces the export step: it requests a session with no file, opens
 * the returned page through launchGenie and records the session ID.
 */
using System.Net;
namespace GeniePlugin.Partners
{
    class TotalManualPartner : TotalPartner
    {
   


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
