/*
 * Extracts zip archives into the app's private storage, from a bundled asset or from any stream.
 * UnZipTheme4Asset opens the asset and calls the three-argument UnZip4Stream, which passes a null
 * subfolder to the four-argument overload that does the extraction. Each entry is checked with
 * IsWithinDir and skipped if its canonical path falls outside the output folder. Errors are logged
 * and swallowed, and nothing is returned to signal success.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Java.IO;
using Java.Util.Zip;

namespace DraveRix.Droid.Utils
{
    public class ZipUtils
    {
        /// <summary>
        /// Copy buffer of 4 KiB used for each entry's contents.
        /// </summary>
        public const int BUFFER = 1024 * 4;

        /**
        * 解压Asset文件
        * @param pContext
        * @param pAssetName Asset文件名
        * @param pThemePkg 主题包名
        * @return
        */
        public static void UnZipTheme4Asset(Context pContext, String pAssetName, String pThemePkg)
        {
            // The output location is the private app directory named by pThemePkg.
            File outDir = pContext.GetDir(pThemePkg, FileCreationMode.Private);
            if (!outDir.Exists())
            {
                outDir.Mkdirs();
            }
            System.IO.Stream stream = null;
            try
            {
                stream = pContext.Assets.Open(pAssetName);
                UnZip4Stream(pContext, stream, pThemePkg);
            }
            catch (System.Exception)
            {
                // Any failure, including a missing asset, returns silently.
                return;
            }
        }
        /**
         * 解压输入流
         * @param pContext
         * @param pZipStream 输入流
         * @param pPkgName 解压出来的文件存放包名
         * @return
         */
        public static void UnZip4Stream(Context pContext, System.IO.Stream pZipStream, String pPkgName)
        {
            UnZip4Stream(pContext, pZipStream, pPkgName, null);
        }
        /**
         * 解压输入流
         * @param pContext
         * @param pZipStream 输入流
         * @param pPkgName 解压出来的文件存放包名
         * @param pThemeName 解压出来的文件存放文件名
         *
         * @return
         */
        public static void UnZip4Stream(Context pContext, System.IO.Stream pZipStream, String pPkgName, String pThemeName)
        {
            // A null stream or an empty package name does nothing; a null package name is not
            // checked here.
            if (pZipStream == null || pPkgName == "")
            {
                return;
            }


            File outDir = null;
            String path = pThemeName;

            if (path == null)
            {
                outDir = pContext.GetDir(pPkgName, FileCreationMode.Private);
            }
            else
            {
                // With a name given, files go into that subfolder of the private package
                // directory.
                outDir = new File(pContext.GetDir(pPkgName, FileCreationMode.Private), path);
            }

            ZipInputStream jarIs = null;
            if (!outDir.Exists())
            {
                outDir.Mkdirs();
            }
            string outPath = outDir.Path;

            try
            {
                jarIs = new ZipInputStream(pZipStream);

                byte[] buffer = new byte[BUFFER];
                int read = 0;
                ZipEntry ze = jarIs.NextEntry;
                while (ze != null)
                {
                    // Backslashes become '/' so entries written with Windows separators form
                    // nested folders rather than names containing '\'.
                    string entryName = ze.Name.Replace('\\', '/');
                    // Entries such as "../x" resolve outside the output folder; they are skipped
                    // and the loop moves to the next entry.
                    if (!IsWithinDir(outDir, new File(outPath + File.Separator + entryName)))
                    {
                        ze = jarIs.NextEntry;
                        continue;
                    }
                    if (ze.IsDirectory)
                    {
                        File folder = new File(outPath + File.Separator + entryName);
                        if (!folder.Exists())
                        {
                            folder.Mkdir();
                        }
                    }
                    else
                    {
                        // For "a/b/c.txt" this gives "a/b"; a top-level entry gives "", whose path
                        // is the output folder itself, which already exists.
                        string fileDir = System.IO.Path.GetDirectoryName(entryName);
                        if (!new File(outPath + File.Separator + fileDir).Exists())
                        {
                            string[] paths = fileDir.Split('/');
                            string folderTmp = outPath;
                            // Mkdir makes only one level, so each folder is built in turn: "a/b"
                            // creates outPath/a, then outPath/a/b.
                            for (int i = 0; i < paths.Length; i++)
                            {
                                String singPath = paths[i];
                                File folder = new File(folderTmp + File.Separator + singPath);
                                if (!folder.Exists())
                                {
                                    folder.Mkdir();
                                }
                                folderTmp = folderTmp + File.Separator + singPath;
                            }
                        }
                        File file = new File(outPath + File.Separator + entryName);
                        file.CreateNewFile();
                        FileOutputStream fout = new FileOutputStream(file);
                        // Read returns bytes from the current entry only and stops at its end, so
                        // each file gets just its own data.
                        while ((read = jarIs.Read(buffer)) > 0)
                        {
                            fout.Write(buffer, 0, read);
                        }
                        fout.Close();
                    }
                    ze = jarIs.NextEntry;
                }
            }
            catch (System.Exception e)
            {
                // An exception stops extraction; files already written stay on disk.
                System.Console.WriteLine("un zip **** exception:" + e);
                return;
            }
            finally
            {
                // Each close has its own try, so a failure closing the source stream does not stop
                // the zip stream from being closed.
                try
                {
                    if (pZipStream != null)
                    {
                        pZipStream.Close();
                    }
                }
                catch (System.IO.IOException ioe)
                {
                    System.Console.WriteLine("un zip ****close  exception:" + ioe);
                }
                try
                {
                    if (jarIs != null)
                    {
                        jarIs.CloseEntry();
                        jarIs.Close();
                    }
                }
                catch (System.IO.IOException ioe)
                {
                    System.Console.WriteLine("un zip ****close  exception:" + ioe);
                }
            }
            return;
        }

        private static bool IsWithinDir(File pDir, File pFile)
        {
            // Canonical paths resolve ".." segments and links before the paths are compared.
            string dirPath = pDir.CanonicalPath;
            string filePath = pFile.CanonicalPath;
            // Requiring the separator after the folder path stops a sibling such as ".../theme2"
            // from matching ".../theme"; the equality test accepts the folder itself.
            return filePath == dirPath || filePath.StartsWith(dirPath + File.Separator, StringComparison.Ordinal);
        }
    }
}
