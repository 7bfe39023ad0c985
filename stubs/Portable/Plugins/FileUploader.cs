// Stand-in for Plugin.FileUploader: a multipart/form-data POST of files, by path or as bytes, (and form fields) with HttpClient,
// reporting through FileUploadCompleted (2xx) or FileUploadError.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.FileUploader.Abstractions;

namespace Plugin.FileUploader.Abstractions
{
    public class FilePathItem
    {
        public FilePathItem(string fieldName, string path)
        {
            FieldName = fieldName;
            Path = path;
        }

        public string FieldName { get; }
        public string Path { get; }
    }

    public class FileBytesItem
    {
        public FileBytesItem(string fieldName, byte[] bytes, string name)
        {
            FieldName = fieldName;
            Bytes = bytes;
            Name = name;
        }

        public string FieldName { get; }
        public byte[] Bytes { get; }
        public string Name { get; }
    }

    public class FileUploadResponse : EventArgs
    {
        public FileUploadResponse(string message, int statusCode, string tag)
        {
            Message = message;
            StatusCode = statusCode;
            Tag = tag;
        }

        public string Message { get; }
        public int StatusCode { get; }
        public string Tag { get; }
    }

    /// <summary>
    /// Plugin.FileUploader's interface also has a FileUploadProgress event that reports bytes sent
    /// during an upload; this one has only the completed and error events, so callers here never
    /// get progress.
    /// </summary>
    public interface IFileUploader
    {
        event EventHandler<FileUploadResponse> FileUploadCompleted;
        event EventHandler<FileUploadResponse> FileUploadError;
        Task<FileUploadResponse> UploadFileAsync(string url, FilePathItem[] files, string tag, IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null);
        Task<FileUploadResponse> UploadFileAsync(string url, FileBytesItem[] files, string tag, IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null);
    }
}

namespace Plugin.FileUploader
{
    public class HttpFileUploader : IFileUploader
    {
        private static readonly HttpClient Client = new HttpClient();

        public event EventHandler<FileUploadResponse> FileUploadCompleted;
        public event EventHandler<FileUploadResponse> FileUploadError;

        public Task<FileUploadResponse> UploadFileAsync(string url, FilePathItem[] files, string tag, IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null) =>
            UploadFileAsync(url, Array.ConvertAll(files, f => new FileBytesItem(f.FieldName, File.ReadAllBytes(f.Path), Path.GetFileName(f.Path))), tag, headers, parameters, boundary);

        public async Task<FileUploadResponse> UploadFileAsync(string url, FileBytesItem[] files, string tag, IDictionary<string, string> headers = null, IDictionary<string, string> parameters = null, string boundary = null)
        {
            using (var content = boundary == null ? new MultipartFormDataContent() : new MultipartFormDataContent(boundary))
            using (var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content })
            {
                foreach (var field in parameters ?? new Dictionary<string, string>())
                    content.Add(new StringContent(field.Value), field.Key);
                foreach (var file in files)
                    content.Add(new ByteArrayContent(file.Bytes), file.FieldName, file.Name);
                foreach (var header in headers ?? new Dictionary<string, string>())
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using (var response = await Client.SendAsync(request))
                {
                    var result = new FileUploadResponse(await response.Content.ReadAsStringAsync(), (int)response.StatusCode, tag);
                    (response.IsSuccessStatusCode ? FileUploadCompleted : FileUploadError)?.Invoke(this, result);
                    return result;
                }
            }
        }
    }

    public static class CrossFileUploader
    {
        public static IFileUploader Current { get; } = new HttpFileUploader();
    }
}
