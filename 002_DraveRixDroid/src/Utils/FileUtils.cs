/*
 * Static helpers for storage and files on Android: free space on the data partition, a
 * human-readable size string, existence checks and creation of files with their parent folders,
 * and opening read streams. Each method is independent and shares no state. Failures are logged
 * and reported as -1, null or an uncreated File object rather than thrown, so callers must check
 * results.
 */
using System;
using Android.OS;
using Java.IO;
using Java.Text;

namespace DraveRix.Droid.Utils
{
    public class FileUtils
    {
        /**
        * 获取手机可用内存大小
        * @return  返回动态可用内存大小，单位byte
        */
        public static float GetAvailableInnernalMemorySize()
        {
            // Free space is measured on the partition holding the app data directory.
            String path = Android.OS.Environment.DataDirectory.Path;
            try
            {
                StatFs statFs = new StatFs(path);
                // Keeping the block count as float makes the product a float, so it cannot
                // overflow int: 2,000,000 blocks × 4096 bytes ≈ 8.2e9, past int's limit.
                float availableBlocks = statFs.AvailableBlocks;
                int blockSize = statFs.BlockSize;
                return availableBlocks * blockSize;
            }
            catch (System.Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
            // -1 marks failure, since a real size is never negative.
            return -1;
        }
        /*****
         * 提供功能： 将文件统计数据转换为 K或M
         */
        public static String ByteCountToDisplaySize(long pFileSize)
        {
            // Zero or negative sizes fall through and return "0.0B".
            String countString = "0.0B";
            if (pFileSize > 0)
            {
                DecimalFormat df = new DecimalFormat("0.0");
                // Integer division is nonzero only when the size is at least 1 GiB: 1610612736
                // bytes gives 1.5 and "1.5G", while 1073741824 formats as "1.0" and becomes "1G".
                if (pFileSize / (1024 * 1024 * 1024) > 0)
                {
                    float temp = pFileSize / (1024f * 1024f * 1024f);
                    String numString = df.Format(temp);
                    if (numString.EndsWith(".0"))
                    {
                        // When the one-decimal form ends in ".0", the whole part is shown without
                        // the decimal.
                        return (int)temp + "G";
                    }
                    return numString + "G";
                }
                else if (pFileSize / (1024 * 1024) > 0)
                {
                    float temp = pFileSize / (1024f * 1024f);
                    String numString = df.Format(temp);
                    if (numString.EndsWith(".0"))
                    {
                        return (int)temp + "M";
                    }
                    return numString + "M";
                }
                else if (pFileSize / (1024) > 0)
                {
                    // Kilobytes are truncated, not rounded: 1536 bytes gives "1K".
                    return (int)(pFileSize / (1024)) + "K";
                }
                else
                {
                    // Sizes from 1 to 1023 bytes reach here, where integer division yields 0 and
                    // the result is "0K".
                    countString = (int)(pFileSize / (1024)) + "K";
                }
            }
            return countString;
        }

        /**
         * 判断文件是否存在
         * @param pFilePathName
         * @return
         */
        public static Boolean ExistFile(String pFilePathName)
        {
            File file = new File(pFilePathName);
            return file.Exists();
        }

        /**
         * create file
         * @param pFilePathName
         * @return
         */
        public static File CreateFile(String pFilePathName)
        {
            File file = new File(pFilePathName);
            try
            {
                if (!file.Exists())
                {
                    // A null parent means the path has no directory component, so the file can be
                    // created directly.
                    if (file.ParentFile == null || file.ParentFile.Exists())
                    {
                        file.CreateNewFile();
                    }
                    else
                    {
                        // Mkdirs creates every missing ancestor; if it returns false, no file is
                        // created.
                        if (file.ParentFile.Mkdirs())
                        {
                            file.CreateNewFile();
                        }
                    }
                }
            }
            catch (Java.Lang.OutOfMemoryError e)
            {
                e.PrintStackTrace();
            }
            catch (Java.Lang.Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
            }
            // The File is returned whether or not creation succeeded, so callers should check
            // Exists.
            return file;
        }

        /**
         * 输出文件流
         */
        public static FileInputStream GetFileInputStream(String pFilePath)
        {
            // A null or empty path returns null instead of throwing.
            if (pFilePath == null || pFilePath == "")
            {
                return null;
            }
            try
            {
                // The caller owns the returned stream and must close it.
                return new FileInputStream(new File(pFilePath)); ;
            }
            catch (FileNotFoundException fe)
            {
                System.Console.WriteLine("File Utils invalid file:" + pFilePath + ":" + fe);
                return null;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("File Utils invalid file:" + pFilePath + ":" + e);
                return null;
            }
        }

        /**
         * 输出文件流
         */
        public static System.IO.Stream GetFileStream(String pFilePath)
        {
            if (pFilePath == null || pFilePath == "")
            {
                return null;
            }
            try
            {
                // OpenOrCreate creates an empty file when none exists, unlike GetFileInputStream,
                // which returns null for a missing file.
                return new System.IO.FileStream(pFilePath, System.IO.FileMode.OpenOrCreate);
            }
            catch (FileNotFoundException fe)
            {
                System.Console.WriteLine("File Utils invalid file:" + pFilePath + ":" + fe);
                return null;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("File Utils invalid file:" + pFilePath + ":" + e);
                return null;
            }
        }
    }
}
