using Microsoft.AspNetCore.StaticFiles;
using System.Linq;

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

    /// <summary>
    /// The file extension of a MIME type, such as ".png": its subtype where that maps back to it, else the first one listed; empty when unknown.
    /// </summary>
    internal static string Extension(this string contentType)
    {
        string extension = "." + contentType.Substring(contentType.IndexOf('/') + 1);
        if (extension.ContentType().Equals(contentType, StringComparison.OrdinalIgnoreCase)) return extension;
        return contentTypeProvider.Mappings.FirstOrDefault(_ => _.Value.Equals(contentType, StringComparison.OrdinalIgnoreCase)).Key ?? string.Empty;
    }
}
