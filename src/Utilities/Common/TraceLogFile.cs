/*
 * Write-only Stream wrapper around one FileStream at a time: every read, seek, position set and
 * length change throws, and only Write decides when that FileStream is swapped for a new file.
 */
using System;
using System.IO;

namespace IBM.Data.Tools.Utilities.Common
{
    /// <summary>
    /// The trace log file. Once a write would take it past maxFileSize it starts over: in the
    /// same file, or with splitFiles in the next of maxNoFiles files (path, path.1, path.2, ...,
    /// then path again).
    /// </summary>
    internal class TraceLogFile : Stream
    {
        private string path;
        private long maxFileSize;
        private int maxNoFiles, fileNo;
        private bool splitFiles;
        private FileStream file;

        public TraceLogFile(string path, long maxFileSize, int maxNoFiles, FileMode mode, bool splitFiles)
        {
            this.path = path;
            this.maxFileSize = maxFileSize;
            // Clamped to at least one file so the modulo in Write never divides by zero; for
            // example maxNoFiles 3 gives fileNo 1, 2, 0, that is path.1, path.2, then path.
            this.maxNoFiles = Math.Max(maxNoFiles, 1);
            this.splitFiles = splitFiles;
            // FileShare.ReadWrite lets other readers open the log while it is being written.
            file = new FileStream(path, mode, FileAccess.Write, FileShare.ReadWrite);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // An empty file always takes the write, so one write larger than maxFileSize still
            // lands whole and that file goes past the cap.
            if (file.Length > 0 && file.Length + count > maxFileSize)
            {
                file.Dispose();
                if (splitFiles)
                    fileNo = (fileNo + 1) % maxNoFiles;
                // Without splitFiles fileNo stays 0, so FileMode.Create truncates path itself;
                // with it, Create also empties an earlier rotated file of the same number.
                file = new FileStream(fileNo == 0 ? path : path + "." + fileNo, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            }
            file.Write(buffer, offset, count);
        }

        public override void Flush() { file.Flush(); }
        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return file.Length; } }
        public override long Position { get { return file.Position; } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose closes the inner FileStream; finalization leaves it alone.
            if (disposing)
                file.Dispose();
            base.Dispose(disposing);
        }
    }
}
