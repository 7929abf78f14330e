/*
 * Declares async reads and writes of streams, addressed by directory and file name; Write reports
 * success as a bool.
 */
using System.Threading.Tasks;
using System.IO;

namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public interface IFileService
	{
        Task<bool> Write(Stream stream, string directory, string fileName);
        Task<Stream> Read(string directoryName, string fileName);
	}
}
