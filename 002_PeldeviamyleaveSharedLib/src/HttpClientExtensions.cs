/*
 * Adds a PatchAsync extension to HttpClient that sends the given content to a URI with the PATCH
 * method. The returned task completes with the response, and nothing here checks its status code.
 */
using System.Net.Http;
using System.Threading.Tasks;


namespace Peldevia.myleave.SharedLib
{
    public static class HttpClientExtensions
	{
		public static Task<HttpResponseMessage> PatchAsync<T>(this HttpClient client, System.Uri requestUri, T value)
			where T : HttpContent
		{
			var request = new HttpRequestMessage(new HttpMethod("PATCH"), requestUri)
			{
				Content = value
			};

			return client.SendAsync(request);
		}
	}
}
