// Stands in for Java.Util.Zip (Mono.Android): a zip read entry by entry, handed on to
// System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Java.Util.Zip
{
    public class ZipEntry : Java.Lang.Object
    {
        internal ZipEntry(string pName)
        {
            Name = pName;
        }

        public string Name { get; }

        public bool IsDirectory => Name.EndsWith("/");
    }

    public class ZipInputStream : Java.Lang.Object
    {
        private readonly ZipArchive mvArchive;
        private readonly IEnumerator<ZipArchiveEntry> mvEntries;
        private Stream mvEntryStream;

        public ZipInputStream(Stream pStream)
        {
            // ZipArchive locates entries through the archive's central directory. java.util.zip's
            // ZipInputStream instead reads each local header in order as the stream goes.
            mvArchive = new ZipArchive(pStream, ZipArchiveMode.Read, true);
            mvEntries = mvArchive.Entries.GetEnumerator();
        }

        public ZipEntry NextEntry
        {
            get
            {
                CloseEntry();
                if (!mvEntries.MoveNext())
                {
                    return null;
                }
                ZipArchiveEntry lvEntry = mvEntries.Current;
                if (!lvEntry.FullName.EndsWith("/"))
                {
                    mvEntryStream = lvEntry.Open();
                }
                return new ZipEntry(lvEntry.FullName);
            }
        }

        /// <summary>
        /// Reads the current entry; -1 at its end, as java.util.zip does.
        /// </summary>
        public int Read(byte[] pBuffer)
        {
            if (mvEntryStream == null)
            {
                return -1;
            }
            int lvRead = mvEntryStream.Read(pBuffer, 0, pBuffer.Length);
            return lvRead == 0 ? -1 : lvRead;
        }

        public void CloseEntry()
        {
            mvEntryStream?.Dispose();
            mvEntryStream = null;
        }

        public void Close()
        {
            CloseEntry();
            mvArchive.Dispose();
        }
    }
}
