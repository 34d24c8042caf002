/*
 * Stores a box's height, length and width with a unit label, rounding each dimension in the
 * constructor to the decimal count that GetFullDecimalCount reports for that value.
 */
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    public class CustomBoxEquipment
    {
        public double Height { get; set; }
        
        public double Length { get; set; }
        
        public double Width { get; set; }
            
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// Arguments come in height, width, length order, which differs from the order the
        /// properties are declared.
        /// </summary>
        public CustomBoxEquipment(double height, double width, double length, string unitOfMeasure)
        {
            Length = length.RoundTo(length.GetFullDecimalCount());
            Width = width.RoundTo(width.GetFullDecimalCount());
            Height = height.RoundTo(height.GetFullDecimalCount());
            UnitOfMeasure = unitOfMeasure;
        }

        private CustomBoxEquipment() { }
    }
}
