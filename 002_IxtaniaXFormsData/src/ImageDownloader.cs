using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Platform;
using System.IO;

namespace Ixtania.XForms.Data
{
		/// <summary>
		/// Image Downloader service class.
		/// </summary>
		public class ImageDownloader
		{
				/// <summary>
				/// Downloads the image and writes it to a file.
				/// </summary>
				/// <returns>The image.</returns>
				/// <param name="url">URL.</param>
				public async Task DownloadImage (string url, string directory, string fileName)
				{

						// Uses the shared client, so a redirect is not followed. A 3xx answer then
						// fails EnsureSuccessStatusCode.
						HttpClient hc = Xamarin.Forms.DependencyService.Get<IHttpClientFactory> ().Default ();

						using HttpResponseMessage http = await hc.GetAsync (url);
						// An error answer raises HttpRequestException instead of being written.
						http.EnsureSuccessStatusCode ();
						using Stream stream = (await http.Content.ReadAsStreamAsync ());

						// The using declarations keep the response and stream open until Write
						// completes.
						await Xamarin.Forms.DependencyService.Get<IFileService> ().Write (stream, directory, fileName);
				}
		}
}
