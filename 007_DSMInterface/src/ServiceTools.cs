/*
 * Lists service tools as enum values, each carrying a Description attribute with its display text.
 */
using System.ComponentModel;

namespace DSMInterface
{
    public enum ServiceTools
    {
        /// <summary>
        /// Later members count up from zero, so RetailSuite is 6.
        /// </summary>
        [Description("MiraCal")]
        MiraCal = 0,
        [Description("Lars II")]
        Lars2,
        [Description("InSite")]
        Insite,
        /// <summary>
        /// Its description text differs from the member name.
        /// </summary>
        [Description("MiraCal Plus")]
        NorreRo,
        [Description("DSM")]
        DSM,
        [Description("WinDataBack")]
        WinDataBack,
        [Description("Retail Suite")]
        RetailSuite
    }
}
