/*
 * Base for every partner, holding path helpers and the report round trip that follows export.
 * After Program stores the session ID from ExportSourceFromSoftware, BackgroundTasks starts the
 * comps upload. GetReportLoop then polls the server every two seconds until the report downloads
 * to the Documents folder, and passes its name to ImportReportToFormSoftware. launchGenie turns a
 * server response into a session ID and opens the returned page. A debug.txt file in the settings
 * folder switches the host subdomain from cloud to beta.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Threading;
namespace GeniePlugin.Partners
{
    public abstract class PartnerBase
    {

        public const string GenieInputPage = "input.aspx";

        /// <summary>
        /// Holds the query part of the redirect address found by launchGenie.
        /// </summary>
        object sessionString;

        /// <summary>
        /// Path of the file BGUploadComps sends. For the CompsLocator-backed partners, each read
        /// builds a new temp zip.
        /// </summary>
        public abstract string CompFile { get; }
      
      
        public abstract string Name {get;}

        /// <summary>
        /// Program calls PreExportTasks, then ExportSourceFromSoftware, whose result becomes
        /// SessionID, then BackgroundTasks, which ends in ImportReportToFormSoftware.
        /// </summary>
        public abstract void PreExportTasks();
        public abstract string ExportSourceFromSoftware(string[] SourceFile);
        public abstract void ImportReportToFormSoftware(string report);
        public abstract void PostReportTasks();

        /// <summary>
        /// path to %localappdata%\Programs\ElmeTor Cloud
        /// </summary>
        public string InstallPath
        {
            get
            {
                return Path.Combine(AppData, @"Programs\ElmeTor Cloud\");
            }
        }

       public string userDocPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }
        /// <summary>
        /// Created on first access if missing. MISMOBase puts its year folders under it.
        /// </summary>
        public string userAppGenieDocs
        {
            get
            {
                var path = Path.Combine(userDocPath, "ElmeTor");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

       public static bool debug
       {
           get
           {
               // Checked on every access, so adding or removing debug.txt changes the subdomain of
               // the next request without a restart.
               return File.Exists(GenieSettingsPath + "\\debug.txt");
           }
       }

       public static string SubDomain
       {
           get
           {
               return debug ? "beta":"cloud";
           }
       }
       
        /// <summary>
        /// path to %localappdata%
        /// </summary>
       public static string AppData
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
        }

        public static string GenieSettingsPath
        {
            get
            {
                // Created if missing on every access, and Program.Log writes log.txt here.
                return MakeRetDir(Path.Combine(AppData, "ElmeTor"));
            }
        }
        public string GenieProgramPath
        {
            get
            {
                return Path.Combine(AppData, "Programs" , "ElmeTor Cloud");
            }
        }

        /// <summary>
        /// Set by Program from ExportSourceFromSoftware's return value. It is used in both the
        /// comps upload address and the report poll.
        /// </summary>
        public string SessionID { get; internal set; }

       
        public void BackgroundTasks()
        {
            try
            {
            // An upload error thrown while starting the upload is swallowed, so the report poll
            // always starts. Errors that arrive when the upload completes go to the empty
            // completion handler.
            BGUploadComps();
            }
            catch
            {}

            GetReportLoop(SessionID);
        }
        /// <summary>
        /// Name picks the file type: the partner named "Total" gets report.tdcx with no type
        /// filter, and every other partner gets report.zip with type=MISMO.
        /// </summary>
        public void GetReportLoop(string sessionID)
        {
            bool done = false;
            string filename;
            string urlQuery;
            if (Name == "Total")
            {
                filename = "report.tdcx";
                urlQuery = "";
            }
            else
            {
                filename = "report.zip";
                urlQuery = "&type=MISMO";
            }
            var url = string.Format("http://{0}.valuation-hub.example/getReport.ashx?fromSession={1}{2}",SubDomain, sessionID,urlQuery);
            // Polls with no limit. Any download error, including the report not being ready yet,
            // is swallowed and retried after another two-second sleep, so the loop ends only after
            // a successful download.
            while (!done)
            {
                Thread.Sleep(2000);
                using (WebClient client = new WebClient())
                {
                    try
                    {
                        // Every attempt writes to the same path in Documents, replacing any
                        // earlier report with that name.
                        var tgtFileName = userDocPath + "\\" + filename;
                        client.DownloadFile(url, tgtFileName);
                       done = true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }


         

              
                // Only the bare file name is passed, and implementations rebuild the full path
                // from userDocPath.
                ImportReportToFormSoftware(filename);

            

               
            
        }



        /// <summary>
        /// create directory at the specified location
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string MakeRetDir(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);

            }
            return path;
        }

        /// <summary>
        /// Launch Universal Genie and return the token
        /// </summary>
        /// <param name="byteResponse"></param>
        /// <returns></returns>
        public virtual string launchGenie(byte[] byteResponse)
        {
            // Looks for a [TOTALRedirect=address] marker anywhere in the response, decoded with
            // the system default encoding. The lazy group stops at the first ].
            Regex r = new Regex(@"\[TOTALRedirect=(.+?)\]");
            Match m = r.Match(Encoding.Default.GetString(byteResponse));
            Uri page;
            // The address must be an absolute http or https URI before it is opened. Otherwise the
            // exception message names the partner for the log.
            if (m.Success && Uri.TryCreate(m.Groups[1].Value, UriKind.Absolute, out page)
                && (page.Scheme == Uri.UriSchemeHttp || page.Scheme == Uri.UriSchemeHttps))
            {
                // The text between the first ? and any later ? is kept. The text after the first
                // resto= becomes the returned session ID, so an address ending in ?a=1&resto=XYZ
                // returns XYZ.
                sessionString = m.Groups[1].Value.Split('?')[1];
                // Passes the address to explorer.exe, which opens it with its default handler.
                Process.Start("explorer.exe", page.AbsoluteUri);
                return m.Groups[1].Value.Split(new string[] { "resto=" }, StringSplitOptions.None)[1];
            }
            else
            {
                throw new Exception("Invalid Response Response from GenieWeb" + Environment.NewLine +
                "Partner: " + Name + Environment.NewLine +
                "Action: Exporting Source From Software" + Environment.NewLine);
            }
        }




        public void BGUploadComps()
        {


            using (WebClient webClient = new WebClient())
            {
                webClient.UploadFileCompleted +=
                    new UploadFileCompletedEventHandler(C_UploadFileCompleted);

                // UploadFileAsync returns before the upload finishes, so polling in GetReportLoop
                // runs alongside it. CompFile is read here, which for the CompsLocator-backed
                // partners builds the zip on this thread first. The hash parameter is sent empty.
                webClient.UploadFileAsync(
                    new Uri(string.Format(@"http://{0}.valuation-hub.example/CompUpload.ashx?session={1}&hash=",SubDomain, SessionID)),
                    CompFile);
            }

        }

        private void C_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
        }
    }
}
