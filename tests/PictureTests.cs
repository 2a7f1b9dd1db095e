/*
 * Exercises DownloadImageAsync, SaveBase64Async and the image helpers against the shared app's
 * service provider, so files land in the fixture's temporary web root. Saved opens a stored
 * picture by appending the returned path, which begins with a slash, to WebRoot. Each test
 * disposes the opened image so the file isn't held open.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace VelraTro.IoT.Client.Tests;

/// <summary>
/// Pictures stored under the web root, and the picture helpers.
/// </summary>
[Collection("cap")]
public class PictureTests
{
    private readonly CapApp app;
    private readonly IServiceProvider services;

    public PictureTests(CapApp app)
    {
        this.app = app;
        services = app.App.Services;
    }

    /// <summary>
    /// Builds a data URI in the form Base64UriPattern accepts; the type defaults to image/png.
    /// </summary>
    private static string DataUri(byte[] bytes, string contentType = "image/png") => $"data:{contentType};base64,{Convert.ToBase64String(bytes)}";

    private Image Saved(string path) => Image.FromFile(app.WebRoot + path);

    [Fact]
    public async Task DownloadSavesADataUriUnderTheWebRoot()
    {
        Assert.Equal("/pictures/a.png", await services.DownloadImageAsync(DataUri(app.Png), "/pictures/a.png"));

        using Image saved = Saved("/pictures/a.png");
        // The PNG bytes are stored as a PNG of the same 40×20 size.
        Assert.Equal((ImageFormat.Png, new Size(40, 20)), (saved.RawFormat, saved.Size));
    }

    [Fact]
    public async Task DownloadFetchesAnHttpAddressThroughTheImageClient()
    {
        // The image endpoint answers 503 before each success, so this passes only through the
        // IoTImage client's retry.
        Assert.Equal("/pictures/b.jpg", await services.DownloadImageAsync(app.ImageUrl, "/pictures/b.jpg"));

        using Image saved = Saved("/pictures/b.jpg");
        // The server sends PNG bytes, but the .jpg target makes the saved file a JPEG.
        Assert.Equal(ImageFormat.Jpeg, saved.RawFormat);
        // A path without an extension takes the address's, without its query.
        Assert.Equal("/pictures/i.png", await services.DownloadImageAsync(app.ImageUrl + "?v=1", "/pictures/i"));
    }

    [Fact]
    public async Task DownloadZoomsToTheGivenSize()
    {
        // The zero height is derived from the ratio: 40×20 zoomed to width 20 gives 20×10.
        await services.DownloadImageAsync(DataUri(app.Png), "/pictures/c.png", size: new Size(20, 0));

        using Image saved = Saved("/pictures/c.png");
        Assert.Equal(new Size(20, 10), saved.Size);
    }

    [Fact]
    public async Task DownloadWritesOtherBytesAsTheyAre()
    {
        byte[] text = Encoding.UTF8.GetBytes("not a picture");

        Assert.Equal("/files/d.txt", await services.DownloadImageAsync(DataUri(text, "text/plain"), "/files/d.txt"));
        // Neither text/plain nor .txt marks a picture, so the bytes are written unchanged.
        Assert.Equal(text, File.ReadAllBytes(app.WebRoot + "/files/d.txt"));
    }

    [Fact]
    public async Task DownloadRefusesAPathOutsideTheWebRootAndSkipsABlankAddress()
    {
        // The leading /.. resolves above the web root, so GetWebRootFile throws before anything is
        // written.
        await Assert.ThrowsAsync<UnauthorizedAccessException>(() => services.DownloadImageAsync(DataUri(app.Png), "/../outside.png"));
        // A whitespace-only address returns the empty string and saves nothing.
        Assert.Equal("", await services.DownloadImageAsync(" ", "/pictures/e.png"));
    }

    [Fact]
    public async Task SaveBase64SavesADataUriAndReturnsAnythingElseAsItIs()
    {
        Assert.Equal("/pictures/f.png", await services.SaveBase64Async(DataUri(app.Png), "/pictures/f.png"));
        Assert.True(File.Exists(app.WebRoot + "/pictures/f.png"));
        // A path without an extension takes .png from the data URI's type.
        Assert.Equal("/pictures/j.png", await services.SaveBase64Async(DataUri(app.Png), "/pictures/j"));
        // Not a data URI, so the address itself comes back and no file is written.
        Assert.Equal("http://127.0.0.1/g.png", await services.SaveBase64Async("http://127.0.0.1/g.png", "/pictures/g.png"));
    }

    [Theory]
    [InlineData(20, 0, 20, 10, 20, 10)]
    [InlineData(0, 10, 20, 10, 20, 10)]
    [InlineData(10, 10, 10, 5, 10, 10)]
    public void ZoomKeepsTheRatioAndCropFillsTheTarget(int width, int height, int zoomWidth, int zoomHeight, int cropWidth, int cropHeight)
    {
        using Image zoomed = CapApp.MakeImage(40, 20).Zoom(new Size(width, height));
        using Image cropped = CapApp.MakeImage(40, 20).Crop(new Size(width, height));

        // Zoom fits inside the target keeping the ratio, so 10×10 gives 10×5; Crop fills the
        // target, giving 10×10. With one zero side both give 20×10.
        Assert.Equal(new Size(zoomWidth, zoomHeight), zoomed.Size);
        Assert.Equal(new Size(cropWidth, cropHeight), cropped.Size);
    }

    [Theory]
    [InlineData("h.jpg", 0xFF, 0xD8)]
    [InlineData("h.xyz", 0x89, 0x50)]
    public void SaveToFileWritesTheFormatItsExtensionNames(string name, byte first, byte second)
    {
        string file = Path.Combine(app.WebRoot, name);
        using Image image = CapApp.MakeImage(40, 20);

        Assert.True(image.SaveToFile(file));
        // The first two bytes are the JPEG start marker for .jpg, and the start of the PNG
        // signature for the unknown .xyz.
        Assert.Equal(new[] { first, second }, File.ReadAllBytes(file)[..2]);
    }
}
