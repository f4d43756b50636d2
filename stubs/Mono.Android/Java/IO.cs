// Stand-in for Mono.Android's Java.IO: File, InputStream, FileInputStream, ByteArrayOutputStream over System.IO.
using System;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        public File(string path) { Path = path; }
        public File(File dir, string name) : this(System.IO.Path.Combine(dir.Path, name)) { }

        public string Path { get; private set; }
        public string AbsolutePath { get { return System.IO.Path.GetFullPath(Path); } }

        public bool Exists() { return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path); }
        public bool Mkdirs()
        {
            if (Exists()) return false;
            // A directory that cannot be made throws an IO exception here, where
            // java.io.File.mkdirs returns false.
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() { return Path; }
    }

    public abstract class InputStream : Java.Lang.Object
    {
        public abstract int Read(byte[] buffer);
        public virtual void Close() { }
    }

    public class FileInputStream : InputStream
    {
        readonly System.IO.Stream _stream;

        public FileInputStream(File file) { _stream = System.IO.File.OpenRead(file.Path); }

        public override int Read(byte[] buffer)
        {
            int n = _stream.Read(buffer, 0, buffer.Length);
            return n == 0 ? -1 : n;
        }

        public override void Close() { _stream.Dispose(); }

        protected override void Dispose(bool disposing) { _stream.Dispose(); }
    }

    public class ByteArrayOutputStream : Java.Lang.Object
    {
        readonly System.IO.MemoryStream _stream = new System.IO.MemoryStream();

        public void Write(byte[] buffer, int offset, int count) { _stream.Write(buffer, offset, count); }
        public byte[] ToByteArray() { return _stream.ToArray(); }
        public void Flush() { }
        public void Close() { }
    }
}
