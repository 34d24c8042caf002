using System.Drawing;

namespace PRIRONOR.Certificates.Graphs.Example
{
    /// <summary>
    /// An interface providing methods used to interact with the way the bound svg file interacts with the values 
    /// </summary>
    internal interface IExampleGraphTemplate
    {
        /// <summary>
        /// Updates the dynamically generated fields in the svg to depict the number in the report
        /// </summary>
        /// <param name="number"></param>
        void SetSomeNumber(double number);

        /// <summary>
        /// Updates the dynamically generated fields in the svg to show the desired labels
        /// </summary>
        /// <param name="text"></param>
        void SetSomeText(string text);

        /// <summary>
        /// Generate a color bitmap from the final template
        /// </summary>
        /// <param name="size"></param>
        /// <returns>A big endian color bitmap (unmanaged memory) prepared for use</returns>
        Bitmap DrawToBitmap(Size size);
    }
}
