// Stand-in of the Java runtime types that the Android part uses: objects and exceptions, files over
// System.IO, UUIDs, the default locale and the JavaCast helper.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        /// <summary>
        /// This does nothing in this stub beyond calling Dispose(true); the Android binding also
        /// releases its handle to the Java peer object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message = null, System.Exception cause = null) : base(message, cause)
        {
        }
    }

    public class Exception : Throwable
    {
        public Exception(string message = null, System.Exception cause = null) : base(message, cause)
        {
        }
    }

    public class SecurityException : Exception
    {
        public SecurityException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message, System.Exception cause = null) : base(message, cause)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message, System.Exception cause = null) : base(message, cause)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child) : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public string Path { get; }

        /// <summary>
        /// The length in bytes, 0 when the file does not exist.
        /// </summary>
        public long Length()
        {
            return System.IO.File.Exists(Path) ? new FileInfo(Path).Length : 0;
        }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        protected Stream stream;

        public async Task WriteAsync(byte[] buffer)
        {
            try
            {
                await stream.WriteAsync(buffer, 0, buffer.Length);
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message, e);
            }
        }

        public void Flush()
        {
            stream.Flush();
        }

        public void Close()
        {
            stream.Dispose();
        }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(File file)
        {
            stream = Open(() => new FileStream(file.Path, FileMode.Create, FileAccess.Write));
        }

        internal static Stream Open(Func<Stream> open)
        {
            try
            {
                return open();
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException)
            {
                throw new FileNotFoundException(e.Message, e);
            }
        }
    }

    public abstract class InputStream : Java.Lang.Object
    {
        protected Stream stream;

        public async Task<int> ReadAsync(byte[] buffer)
        {
            int read = 0, count;
            while (read < buffer.Length && (count = await stream.ReadAsync(buffer, read, buffer.Length - read)) > 0)
            {
                read += count;
            }
            return read == 0 && buffer.Length > 0 ? -1 : read;
        }

        public void Close()
        {
            stream.Dispose();
        }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(File file)
        {
            stream = FileOutputStream.Open(() => new FileStream(file.Path, FileMode.Open, FileAccess.Read));
        }
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        private readonly long mostSigBits;
        private readonly long leastSigBits;

        public UUID(long mostSigBits, long leastSigBits)
        {
            this.mostSigBits = mostSigBits;
            this.leastSigBits = leastSigBits;
        }

        public override string ToString()
        {
            string hex = ((ulong)mostSigBits).ToString("x16") + ((ulong)leastSigBits).ToString("x16");
            return $"{hex.Substring(0, 8)}-{hex.Substring(8, 4)}-{hex.Substring(12, 4)}-{hex.Substring(16, 4)}-{hex.Substring(20)}";
        }
    }

    /// <summary>
    /// The device's locale, as language_COUNTRY, is the host's current culture.
    /// </summary>
    public class Locale : Java.Lang.Object
    {
        private readonly string name;

        private Locale(string name)
        {
            this.name = name;
        }

        public static Locale Default
        {
            get { return new Locale(CultureInfo.CurrentUICulture.Name.Replace('-', '_')); }
        }

        public override string ToString()
        {
            return name;
        }
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        /// <summary>
        /// This is a plain C# cast in this stub, so asking for a type the object does not already
        /// have throws InvalidCastException. The Android JavaCast can instead wrap the same Java
        /// object in another binding type.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// The app's resource ids are final here: no library resources are renumbered.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
