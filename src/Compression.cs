/*
 * Zip helpers for the report round trip. InflateReport unpacks a downloaded report archive into a
 * folder. GetZippedTemp packs a file, or the top-level files of a directory, into a new temp .zip
 * and returns its path. CompsLocator uses GetZippedTemp to build upload files, and MISMOBase uses
 * InflateReport on the downloaded report.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;

namespace GeniePlugin
{
    public class Compression
    {
        #region Inflate
        public static void InflateReport(string zipFile, string outFolder)
        {
            InflateReport(File.OpenRead(zipFile), outFolder);
        }
        public static void InflateReport(Stream zipStream, string outFolder)
        {


            using (ZipInputStream s = new ZipInputStream(zipStream))
            {
                // root ends in exactly one separator, so the prefix check below rejects a sibling
                // folder such as C:\out2 when the target is C:\out.
                string root = Path.GetFullPath(outFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string entryName = theEntry.Name;
                    byte[] buffer = new byte[4096];

                    // Combining and normalising resolves any .. segments, so an entry like
                    // ..\x.txt resolves outside root and aborts the extraction with an
                    // IOException. Files already written stay on disk.
                    string path = Path.GetFullPath(Path.Combine(outFolder, entryName));
                    if (!path.StartsWith(root, StringComparison.Ordinal))
                        throw new IOException("Report entry outside the report folder: " + entryName);
                    string parentPath = Path.GetDirectoryName(path);
                    // Parent folders are created before directory entries are skipped, so an empty
                    // directory in the archive still appears on disk.
                    if (parentPath.Length > 0) Directory.CreateDirectory(parentPath);
                    if (theEntry.IsDirectory) continue;

                    using (FileStream streamWriter = File.Create(path))
                    {
                        // Copies the current entry's bytes through the 4096-byte buffer, because
                        // ZipInputStream reads only to the end of this entry.
                        StreamUtils.Copy(s, streamWriter, buffer);
                    }
                }
            }
        }
        #endregion

        #region Deflate / Compression

        /// <summary>
        /// The entry is stored under the bare file name, so the archive has no folder structure.
        /// </summary>
        public static void CompressFile(string inFile, string outFile)
        {
            var zipFile = ZipFile.Create(outFile);
            zipFile.BeginUpdate();
            zipFile.Add(inFile, Path.GetFileName(inFile));
            zipFile.CommitUpdate();
            zipFile.Close();
        }
        public static string GetZippedTemp(string inFile)
        {
            // GetTempFileName creates an empty .tmp file and returns its path. The archive goes to
            // that path with .zip appended, for example tmp1A2B.tmp.zip, and the empty .tmp file
            // is left in place.
            string temp = Path.GetTempFileName() + ".zip"; 
            if (IsDirectory(inFile))
                CompressDirectory(inFile,temp);
            else
            CompressFile(inFile, temp);
            return temp;
    
        }

        private static bool IsDirectory(string inFile)
        {
            // GetAttributes throws if the path does not exist, so a missing comps file or folder
            // surfaces here.
            return (File.GetAttributes(inFile) & FileAttributes.Directory) == FileAttributes.Directory;
        }

        /// <summary>
        /// Copies all files directly inside a directory to a zip file.
        /// </summary>
        public static void CompressDirectory(string inDir, string outFile)
        {
            // Only files directly inside inDir are taken, and subdirectories are ignored.
            string[] filenames = Directory.GetFiles(inDir);
            Crc32 crc = new Crc32();
            using (ZipOutputStream s = new ZipOutputStream(File.Create(outFile)))
            {
                foreach (string file in filenames)
                {
                    using (FileStream fs = File.OpenRead(file))
                    {
                        // Each file is read whole into memory so its size and CRC can be set on
                        // the entry before PutNextEntry writes the entry header.
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        ZipEntry entry = new ZipEntry(Path.GetFileName(file));

                        entry.DateTime = DateTime.Now;
                        entry.IsCrypted = false;


                        entry.Size = fs.Length;


                        fs.Close();

                        crc.Reset();
                        crc.Update(buffer);

                        entry.Crc = crc.Value;
                        s.PutNextEntry(entry);

                        s.Write(buffer, 0, buffer.Length);
                    }
                }
                // Finish writes the zip central directory, and without it the archive cannot be
                // read.
                s.Finish();
                s.Close();
            }



        }

        #endregion
    }
}
