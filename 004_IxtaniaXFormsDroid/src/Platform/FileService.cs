/*
 * Stores and loads whole files in an app-private directory named by directoryName, using Java file
 * streams. Write copies the entire input stream into memory first and reports success as a bool.
 * Read loads the whole file into a MemoryStream.
 */
using Android.Content;
using Java.IO;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Platform.FileService))]
namespace Ixtania.XForms.Droid.Platform
{
    public class FileService : Data.Interfaces.Platform.IFileService
    {
        /// <summary>
        /// Returns false when a Java exception occurs while opening or writing. The finally flushes
        /// and closes the stream if it was opened, and an existing file of that name is
        /// overwritten.
        /// </summary>
        public async Task<bool> Write(Stream stream, string directoryName, string fileName)
        {
            var file = new Java.IO.File(Forms.Context.GetDir(directoryName, FileCreationMode.Private), fileName);
            
            FileOutputStream fos = null;
            try
            {
                fos = new FileOutputStream(file);
                await fos.WriteAsync(GetBytes(stream));
            }
            catch (Java.Lang.Exception e)
            {
                return false;
            }
            finally
            {
                fos?.Flush();
                fos?.Close();
            }
            return true;
        }

        public async Task<Stream> Read(string directoryName, string fileName)
        {
            try
            {
                var fileAddress = new Java.IO.File(Forms.Context.GetDir(directoryName, FileCreationMode.Private), fileName);
                // The buffer is sized from the file length, cast to int, and filled by one
                // ReadAsync call. A missing file surfaces as System.IO.FileNotFoundException.
                var bFile = new byte[(int)fileAddress.Length()];
                var input = new FileInputStream(fileAddress);
                await input.ReadAsync(bFile);
                input.Close();
                return new MemoryStream(bFile);
            }
            catch (Java.IO.FileNotFoundException)
            {
                throw new System.IO.FileNotFoundException("File not found.");
            }
        }

        /// <summary>
        /// Copies from the stream's current position to its end.
        /// </summary>
        byte[] GetBytes(Stream input)
        {
            var ms = new MemoryStream();
            input.CopyTo(ms);
            return ms.ToArray();
        }
    }
}
