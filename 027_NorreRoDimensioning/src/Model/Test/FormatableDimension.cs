/*
 * Pairs height, width and length each with a NumberDisplay that holds a value and its format
 * string; the procedure factories pass it as the tolerance built from device readability. Clone
 * copies each display, and Update overwrites only the Actual values from a Dimension, leaving the
 * formats unchanged.
 */
namespace NorreRo.Dimensioning.Model.Test
{
    using System;
    using PRIRONOR.Certificates.Common.Models;

    [Serializable]
    public class FormatableDimension : ICloneable
    {
        private FormatableDimension()
        {
        }

        private FormatableDimension(FormatableDimension other)
        {
            Height = other.Height.Clone() as NumberDisplay;
            Width = other.Width.Clone() as NumberDisplay;
            Length = other.Length.Clone() as NumberDisplay;
        }

        /// <summary>
        /// Arguments run height, width, length, with each format before its value, and callers must
        /// keep that order.
        /// </summary>
        private FormatableDimension(string heightFormatString, double heightValue, string widthFormatString, double widthValue, string lengthFormatString, double lengthValue)
        {
            Width = new NumberDisplay(widthValue, widthFormatString);
            Height = new NumberDisplay(heightValue, heightFormatString);
            Length = new NumberDisplay(lengthValue, lengthFormatString);
        }

        public NumberDisplay Height { get; set; }

        public NumberDisplay Length { get; set; }

        public NumberDisplay Width { get; set; }

        public static FormatableDimension CreateDimension(string heightFormatString, double heightValue, string widthFormatString, double widthValue, string lengthFormatString, double lengthValue)
        {
            return new FormatableDimension(heightFormatString, heightValue, widthFormatString, widthValue, lengthFormatString, lengthValue);
        }

        public object Clone()
        {
            return new FormatableDimension(this);
        }

        /// <summary>
        /// Needs all three displays set, as CreateDimension and Clone leave them. After the private
        /// parameterless constructor they are null.
        /// </summary>
        public void Update(Dimension dimension)
        {
            Height.Actual = dimension.Height;
            Width.Actual = dimension.Width;
            Length.Actual = dimension.Length;
        }        
    }
}
