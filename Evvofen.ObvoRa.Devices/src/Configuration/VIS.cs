/*
 * Plain data types for one display screen: its sign, zone and display IDs, its position and size,
 * and the image paths and messages it shows.
 */
using System.Collections.ObjectModel;

namespace Evvofen.ObvoRa.Devices.Configuration
{
    public class ScreenMessage
    {
        public enum MessageFormats
        {
            Html, File
        }
        /// <summary>
        /// All four are nullable, so an unset value can be told apart from zero.
        /// </summary>
        public int? RefreshRate { get; set; }
        public int? HoldTime { get; set; }
        public int? Priority { get; set; }
        public int? Count { get; set; }
        public MessageFormats Format { get; set; }
        public string Content { get; set; }
    }
    public class VisScreen
    {
        public int SignID { get; set; }
        public int ZoneID { get; set; }
        public int DisplayID { get; set; }

        public int Top { get; set; }
        public int Left { get; set; }
        /// <summary>
        /// A screen is 1360 by 768 unless a caller sets another size.
        /// </summary>
        public int Width { get; set; } = 1360;
        public int Height { get; set; } = 768;

        /// <summary>
        /// Both lists are get-only and created with the screen, so they are never null and callers
        /// add to them rather than replace them.
        /// </summary>
        public Collection<ImagePath> ImagePaths { get; } = new Collection<ImagePath>();
        public Collection<ScreenMessage> Messages { get; } = new Collection<ScreenMessage>();

        public class ImagePath
        {
            /// <summary>
            /// The ID may be null, so a path can be stored without one.
            /// </summary>
            public ImagePath(int? id, string path)
            {
                this.ID = id;
                this.Path = path;
            }
            public int? ID { get; set; }
            public string Path { get; set; }
        }
    }
}
