// Stand-in for Silverlight's BitmapImage.SetSource(Stream): loads the picture from the stream at
// once (WPF's BeginInit/StreamSource/EndInit with OnLoad caching), so the stream may be closed after.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public static class BitmapImageExtensions
    {
        public static void SetSource(this BitmapImage image, Stream streamSource)
        {
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = streamSource;
            image.EndInit();
        }
    }
}
