using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.DIM.Models.Test
{
    /// <summary>
    /// A class defines a <see cref="FormatableDimension"/> item, which is composed of <see cref="NumberDisplay"/> items for the 
    /// Height, Width, and Length of an overall dimension.
    /// </summary>
    [Serializable]
    public class FormatableDimension : ICloneable
    {
        /// <summary>
        /// A constructor that creates an instance of the <see cref="FormatableDimension"/> class by assigning the passed in parameter 
        /// values to the properties.
        /// </summary>
        /// <param name="heightFormatString">The format string passed into the Height <see cref="NumberDisplay"/>.</param>
        /// <param name="heightValue">The height value assigned to the Height <see cref="NumberDisplay"/>.</param>
        /// <param name="widthFormatString">The format string passed into the Width <see cref="NumberDisplay"/>.</param>
        /// <param name="widthValue">The width value assigned to the Width <see cref="NumberDisplay"/>.</param>
        /// <param name="lengthFormatString">The format string passed into the Length <see cref="NumberDisplay"/>.</param>
        /// <param name="lengthValue">The length value assigned to the Length <see cref="NumberDisplay"/>.</param>
        public FormatableDimension(string heightFormatString, double heightValue, string widthFormatString, double widthValue, string lengthFormatString, double lengthValue)
        {
            // The constructor takes height first but builds width first; the order only affects
            // which NumberDisplay is created first, not which value it holds.
            Width = new NumberDisplay(widthValue, widthFormatString);
            Height = new NumberDisplay(heightValue, heightFormatString);
            Length = new NumberDisplay(lengthValue, lengthFormatString);
        }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="FormatableDimension"/> class.
        /// </summary>
        public FormatableDimension() { }

        /// <summary>
        /// A constructor that creates an instance of the <see cref="FormatableDimension"/> class by copying the data from the passed 
        /// in instance of the <see cref="FormatableDimension"/> class.
        /// </summary>
        /// <param name="other">The <see cref="FormatableDimension"/> object to copy data from.</param>
        public FormatableDimension(FormatableDimension other)
        {
            // Clones each axis so the copy can be edited without changing the source; a null axis
            // on the source throws.
            Height = other.Height.Clone() as NumberDisplay;
            Width = other.Width.Clone() as NumberDisplay;
            Length = other.Length.Clone() as NumberDisplay;
        }

        /// <summary>
        /// Gets or sets the <see cref="NumberDisplay"/> item that identifies the Height value of a <see cref="FormatableDimension"/> item.
        /// </summary>
        public NumberDisplay Height { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="NumberDisplay"/> item that identifies the Length value of a <see cref="FormatableDimension"/> item.
        /// </summary>
        public NumberDisplay Length { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="NumberDisplay"/> item that identifies the Width value of a <see cref="FormatableDimension"/> item.
        /// </summary>
        public NumberDisplay Width { get; set; }

        /// <summary>
        /// A method to create a clone of the <see cref="FormatableDimension"/> class.
        /// </summary>
        /// <returns>A new instance of the <see cref="FormatableDimension"/> class that is a clone of the current instance.</returns>
        public object Clone()
        {
            return new FormatableDimension(this);
        }

        /// <summary>
        /// A method to initialize a new <see cref="FormatableDimension"/> item by assigning the passed in parameters to the properties.
        /// A specific instance of the <see cref="FormatableDimension"/> class.
        /// </summary>
        /// <param name="heightFormatString">The format string passed into the Height <see cref="NumberDisplay"/>.</param>
        /// <param name="heightValue">The height value assigned to the Height <see cref="NumberDisplay"/>.</param>
        /// <param name="widthFormatString">The format string passed into the Width <see cref="NumberDisplay"/>.</param>
        /// <param name="widthValue">The width value assigned to the Width <see cref="NumberDisplay"/>.</param>
        /// <param name="lengthFormatString">The format string passed into the Length <see cref="NumberDisplay"/>.</param>
        /// <param name="lengthValue">The length value assigned to the Length <see cref="NumberDisplay"/>.</param>
        /// <returns>A specific instance of the <see cref="FormatableDimension"/> class.</returns>
        public static FormatableDimension CreateDimension(string heightFormatString, double heightValue, string widthFormatString, double widthValue, string lengthFormatString, double lengthValue)
        {
            // Parameter order is height, width, length, with each format string paired with its
            // own value; callers must keep that pairing.
            return new FormatableDimension(heightFormatString, heightValue, widthFormatString, widthValue, lengthFormatString, lengthValue);
        }

        /// <summary>
        /// A method to update the <see cref="FormatableDimension"/> class using the specified <see cref="Dimension"/> class.
        /// </summary>
        /// <param name="dimension"></param>
        public void Update(Dimension dimension)
        {
            // Only the Actual values change; the format strings set at construction stay. The
            // three axes must already exist, so this throws on an instance made with the
            // parameterless constructor.
            Height.Actual = dimension.Height;
            Width.Actual = dimension.Width;
            Length.Actual = dimension.Length;
        }
    }
}
