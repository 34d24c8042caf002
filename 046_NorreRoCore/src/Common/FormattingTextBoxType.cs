/*
 * Text box formatting kind: manual or by significant figures.
 */
namespace NorreRo.Core.Common
{
    public enum FormattingTextBoxType
    {
        Manual = 0,
        SignificantFigures = 1,
    }
}
