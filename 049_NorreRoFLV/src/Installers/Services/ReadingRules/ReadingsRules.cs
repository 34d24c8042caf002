/*
 * Holds the string identifier of one readings rule.
 */
namespace NorreRo.FLV.Installers.Services.ReadingRules
{
    public static class ReadingsRules
    {
        public const string Quickly1kgReadingRule = "ReadingsRule-EOI-Quickly1kg";
    }
}
