/*
 * Holds crop settings in one of two forms, four per-edge flags or an explicit rectangle, and each
 * constructor sets one form and clears the other.
 */
using System.Drawing;

namespace PRIRONOR.ISFS.Reporting.Graphs
{
    public struct CropOptions
    {
        public bool Left { get; set; }
        public bool Top { get; set; }
        public bool Right { get; set; }
        public bool Bottom { get; set; }
        public Rectangle? CropArea { get; set; }

        public static CropOptions None => new CropOptions
        {
            Left = false,
            Top = false,
            Right = false,
            Bottom = false,
            CropArea = null
        };

        /// <summary>
        /// All four edges are on here, but default(CropOptions) skips this constructor and gives
        /// all false, the same as None.
        /// </summary>
        public CropOptions()
        {
            Left = true;
            Top = true;
            Right = true;
            Bottom = true;
            CropArea = null;
        }

        public CropOptions(Rectangle cropArea)
        {
            CropArea = cropArea;
            Left = false;
            Top = false;
            Right = false;
            Bottom = false;
        }
    }
}
