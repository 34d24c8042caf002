/*
 * Holds shared setting key strings as static readonly fields, so callers use one spelling of each
 * key.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Certificate
{
    public static class SettingKeys
    {
        public static readonly string ShowStateProvinceKey = "ShowStateProvince";
        public static readonly string ServiceToolVersionKey = "ServiceToolVersion";
    }
}
