// Stand-in for ImageTools' ExtendedImage, its ToImage() extension and resizers: a 32-bit BGRA
// pixel buffer taken from a WPF bitmap.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ImageTools
{
    public interface IImageResizer
    {
        /// <summary>Fills <paramref name="target"/> from <paramref name="source"/>, scaling to the target's size.</summary>
        void Resize(ExtendedImage source, ExtendedImage target, int width, int height);
    }

    public class ExtendedImage
    {
        public ExtendedImage(int width, int height)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentOutOfRangeException(width <= 0 ? nameof(width) : nameof(height));
            PixelWidth = width;
            PixelHeight = height;
            Pixels = new byte[width * height * 4];
        }

        public int PixelWidth { get; }

        public int PixelHeight { get; }

        /// <summary>BGRA bytes, row by row, no padding.</summary>
        public byte[] Pixels { get; }

        public static ExtendedImage Resize(ExtendedImage source, int width, int height, IImageResizer resizer)
        {
            var target = new ExtendedImage(width, height);
            resizer.Resize(source, target, width, height);
            return target;
        }

        public BitmapSource ToBitmap()
        {
            return BitmapSource.Create(PixelWidth, PixelHeight, 96, 96, PixelFormats.Bgra32, null, Pixels, PixelWidth * 4);
        }
    }

}

namespace ImageTools.ImageExtensions
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public static class BitmapExtensions
    {
        public static ExtendedImage ToImage(this BitmapSource bitmap)
        {
            BitmapSource bgra = bitmap.Format == PixelFormats.Bgra32 ? bitmap : new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
            var image = new ExtendedImage(bgra.PixelWidth, bgra.PixelHeight);
            bgra.CopyPixels(image.Pixels, image.PixelWidth * 4, 0);
            return image;
        }
    }
}

namespace ImageTools.Filtering
{
    /// <summary>Stand-in for ImageTools' nearest-neighbour resizer.</summary>
    public class NearestNeighborResizer : IImageResizer
    {
        public void Resize(ExtendedImage source, ExtendedImage target, int width, int height)
        {
            for (int y = 0; y < height; y++)
            {
                int sy = (int)((long)y * source.PixelHeight / height);
                for (int x = 0; x < width; x++)
                {
                    int sx = (int)((long)x * source.PixelWidth / width);
                    Buffer.BlockCopy(source.Pixels, (sy * source.PixelWidth + sx) * 4, target.Pixels, (y * width + x) * 4, 4);
                }
            }
        }
    }
}

namespace ImageTools.IO.Png
{
    using System.IO;

    /// <summary>Stand-in for ImageTools' PNG encoder, over WPF's PngBitmapEncoder.</summary>
    public class PngEncoder
    {
        public void Encode(ExtendedImage image, Stream stream)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image.ToBitmap()));
            encoder.Save(stream);
        }
    }
}
