/*
 * Extracts the entries of a zip archive into a target directory as a Unity coroutine, then passes
 * a map of entry names to written paths to a callback. ExtractGZip walks the archive with a
 * ZipInputStream and calls UnzipFile for each entry while that entry is current, since the stream
 * only yields the current entry's bytes. Each output file is named by DB.GetInstance().getMd5Sum
 * of the entry name, so both methods must build the path the same way. The coroutine polls every
 * 0.2 s until each file exists, yields a frame per entry, and can delete the archive after the
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Core;

namespace CompressZip
{
    public class ZipCompressor
    {

        /// <summary>
        /// Keys are entry names as stored in the archive; values are the paths built from targetDir
        /// and the hashed name.
        /// </summary>
        public delegate void ExtractZipCallback(Dictionary<string, string> extractedFiles);
        public static IEnumerator ExtractGZip(string path, string targetDir, ExtractZipCallback callback, bool cleanFile = false)
        {
            // Stays null when the archive is missing, so the callback then receives null.
            Dictionary<string, string> extractedFiles = null;

            if (!System.IO.File.Exists(path))
            {
                GameUtils.LogError("not exist path " + path);
            }
            else
            {
                extractedFiles = new Dictionary<string, string>();
                ZipInputStream zipInStream = null;
                ZipEntry entry = null;
                string extractedFile = null;
                using (zipInStream = new ZipInputStream(File.OpenRead(path)))
                {
                    while ((entry = zipInStream.GetNextEntry()) != null)
                    {
                        extractedFile = Path.Combine(targetDir, DB.GetInstance().getMd5Sum(entry.Name));
                        UnzipFile(entry, zipInStream, targetDir);
                        // A repeated entry name replaces the earlier mapping.
                        extractedFiles[entry.Name] = extractedFile;

                        // 有时候记录下文件的名字，但是代码其实是没有实际上解压出这个文件，所以sleep是没用的。
                        // 只有extractedFile文件真正存在了，才继续。
                        while (!File.Exists(extractedFile))
                        {
                            // Logged on every 0.2 s poll while the file is absent.
                            string info = "Path Not Exits : file =" + extractedFile + " , name = " + entry.Name + ", size =" + entry.Size;
                            GameUtils.LogError(info);
                            yield return new WaitForSeconds(0.2f);
                        }

                        // 无限等待，直到文件实际上解压出来了
                        while (!File.Exists(extractedFile))
                        {
                            yield return new WaitForSeconds(0.2f);
                            GameUtils.LogError("Wait for extracted File Create :: " + File.Exists(extractedFile) + " , " + extractedFile);
                        }

                        // One frame per entry spreads a large archive across frames.
                        yield return null;
                    }
                }
            }

            // Runs whether or not the archive existed.
            callback(extractedFiles);

            if (cleanFile == true)
            {
                // Deletion happens only after the callback has returned.
                File.Delete(path);
            }
        }

        private static void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string dirPath)
        {
            // Entries with an empty name write nothing.
            if (!string.IsNullOrEmpty(zip.Name))
            {
                string real_file_name = DB.GetInstance().getMd5Sum(zip.Name);
                string path = Path.Combine(dirPath, real_file_name);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                using (FileStream fileWriter = File.Create(path))
                {
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, which ends the copy;
                        // data moves in 2048-byte chunks.
                        size = zipInStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            fileWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
