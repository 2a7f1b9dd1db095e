/*
 * Extension methods for System.Drawing images: proportional scaling (Zoom), scaling with a centred
 * crop to an exact size (Crop), and encoding to files, streams or byte arrays. The byte and stream
 * overloads of Zoom and Crop decode an Image and call the Image overload. That overload draws onto
 * a new Bitmap and disposes its input once drawing succeeds, so callers must keep only the
 * returned image. The save methods choose a GDI+ encoder by matching its FormatDescription, either
 * to a name looked up from a file extension in a static table or to the text of an ImageFormat,
 * and pass the quality as an encoder parameter.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace System.Drawing
{
    /// <summary>
    /// 图片操作扩展方法
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// Fills the extension table once per process, before any member of the class is used. Keys
        /// are upper-case extensions without the dot, and values are the encoder FormatDescription
        /// names. The field has no initializer, so the table is created in the null branch.
        /// </summary>
        static ImageExtensions()
        {
            if (htExtensionFormatDescription == null || htExtensionFormatDescription.Count == 0)
            {
                if (htExtensionFormatDescription == null) htExtensionFormatDescription = new Hashtable();

                // Several extensions share one encoder name; DIB and RLE, for example, both
                // resolve to BMP.
                htExtensionFormatDescription.Add("BMP", "BMP");
                htExtensionFormatDescription.Add("DIB", "BMP");
                htExtensionFormatDescription.Add("RLE", "BMP");

                htExtensionFormatDescription.Add("JPG", "JPEG");
                htExtensionFormatDescription.Add("JPEG", "JPEG");
                htExtensionFormatDescription.Add("JPE", "JPEG");
                htExtensionFormatDescription.Add("JFIF", "JPEG");

                htExtensionFormatDescription.Add("GIF", "GIF");

                htExtensionFormatDescription.Add("TIF", "TIFF");
                htExtensionFormatDescription.Add("TIFF", "TIFF");

                htExtensionFormatDescription.Add("PNG", "PNG");
            }
        }

        #region 图片缩略
        /// <summary>
        /// 缩略图片
        /// </summary>
        /// <param name="bytes">原始图片</param>
        /// <param name="size">目标图片大小</param>
        /// <param name="isOnlyZoomOut">是否只缩小，如果原图比目标小的话</param>
        /// <returns></returns>
        public static Image Zoom(byte[] bytes, Size size, bool isOnlyZoomOut = false)
        {
            //原图可能原样返回，而图片在其生命周期内须保持其流打开，故不释放流
            MemoryStream buff = new MemoryStream(bytes);
            return Zoom(buff, size, isOnlyZoomOut);
        }

        /// <summary>
        /// 缩略图片
        /// </summary>
        /// <param name="stream">原始图片</param>
        /// <param name="size">目标图片大小</param>
        /// <param name="isOnlyZoomOut">是否只缩小，如果原图比目标小的话</param>
        /// <returns></returns>
        public static Image Zoom(Stream stream, Size size, bool isOnlyZoomOut = false)
        {
            // The decoded image reaches the caller only through the return value. If it is scaled,
            // it is disposed and replaced. Otherwise the same image object comes back, still
            // reading from this stream.
            return Image.FromStream(stream).Zoom(size, isOnlyZoomOut);
        }

        /// <summary>
        /// 缩略图片
        /// </summary>
        /// <param name="image">原始图片</param>
        /// <param name="size">目标图片大小</param>
        /// <param name="isOnlyZoomOut">是否只缩小，如果原图比目标小的话</param>
        /// <returns></returns>
        public static Image Zoom(this Image image, Size size, bool isOnlyZoomOut = false)
        {
            try
            {
                // With isOnlyZoomOut, an image that already fits both limits is returned untouched
                // and is not disposed.
                if (isOnlyZoomOut && image.Width <= size.Width && image.Height <= size.Height)
                {
                    //只缩小且原图不大于目标，无须计算直接返回原图
                    return image;
                }

                // The sizes are held as doubles so that the ratio divisions keep their fractions.
                // The originalWidth and originalHeight variables are then overwritten with the
                // output size.
                double maxWidth = size.Width;
                double maxHeight = size.Height;
                double originalWidth = image.Width;
                double originalHeight = image.Height;
                //如果新图的宽高都设为0，直接返回原图
                if (maxWidth <= 0d && maxHeight <= 0d) return image;

                // Declared outside the inner try, so the catch can dispose a bitmap that was only
                // partly drawn.
                Image newImage = null;

                //标记是否成功完成缩放
                bool result = false;
                try
                {
                    //1. 自动计算；已知图片的宽，定高，求图片裁剪宽
                    if (maxWidth <= 0d && maxHeight > 0d)
                    {
                        // Height-only target: the width follows the aspect ratio, so 800x600 to
                        // height 300 gives 400x300. With isOnlyZoomOut, an image already short
                        // enough leaves result false and is returned as is.
                        if (!isOnlyZoomOut || originalHeight > maxHeight)
                        {
                            originalHeight = maxHeight;
                            originalWidth = maxHeight * ((double)image.Width / image.Height);
                            maxWidth = originalWidth;
                            result = true;
                        }
                    }
                    //2. 自动计算；已知图片的高，定宽，求图片裁剪高
                    else if (maxWidth > 0d && maxHeight <= 0d)
                    {
                        // Width-only target, the mirror of the case above: 800x600 to width 200
                        // gives 200x150.
                        if (!isOnlyZoomOut || originalWidth > maxWidth)
                        {
                            originalWidth = maxWidth;
                            originalHeight = maxWidth * ((double)image.Height / image.Width);
                            maxHeight = originalHeight;
                            result = true;
                        }
                    }
                    //3. 直接缩放裁剪
                    else if (maxWidth > 0d && maxHeight > 0d)
                    {
                        //第一次计算：按目标面积及原图长宽比的高度
                        if (maxWidth / maxHeight <= originalWidth / originalHeight &&
                            (!isOnlyZoomOut || originalWidth > maxWidth))
                        {
                            // The original is at least as wide, relative to its height, as the
                            // box, so the width limits the size: 800x400 into 200x200 gives
                            // 200x100. Height must be computed before originalWidth is
                            // overwritten, because the formula reads the old width.
                            originalHeight = maxWidth * (originalHeight / originalWidth);
                            originalWidth = maxWidth;
                            result = true;
                        }
                        //第二次计算：按目标面积及原图长宽比的宽度
                        else if (!isOnlyZoomOut || originalHeight > maxHeight)
                        {
                            // Otherwise the height limits the size: 800x600 into 200x100 gives
                            // 133.33x100. The output always fits inside the box and may leave one
                            // side short of it.
                            originalWidth = maxHeight * (originalWidth / originalHeight);
                            originalHeight = maxHeight;
                            result = true;
                        }
                    }

                    //根据以上数据开始进行缩放处理
                    if (result)
                    {
                        // The int casts truncate, so 133.33 becomes 133. The whole source
                        // rectangle is drawn into this bitmap, so the picture is scaled, not cut.
                        newImage = new Bitmap((int)originalWidth, (int)originalHeight);
                        using (Graphics g = Graphics.FromImage(newImage))
                        {
                            //设置缩放处理高品质
                            g.CompositingQuality = CompositingQuality.HighQuality;
                            //设置图像内插值模式
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            //设置平滑模式：削边优化
                            g.SmoothingMode = SmoothingMode.HighQuality;
                            //设置背景色（透明）
                            g.Clear(Color.Transparent);
                            //画图
                            g.DrawImage(image, new Rectangle(new Point(0, 0), newImage.Size), new Rectangle(new Point(0, 0), image.Size), GraphicsUnit.Pixel);
                        }

                        // The source image is disposed only after drawing succeeds. From here on,
                        // the caller's original reference must not be used.
                        image.Dispose();
                        image = newImage;
                    }
                }
                catch(Exception exp)
                {
                    // On failure only the new bitmap is released. The input image stays undisposed
                    // and still belongs to the caller.
                    newImage?.Dispose();
                    throw exp;
                }
            }
            catch(Exception exp)
            {
                throw exp;
            }

            // Returns the new bitmap, or the input image itself when no branch set result.
            return image;
        }
        #endregion

        #region 图片裁剪
        /// <summary>
        /// 裁剪图片
        /// </summary>
        /// <param name="bytes">原始图片</param>
        /// <param name="size">目标图片大小</param>
        /// <returns></returns>
        public static Image Crop(byte[] bytes, Size size)
        {
            //原图可能原样返回，而图片在其生命周期内须保持其流打开，故不释放流
            MemoryStream buff = new MemoryStream(bytes);
            return Crop(buff, size);
        }

        /// <summary>
        /// 裁剪图片
        /// </summary>
        /// <param name="stream">原始图片</param>
        /// <param name="size">目标图片大小</param>
        /// <returns></returns>
        public static Image Crop(Stream stream, Size size)
        {
            // As with Zoom, the decoded image is disposed and replaced when a crop is drawn.
            return Image.FromStream(stream).Crop(size);
        }

        /// <summary>
        /// 裁剪图片
        /// </summary>
        /// <param name="image">原始图片</param>
        /// <param name="size">目标图片大小</param>
        /// <returns></returns>
        public static Image Crop(this Image image, Size size)
        {
            try
            {
                // Unlike Zoom, there is no zoom-out-only option, so images smaller than the target
                // are enlarged to fill it.
                double maxWidth = size.Width;
                double maxHeight = size.Height;
                double originalWidth = image.Width;
                double originalHeight = image.Height;
                //如果新图的宽高都设为0，直接返回原图
                if (maxWidth <= 0d && maxHeight <= 0d) return image;

                Image newImage = null;

                //标记是否成功完成缩放
                bool result = false;
                try
                {
                    //1. 自动计算；已知图片的宽，定高，求图片裁剪宽
                    if (maxWidth <= 0d && maxHeight > 0d)
                    {
                        // When only one side is given, the other follows the aspect ratio, and the
                        // target size is set to the scaled size. The bitmap then equals the scaled
                        // image, drawPos works out to 0,0, and nothing is cut off, which gives the
                        // same result as Zoom.
                        originalHeight = maxHeight;
                        originalWidth = maxHeight * ((double)image.Width / image.Height);
                        maxWidth = originalWidth;
                        result = true;
                    }
                    //2. 自动计算；已知图片的高，定宽，求图片裁剪高
                    else if (maxWidth > 0d && maxHeight <= 0d)
                    {
                        originalWidth = maxWidth;
                        originalHeight = maxWidth * ((double)image.Height / image.Width);
                        maxHeight = originalHeight;
                        result = true;
                    }
                    //3. 直接缩放裁剪
                    else if (maxWidth > 0d && maxHeight > 0d)
                    {
                        //第一次计算：按目标面积及原图长宽比的宽度
                        if (maxWidth / maxHeight <= originalWidth / originalHeight)
                        {
                            // The original is relatively wider than the box, so it is scaled to
                            // the box height and the extra width is cut. For 800x400 into 200x200,
                            // the scaled size is 400x200. This is the opposite choice to Zoom's
                            // first branch, so the box is filled rather than fitted.
                            originalWidth = maxHeight * (originalWidth / originalHeight);
                            originalHeight = maxHeight;
                            result = true;
                        }
                        else
                        {
                            // The original is relatively taller, so it is scaled to the box width
                            // and the extra height is cut. For 400x800 into 200x200, the scaled
                            // size is 200x400.
                            originalHeight = maxWidth * (originalHeight / originalWidth);
                            originalWidth = maxWidth;
                            result = true;
                        }
                    }

                    // 根据以上数据开始进行缩放处理
                    if (result)
                    {
                        // 绘图目标对象
                        newImage = new Bitmap((int)maxWidth, (int)maxHeight);
                        // 原图绘制起点坐标
                        Point drawPos = new Point(image.Width * ((int)originalWidth - newImage.Width) / ((int)originalWidth * 2), 
                                                  image.Height * ((int)originalHeight - newImage.Height) / ((int)originalHeight * 2));

                        // drawPos is the top-left corner of the centred source region, in source
                        // pixels, computed with integer arithmetic. For 800x400 into 200x200, X =
                        // 800*(400-200)/(400*2) = 200 and Y = 400*(200-200)/(200*2) = 0.
                        using (Graphics g = Graphics.FromImage(newImage))
                        {
                            //设置缩放处理高品质
                            g.CompositingQuality = CompositingQuality.HighQuality;
                            //设置图像内插值模式
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            //设置平滑模式：削边优化
                            g.SmoothingMode = SmoothingMode.HighQuality;
                            //设置背景色（透明）
                            g.Clear(Color.Transparent);

                            // The source rectangle trims drawPos from both sides, giving
                            // (800-2*200) by (400-2*0), that is, the central 400x400. That region
                            // is drawn scaled into the whole 200x200 bitmap.
                            g.DrawImage(image, new Rectangle(new Point(0, 0), newImage.Size),
                                new Rectangle(drawPos, new Size(image.Width - drawPos.X * 2, image.Height - drawPos.Y * 2)), GraphicsUnit.Pixel);
                        }

                        // As in Zoom, the input is disposed only once the crop has been drawn.
                        image.Dispose();
                        image = newImage;
                    }
                }
                catch(Exception exp)
                {
                    // If anything fails, the partial bitmap is released and the input image stays
                    // with the caller.
                    newImage?.Dispose();
                    throw exp;
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return image;
        }
        #endregion

        #region 将图片转换为流进行保存
        /// <summary>
        /// 将 bytes 直接输出为图片
        /// </summary>
        /// <param name="bytes">byte[] 数组</param>
        /// <param name="filename">输出文件名</param>
        /// <returns></returns>
        public static bool SaveImage(this byte[] bytes, string filename)
        {
            // Uses the highest quality value, 100.
            return bytes.SaveImage(filename, 100);
        }

        /// <summary>
        /// 将 bytes 直接输出为图片
        /// </summary>
        /// <param name="bytes">byte[] 数组</param>
        /// <param name="filename">输出文件名</param>
        /// <param name="quality">图片质量，默认100</param>
        /// <returns></returns>
        public static bool SaveImage(this byte[] bytes, string filename, int quality)
        {
            bool result = false;
            // The stream and the decoded image are both disposed when this method returns, so only
            // the written file remains.
            using (MemoryStream buff = new MemoryStream(bytes))
            {
                using Image img = Image.FromStream(buff);
                // The extension of filename chooses the output encoder, whatever format the bytes
                // were in.
                result = img.SaveToFile(filename, quality);
            }

            return result;
        }

        /// <summary>
        /// 将图片对象直接保存为文件
        /// </summary>
        /// <param name="img"></param>
        /// <param name="filename"></param>
        /// <param name="quality">图片质量，默认100</param>
        /// <returns></returns>
        public static bool SaveToFile(this Image img, string filename, int quality)
        {
            bool result = false;
            byte[] bytes = null;

            try
            {
                // Path.GetExtension keeps the dot, as in ".jpe", and FormatDescription strips it,
                // so ".jpe" maps to "JPEG". A missing or unknown extension falls back to "PNG".
                string extension = Path.GetExtension(filename);
                string extensionFormatDescription = extension.FormatDescription();

                using EncoderParameters ep = new EncoderParameters();
                using EncoderParameter qp = new EncoderParameter(Encoder.Quality, quality);
                // The quality value goes into the single slot that the parameterless
                // EncoderParameters constructor allocates.
                ep.Param[0] = qp;
                // The first encoder whose FormatDescription equals the looked-up name, ignoring
                // case, is chosen.
                ImageCodecInfo ici = ImageCodecInfo.GetImageEncoders().FirstOrDefault(_ => _ != null && _.FormatDescription != null &&
                        _.FormatDescription.Equals(extensionFormatDescription, StringComparison.OrdinalIgnoreCase));

                using MemoryStream stream = new MemoryStream();
                // The image is encoded into memory first, so the file is touched only after the
                // whole image has encoded.
                img.Save(stream, ici, ep);
                bytes = stream.ToArray();
            }
            finally
            {
                // This runs in finally. If encoding threw, bytes is still null, nothing is
                // written, and the exception continues after this block. An existing file is then
                // left as it was.
                if (bytes != null && bytes.Length != 0)
                {
                    File.WriteAllBytes(filename, bytes);
                    result = true;
                }
            }

            // True only when the file was actually written.
            return result;
        }

        /// <summary>
        /// 将图片对象直接保存为文件
        /// </summary>
        /// <param name="img"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool SaveToFile(this Image img, string filename)
        {
            return img.SaveToFile(filename, 100);
        }
        #endregion

        #region 将图片对象转换为流
        /// <summary>
        /// 保存为流
        /// </summary>
        /// <param name="img"></param>
        /// <param name="stream"></param>
        /// <param name="format"></param>
        /// <param name="quality"></param>
        public static void SaveToStream(this Image img, Stream stream, ImageFormat format, int quality)
        {
            using EncoderParameters ep = new EncoderParameters();
            using EncoderParameter qp = new EncoderParameter(Encoder.Quality, quality);
            ep.Param[0] = qp;
            // The encoder is chosen by comparing its FormatDescription with the text of the
            // ImageFormat, ignoring case.
            ImageCodecInfo ici = ImageCodecInfo.GetImageEncoders().FirstOrDefault(_ => _ != null && _.FormatDescription.Equals(format.ToString(), StringComparison.OrdinalIgnoreCase));
            // Writes at the stream's current position and leaves the stream open for the caller.
            img.Save(stream, ici, ep);
        }

        /// <summary>
        /// 保存为流
        /// </summary>
        /// <param name="img"></param>
        /// <param name="stream"></param>
        /// <param name="format"></param>
        public static void SaveToStream(this Image img, Stream stream, ImageFormat format)
        {
            img.SaveToStream(stream, format, 100);
        }

        /// <summary>
        /// 保存为文件
        /// </summary>
        /// <param name="img"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool SaveToStream(this Image img, string filename)
        {
            // Writes a file at quality 100, exactly like SaveToFile(filename).
            return img.SaveToFile(filename, 100);
        }
        #endregion

        #region 将图片对象转换为字节
        /// <summary>
        /// 将图像对象转换为流
        /// </summary>
        /// <param name="img"></param>
        /// <param name="format"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public static MemoryStream ToStream(this Image img, ImageFormat format, int quality)
        {
            // The caller owns the returned stream and must dispose it. It is returned as written,
            // without rewinding, so set Position before reading from it.
            MemoryStream stream = new MemoryStream();
            img.SaveToStream(stream, format, quality);
            return stream;
        }

        /// <summary>
        /// 将图像对象转换为流
        /// </summary>
        /// <param name="img"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static MemoryStream ToStream(this Image img, ImageFormat format)
        {
            return img.ToStream(format, 100);
        }

        /// <summary>
        /// 将图像对象转换为字节
        /// </summary>
        /// <param name="img"></param>
        /// <param name="format"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        public static byte[] ToBytes(this Image img, ImageFormat format, int quality)
        {
            byte[] bytes = null;
            using (MemoryStream stream = img.ToStream(format, quality))
            {
                // ToArray copies the whole buffer whatever the Position is, so no rewind is needed
                // here.
                bytes = stream.ToArray();
            }
            return bytes;
        }

        /// <summary>
        /// 将图像对象转换为字节
        /// </summary>
        /// <param name="img"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static byte[] ToBytes(this Image img, ImageFormat format)
        {
            return img.ToBytes(format, 100);
        }
        #endregion

        #region 根据文件名获取 ImageFormat
        /// <summary>
        /// Maps each upper-case extension to an encoder FormatDescription. It is filled in the
        /// static constructor and only read after that.
        /// </summary>
        private static readonly Hashtable htExtensionFormatDescription;
        /// <summary>
        /// 获取 FormatDescription
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public static string FormatDescription(this string extension)
        {
            // A null, empty or whitespace extension falls back to "PNG".
            if (string.IsNullOrWhiteSpace(extension)) return "PNG";

            // Stripping leading dots and upper-casing makes ".jpg", "JPG" and "jpg" hit the same
            // key, which matters because Hashtable lookups here are case-sensitive.
            extension = extension.TrimStart('.').ToUpper();

            // An extension not in the table also falls back to "PNG", so an unknown extension is
            // saved with the PNG encoder.
            return htExtensionFormatDescription.ContainsKey(extension) ? htExtensionFormatDescription[extension].ToString() : "PNG";
        }
        #endregion
    }
}
