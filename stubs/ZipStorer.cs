// Stand-in for the ZipStorer library, which the package registry does not serve: only the members
// the program calls, handing the work to the framework's ZipArchive. Comments are not stored.
using System.Collections.Generic;

namespace System.IO.Compression
{
    /// <summary>
    /// Creates, lists and extracts ZIP files
    /// </summary>
    public class ZipStorer : IDisposable
    {
        /// <summary>
        /// Compression method of an entry
        /// </summary>
        public enum Compression
        {
            Deflate
        }

        /// <summary>
        /// An entry of the archive
        /// </summary>
        public class ZipFileEntry
        {
            public string FilenameInZip;

            internal ZipArchiveEntry Entry;
        }

        private readonly ZipArchive archive;

        private ZipStorer(string filename, FileMode fileMode, ZipArchiveMode zipMode)
        {
            archive = new ZipArchive(new FileStream(filename, fileMode), zipMode);
        }

        /// <summary>
        /// Creates a new ZIP file
        /// </summary>
        /// <param name="filename">Path of the new file</param>
        /// <param name="comment">Comment of the archive (not stored)</param>
        public static ZipStorer Create(string filename, string comment)
        {
            return new ZipStorer(filename, FileMode.Create, ZipArchiveMode.Create);
        }

        /// <summary>
        /// Opens an existing ZIP file
        /// </summary>
        /// <param name="filename">Path of the file</param>
        /// <param name="access">Read, or ReadWrite to add entries</param>
        public static ZipStorer Open(string filename, FileAccess access)
        {
            if (access == FileAccess.Read)
                return new ZipStorer(filename, FileMode.Open, ZipArchiveMode.Read);
            return new ZipStorer(filename, FileMode.Open, ZipArchiveMode.Update);
        }

        /// <summary>
        /// Adds a file to the archive
        /// </summary>
        /// <param name="method">Compression method</param>
        /// <param name="pathname">Path of the file to add</param>
        /// <param name="filenameInZip">Name of the entry; separators become '/', leading ones are dropped</param>
        /// <param name="comment">Comment of the entry (not stored)</param>
        public void AddFile(Compression method, string pathname, string filenameInZip, string comment)
        {
            ZipArchiveEntry entry = archive.CreateEntry(filenameInZip.Replace('\\', '/').TrimStart('/'), CompressionLevel.Optimal);
            entry.LastWriteTime = File.GetLastWriteTime(pathname);
            using (Stream source = File.OpenRead(pathname))
            using (Stream target = entry.Open())
            {
                source.CopyTo(target);
            }
        }

        /// <summary>
        /// Lists the entries of the archive
        /// </summary>
        public List<ZipFileEntry> ReadCentralDir()
        {
            List<ZipFileEntry> result = new List<ZipFileEntry>();
            foreach (ZipArchiveEntry e in archive.Entries)
                result.Add(new ZipFileEntry { FilenameInZip = e.FullName, Entry = e });
            return result;
        }

        /// <summary>
        /// Extracts an entry to a file, creating its folder and overwriting the file
        /// </summary>
        /// <param name="zfe">Entry to extract</param>
        /// <param name="filename">Path of the target file</param>
        public void ExtractFile(ZipFileEntry zfe, string filename)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            using (Stream source = zfe.Entry.Open())
            using (Stream target = new FileStream(filename, FileMode.Create))
            {
                source.CopyTo(target);
            }
        }

        /// <summary>
        /// Closes the archive, writing it out when it was created
        /// </summary>
        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
