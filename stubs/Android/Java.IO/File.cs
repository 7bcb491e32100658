// Stands in for Java.IO (Mono.Android): java.io.File and the file streams, over System.IO.
using System.IO;

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string pMessage) : base(pMessage)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string pMessage) : base(pMessage)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        private readonly string mvPath;

        public File(string pPath)
        {
            mvPath = pPath;
        }

        public File(File pParent, string pChild)
        {
            mvPath = pParent.Path.TrimEnd('/') + Separator + pChild;
        }

        public string Path => mvPath;

        /// <summary>
        /// GetFullPath also folds "." and ".." segments, whereas Java's getAbsolutePath only
        /// prefixes the working directory and leaves them as written.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(mvPath);

        /// <summary>
        /// This stub only normalizes the full path and trims a trailing slash; Java's
        /// getCanonicalPath also resolves symbolic links.
        /// </summary>
        public string CanonicalPath => System.IO.Path.GetFullPath(mvPath).TrimEnd('/');

        public File ParentFile
        {
            get
            {
                string lvParent = System.IO.Path.GetDirectoryName(mvPath.TrimEnd('/'));
                return string.IsNullOrEmpty(lvParent) ? null : new File(lvParent);
            }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(mvPath) || Directory.Exists(mvPath);
        }

        public bool Mkdir()
        {
            File lvParent = ParentFile;
            if (Exists() || (lvParent != null && !lvParent.Exists()))
            {
                return false;
            }
            Directory.CreateDirectory(mvPath);
            return true;
        }

        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            Directory.CreateDirectory(mvPath);
            return true;
        }

        public bool CreateNewFile()
        {
            if (Exists())
            {
                return false;
            }
            try
            {
                System.IO.File.Create(mvPath).Dispose();
            }
            catch (DirectoryNotFoundException e)
            {
                throw new IOException(e.Message);
            }
            return true;
        }

        public override string ToString()
        {
            return mvPath;
        }
    }

    public class InputStream : Java.Lang.Object
    {
    }

    public class OutputStream : Java.Lang.Object
    {
    }

    public class FileInputStream : InputStream
    {
        private readonly Stream mvStream;

        public FileInputStream(File pFile)
        {
            if (!System.IO.File.Exists(pFile.Path))
            {
                throw new FileNotFoundException(pFile.Path);
            }
            mvStream = System.IO.File.OpenRead(pFile.Path);
        }

        public void Close()
        {
            mvStream.Dispose();
        }
    }

    public class FileOutputStream : OutputStream
    {
        private readonly Stream mvStream;

        public FileOutputStream(File pFile)
        {
            try
            {
                mvStream = System.IO.File.Create(pFile.Path);
            }
            catch (System.Exception e) when (e is DirectoryNotFoundException || e is System.UnauthorizedAccessException)
            {
                throw new FileNotFoundException(pFile.Path);
            }
        }

        public void Write(byte[] pBuffer, int pOffset, int pCount)
        {
            mvStream.Write(pBuffer, pOffset, pCount);
        }

        public void Close()
        {
            mvStream.Dispose();
        }
    }
}
