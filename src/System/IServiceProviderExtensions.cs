/*
 * Stores a picture or other file, given as a base64 data URI or, in DownloadImageAsync, an HTTP
 * address, under the host's web root and returns the relative path it was written to. Both public
 * methods decode or fetch the bytes and add an extension to a path that lacks one through
 * GetExtension. GetWebRootFile then resolves the path inside the web root. Whether the content is
 * a picture is decided from the caller's flag, the content type or the file extension. Pictures go
 * through the image helpers, optionally zoomed, and anything those helpers don't save is written
 * as raw bytes.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace System
{
    /// <summary>
    /// IServiceProvider 扩展
    /// </summary>
    public static class IServiceProviderExtensions
    {
        /// <summary>
        /// Matches a whole data URI: a lowercase type/subtype, then base64 whose length is a
        /// multiple of four, with at least one group and = or == padding only at the end. A type
        /// carrying parameters or uppercase letters does not match.
        /// </summary>
        private const string Base64UriPattern = @"^data:(?<contentType>[a-z]+\/[a-z0-9-+.]+);base64,(?<base64>([A-Za-z0-9+/]{4})*([A-Za-z0-9+/]{4}|[A-Za-z0-9+/]{3}=|[A-Za-z0-9+/]{2}==))$";

        /// <summary>
        /// Joins relativeUri onto the web root, which is the current directory when the root is
        /// null or empty, and returns the resolved file, refusing anything that resolves outside
        /// the root.
        /// </summary>
        private static FileInfo GetWebRootFile(string webRootPath, string relativeUri)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(webRootPath) ? "." : webRootPath);
            // Leading slashes are trimmed so Path.Combine doesn't treat the path as rooted and
            // drop the web root; GetFullPath then collapses any .. segments. Example: root
            // /srv/www and /../outside.png give /srv/outside.png, which the check below rejects.
            string fullName = Path.GetFullPath(Path.Combine(root, relativeUri.TrimStart('/', '\\')));
            // The prefix ends in a separator so a sibling such as /srv/www2 doesn't pass as inside
            // /srv/www; the comparison is ordinal.
            string rootPrefix = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            if (!fullName.StartsWith(rootPrefix, StringComparison.Ordinal))
                throw new UnauthorizedAccessException("路径超出站点根目录：" + relativeUri);
            return new FileInfo(fullName);
        }

        /// <summary>
        /// 文件扩展名：Base64 数据取其内容类型对应的扩展名，远程路径取去掉查询串后的扩展名
        /// </summary>
        private static string GetExtension(string absoluteUri, string contentType)
        {
            // Example: an empty type and an address ending in image.png?v=1 give .png; an address
            // without an extension gives an empty string.
            return string.IsNullOrWhiteSpace(contentType) ? Path.GetExtension(absoluteUri.Split('?', '#')[0]) : contentType.Extension();
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <remarks>返回相对路径</remarks>
        /// <param name="provider">IServiceProvider</param>
        /// <param name="absoluteUri">远程路径或Base64编码数据</param>
        /// <param name="relativeUri">本地相对路径</param>
        /// <param name="isImage">是否图片</param>
        /// <param name="size">图片大小</param>
        /// <returns></returns>
        public static async Task<string> DownloadImageAsync(this IServiceProvider provider, string absoluteUri, string relativeUri, bool isImage = false, Size? size = null)
        {
            //构造返回值
            string result = string.Empty;
            byte[] bytes = null;

            // Null, empty or whitespace input returns the empty string without touching the file
            // system.
            if (string.IsNullOrWhiteSpace(absoluteUri)) return result;

            absoluteUri = absoluteUri.Trim();
            string contentType = string.Empty;

            // A matching data URI is decoded here; anything else is treated as an address and
            // fetched over HTTP.
            Match m = Regex.Match(absoluteUri, Base64UriPattern);
            if (m.Success)
            {
                // Data URI
                contentType = m.Groups["contentType"].Value;
                string base64String = m.Groups["base64"].Value;
                if (!string.IsNullOrWhiteSpace(base64String))
                {
                    bytes = Convert.FromBase64String(base64String);
                }
            }
            else
            {
                // The named IoTImage client comes from IHttpClientFactory; GetByteArrayAsync
                // throws HttpRequestException on a non-success status, so a failed fetch
                // propagates and nothing is written.
                IHttpClientFactory factory = provider.GetRequiredService<IHttpClientFactory>();
                using HttpClient client = factory.CreateClient("IoTImage");
                bytes = await client.GetByteArrayAsync(absoluteUri);
            }

            // An empty payload writes no file and leaves the result empty.
            if (bytes != null && bytes.Length != 0)
            {
                IHostingEnvironment env = provider.GetRequiredService<IHostingEnvironment>();
                // Only a path with no dot at all gets an extension. Example: /pictures/i with an
                // address ending in image.png?v=1 becomes /pictures/i.png, and that new path is
                // what the method returns.
                if (relativeUri.LastIndexOf('.') == -1)
                    relativeUri = Path.Combine(Path.GetDirectoryName(relativeUri), Path.GetFileNameWithoutExtension(relativeUri) + GetExtension(absoluteUri, contentType));

                // Throws UnauthorizedAccessException before anything is created when the path
                // would leave the web root.
                FileInfo file = GetWebRootFile(env.WebRootPath, relativeUri);
                if (!file.Directory.Exists) file.Directory.Create();
                // Detection runs in order: the caller's isImage, then the data URI's type or the
                // type derived from the address's extension, then the target file's extension; any
                // content type starting with image/, in any case, marks a picture.
                if (!isImage)
                {
                    if (string.IsNullOrWhiteSpace(contentType))
                    {
                        contentType = GetExtension(absoluteUri, contentType).ContentType();
                    }

                    if (contentType.HasVal() && contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                    {
                        isImage = true;
                    }
                }
                if (!isImage)
                {
                    // This last check uses the final file name, so bytes saved to a picture
                    // extension are handed to the image helpers whatever their source type.
                    contentType = file.Extension.ContentType();

                    if (contentType.HasVal() && contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                    {
                        isImage = true;
                    }
                }

                bool isDone = false;
                if (isImage)
                {
                    // A null size or Size.Empty (0×0) skips resizing; any other size goes to Zoom
                    // with true.
                    if (size.HasValue && !size.Equals(Size.Empty))
                    {
                        using Image img = ImageExtensions.Zoom(bytes, size.Value, true);
                        isDone = img.SaveToFile(file.FullName);
                    }
                    else
                    {
                        isDone = bytes.SaveImage(file.FullName);
                    }
                }

                // Runs when the content isn't a picture or the image helper returned false;
                // WriteAllBytesAsync creates or overwrites the file.
                if (!isDone) await File.WriteAllBytesAsync(file.FullName, bytes);
                // Returns the relative path, including any added extension, not the resolved full
                // path.
                result = relativeUri;
            }

            return result;
        }

        /// <summary>
        /// 图片等资源文件 Base64 保存
        /// </summary>
        /// <remarks>返回相对路径</remarks>
        /// <param name="provider">IServiceProvider</param>
        /// <param name="absoluteUri">Base64编码数据</param>
        /// <param name="relativeUri">本地相对路径</param>
        /// <param name="size">图片大小</param>
        /// <returns></returns>
        public static async Task<string> SaveBase64Async(this IServiceProvider provider, string absoluteUri, string relativeUri, Size? size = null)
        {
            //构造返回值
            string contentType = string.Empty;

            // Only data URIs are saved; any other string, such as an HTTP address, comes back
            // unchanged. A null input throws ArgumentNullException from Regex.Match.
            Match m = Regex.Match(absoluteUri, Base64UriPattern);
            if (m.Success)
            {
                byte[] bytes = null;

                // Data URI
                contentType = m.Groups["contentType"].Value;
                string base64String = m.Groups["base64"].Value;
                if (!string.IsNullOrWhiteSpace(base64String))
                {
                    bytes = Convert.FromBase64String(base64String);
                }

                if (bytes != null && bytes.Length != 0)
                {
                    bool isImage = false;
                    IHostingEnvironment env = provider.GetRequiredService<IHostingEnvironment>();
                    // From here on, the extension, path, detection and save steps are the same as
                    // in DownloadImageAsync, starting from isImage false.
                    if (relativeUri.LastIndexOf('.') == -1)
                        relativeUri = Path.Combine(Path.GetDirectoryName(relativeUri), Path.GetFileNameWithoutExtension(relativeUri) + GetExtension(absoluteUri, contentType));

                    FileInfo file = GetWebRootFile(env.WebRootPath, relativeUri);
                    if (!file.Directory.Exists) file.Directory.Create();

                    if (!isImage)
                    {
                        if (string.IsNullOrWhiteSpace(contentType))
                        {
                            contentType = GetExtension(absoluteUri, contentType).ContentType();
                        }

                        if (contentType.HasVal() && contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                        {
                            isImage = true;
                        }
                    }
                    if (!isImage)
                    {
                        contentType = file.Extension.ContentType();

                        if (contentType.HasVal() && contentType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                        {
                            isImage = true;
                        }
                    }

                    bool isDone = false;
                    if (isImage)
                    {
                        if (size.HasValue && !size.Equals(Size.Empty))
                        {
                            using Image img = ImageExtensions.Zoom(bytes, size.Value, true);
                            isDone = img.SaveToFile(file.FullName);
                        }
                        else
                        {
                            isDone = bytes.SaveImage(file.FullName);
                        }
                    }

                    if (!isDone) await File.WriteAllBytesAsync(file.FullName, bytes);
                    // On success the returned value is the relative path in place of the data URI.
                    absoluteUri = relativeUri;
                }
            }

            return absoluteUri;
        }
    }
}
