/*
 * Number formatting options: none, or digit groups separated by spaces.
 */
namespace PRIRONOR.Certificates.Common.Utils {
    public enum NumberFormatType {
        None = 0,
        GroupSpaceSeparators = 1
    }
}
