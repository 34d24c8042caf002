/*
 * Text box input mode: none, decimal input or digit input.
 */
namespace NorreRo.Core.Common
{
    public enum TextBoxInputMode
    {
        None = 0,
        DecimalInput = 1,
        DigitInput = 2,
    }
}
