using System.ComponentModel.DataAnnotations;

using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.GUI.Tools;
using System.Windows.Media;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528
{
    public class Mic528ColorRecord
    {
        [Key]
        public int EVVOFENColor { get; set; }

        [Key]
        public Color RealColor { get; set; }

        /// <summary>
        /// Two records are equal when EVVOFENColor matches; RealColor is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            var rhs = obj as Mic528ColorRecord;

            if (rhs == null)
            {
                return false;
            }

            return (EVVOFENColor == rhs.EVVOFENColor);
        }

        /// <summary>
        /// Weighted sum of the channels on a 0 to 255 scale. For example, pure green (0,255,0)
        /// gives 0.7152 * 255, which is about 182.4.
        /// </summary>
        public double Brightness { get { return (0.2126 * RealColor.R + 0.7152 * RealColor.G + 0.0722 * RealColor.B); } }

        /// <summary>
        /// The hash is taken from EVVOFENColor, so records that are equal by EVVOFENColor
        /// hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return EVVOFENColor.GetHashCode();
        }
    }
}
