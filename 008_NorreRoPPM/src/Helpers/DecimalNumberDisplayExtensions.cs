/*
 * Sets a display's format only when the display is not null, so callers with an optional display
 * need no check of their own.
 */
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PPM.Helpers
{
    public static class DecimalNumberDisplayExtensions
    {
        public static void TrySetFormat(this DecimalNumberDisplay decimalNumberDisplay, string format)
        {
            if (decimalNumberDisplay != null)
                decimalNumberDisplay.Format = format;
        }
    }
}
