/*
 * Shared flow for MISMO-based partners. ExportSourceFromSoftware uploads the --source XML, with an
 * optional token, and passes the response to launchGenie. ImportReportToFormSoftware unpacks the
 * downloaded report into a numbered folder under the current year's folder, optionally copies it
 * to --destination, then runs --callback. Folder names come from the street address in the source
 * XML, and opts must be set before any of these run.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Diagnostics;
namespace GeniePlugin.Partners
{
    public abstract class MISMOBase : PartnerBase
    {
        /// <summary>
        /// {0} receives GetTokenParam's result, which is either empty or &amp;token= followed by
        /// the value.
        /// </summary>
        public const string MISMOUploadPathTpl = "http://cloud.valuation-hub.example/upload.ashx?vendor=MISMO&fileName=Source.xml{0}";

        /// <summary>
        /// The parsed command line. Subclasses set it in their constructors or through an
        /// initializer, and sourceFile, Destination, Callback and noupdate are all read from it.
        /// </summary>
        public CmdOpt opts;

        public string yearPath
        {
            get
            {
                // The current year's folder under userAppGenieDocs, created if missing. It moves
                // to a new folder when the year changes.
                return MakeRetDir(Path.Combine(userAppGenieDocs , DateTime.Now.Year.ToString()));
            }
        }

        string _sourceAddr = null;
        public string sourceAddr
        {
            get
            {
                // The address is cached so the source XML is loaded only once per instance. It
                // comes from the _StreetAddress attribute of /VALUATION_RESPONSE/PROPERTY.
                if (_sourceAddr == null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(sourceFile);
                    _sourceAddr = doc.SelectSingleNode("/VALUATION_RESPONSE/PROPERTY/@_StreetAddress").InnerText;
                }

                return _sourceAddr;
            }
        }

        public string sourceFile
        {
            get
            {
                return opts.Source;
            }
        }

        /// <summary>
        /// With no folders yet in the year folder, the result is yearPath\address. Otherwise the
        /// folder with the highest trailing number is found: returnExisting returns it, and the
        /// default returns address-(n+1). The number is taken over every folder in the year, not
        /// only those for this address. Example: folders "12 Oak St" and "12 Oak St-2" give n = 2,
        /// so the new path ends in "12 Oak St-3".
        /// </summary>
        public string getReportPath(bool returnExisting = false)
        {

            //If we have an org path find the latest
            var dirs = Directory.GetDirectories(yearPath);
            string latestOrgPath;

            if (dirs.Length > 0)
                latestOrgPath = getLatest(dirs);
            else
                latestOrgPath = yearPath + "\\" + sourceAddr;


            if (!returnExisting && dirs.Length > 0)
            {
                latestOrgPath =
                    Path.Combine(yearPath,
                        sourceAddr + "-" + (getNumVal(latestOrgPath) + 1));// increment 
            }
            return latestOrgPath;
        }



        /// <summary>
        /// Bubble-sorts the array in place into descending order of trailing number and returns the
        /// first entry. Ties keep their order.
        /// </summary>
        private string getLatest(string[] paths)
        {
            bool modified;
            do
            {
                modified = false;
                for (int i = 0; i < paths.Length - 1; i++)
                {
                    if (getNumVal(paths[i]) < getNumVal(paths[i + 1]))
                    {
                        modified = true;
                        var temppath = paths[i];
                        paths[i] = paths[i + 1];
                        paths[i + 1] = temppath;
                    }

                }
            }
            while (modified);
            return paths[0];
        }

        private int getNumVal(string v)
        {
            // The lazy .+? before \d+$ still captures the whole trailing digit run, so "Main-12"
            // gives 12. A path with no trailing digits gives 0, and a digit run beyond Int32 range
            // makes Int32.Parse throw OverflowException.
            var matches = Regex.Matches(v, @".+?(\d+)$");
            foreach (Match m in matches)
            {
                return Int32.Parse(m.Groups[1].Value);
            }

            return 0;

        }

        public override string ExportSourceFromSoftware(string[] LaunchArgs)
        {
            byte[] byteResponse;
            using (WebClient client = new WebClient())
            {
                // Sends the whole source file as the request body. The response text must contain
                // the redirect marker that launchGenie parses.
                byteResponse = client.UploadData(string.Format(MISMOUploadPathTpl,GetTokenParam()), File.ReadAllBytes(opts.Source));
            }
            return launchGenie(byteResponse);

        }

        private string GetTokenParam()
        {
           
            if (!String.IsNullOrWhiteSpace(opts.token))
            {
                return "&token="+opts.token;
            }
            else
            return "";
        }

        public override void ImportReportToFormSoftware(string report)
        {
            string orgPath = getReportPath();

            // report is the bare file name that GetReportLoop downloaded into the Documents
            // folder.
            Compression.InflateReport(userDocPath + "\\" + report, orgPath);

            if (opts != null)
            {
                //Do our destination copy.
                if (opts.Destination != null)
                {
                    try
                    {
                        // A copy failure is only logged, and the callback below still runs.
                        FileUtil.DirectoryCopy(orgPath, opts.Destination, true);
                    }
                    catch (Exception e)
                    {
                        Program.Log(e.Message);
                    }
                }

                //Callback routine
                if (opts.Callback != null) {
                    // The callback is split at its first space: the text before it is the program,
                    // and the rest, leading space included, is the argument string. For example,
                    // "notify.exe a b" runs notify.exe with " a b".
                    var idx = opts.Callback.IndexOf(' ');
                    var exe = opts.Callback.Split(' ')[0];
                    var args = idx == -1 ? "" : opts.Callback.Substring(idx);
                    var callback = Process.Start(exe, args);
                    // Dispose releases only the process handle. The started program keeps running
                    // and is not waited on.
                    callback.Dispose();
                    

                }
            }
          
        }

        /// <summary>
        /// These overrides satisfy PartnerBase and do nothing for MISMO partners.
        /// </summary>
        public override void PostReportTasks()
        {

        }
        public override void PreExportTasks()
        {

        }

    }
}
