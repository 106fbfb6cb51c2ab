/*
 * Finds the local comparables databases for each partner and packs them for upload. Each Raw
 * property returns the on-disk file or folder. The matching unprefixed property passes that path
 * to Compression.GetZippedTemp, so every read builds a fresh temp .zip and returns its path.
 * Partners expose these paths as CompFile, which PartnerBase.BGUploadComps sends.
 */
using System;
using System.Data.Odbc;
using System.IO;

namespace GeniePlugin.Partners
{
   public class CompsLocator
    {
        #region Total

        public static string RawTotal
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "a la mode", "Database", "Spectrum.s3db");
            }
        }

        public static string Total
        {
            get
            {
                return Compression.GetZippedTemp(RawTotal);
            }
        }
        #endregion

        #region SFREP

        public static string RawSFREP
        {
            get
            {
                // Drives are tried in the order GetDrives returns them, and the first drive
                // holding the file wins. A drive renders as its root, such as C:\, so the full
                // path becomes C:\TRADATA\Comparables.mdb.
                foreach (var drive in DriveInfo.GetDrives())
                {
                    // Any exception while probing a drive is ignored, and the search moves on to
                    // the next drive.
                    try
                    {
                        if (File.Exists(drive + @"TRADATA\Comparables.mdb"))
                        {
                            return drive + @"TRADATA\Comparables.mdb";
                        }
                    }
                    catch
                    {
                    }
                }
                throw new Exception("Unable to locate SFREP Comps");
            }
        }
        public static string SFREP
        {
            get
            {
                return Compression.GetZippedTemp(RawSFREP);
            }
        }
        #endregion

        #region ACI
        public static string RawACI
        {
            get
            {
                // Folder path, so GetZippedTemp sees the directory attribute and zips only the
                // files directly inside it.
                return ProgramFilesx86 + @"\ACI32\Databases\ACI Research\";
            }
        }

        public static string ACI
        {
            get
            {
                return Compression.GetZippedTemp(RawACI);
            }
        }
        #endregion

        #region ClickForms
        public static string RawClickForms
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My ClickFORMS", "Databases");
            }
        }

        public static string ClickForms
        {
            get
            {
                return Compression.GetZippedTemp(RawClickForms);
            }
        }
        #endregion


        private static string ProgramFilesx86
        {
            get
            {
                // The x86 Program Files folder is under ProgramFiles(x86) when the process is
                // 64-bit (8-byte pointers) or is 32-bit on a 64-bit OS, which sets
                // PROCESSOR_ARCHITEW6432. On 32-bit Windows, ProgramFiles is already that folder.
                if (8 == IntPtr.Size
                    || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
                {
                    return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                }

                return Environment.GetEnvironmentVariable("ProgramFiles");
            }
        }
    }
}
