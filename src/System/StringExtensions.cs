using Microsoft.AspNetCore.StaticFiles;

namespace System;

/// <summary>
/// string 扩展
/// </summary>
public static class StringExtensions
{
    private static readonly FileExtensionContentTypeProvider contentTypeProvider = new FileExtensionContentTypeProvider();

    /// <summary>
    /// Null or blank.
    /// </summary>
    public static bool IsEmpty(this string value)
    {
        return string.IsNullOrWhiteSpace(value);
    }

    /// <summary>
    /// The MIME type of a file extension, such as ".jpg"; empty when unknown.
    /// </summary>
    public static string ContentType(this string extension)
    {
        return contentTypeProvider.TryGetContentType(extension ?? string.Empty, out string contentType) ? contentType : string.Empty;
    }
}
