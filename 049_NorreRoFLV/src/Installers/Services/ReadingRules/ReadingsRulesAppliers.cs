/*
 * Holds the string identifier of one readings rules applier.
 */
namespace NorreRo.FLV.Installers.Services.ReadingRules
{
    public static class ReadingsRulesAppliers
    {
        public const string ErrorOfIndicationReadingsRulesApplier = "ReadingsRuleApplier-EOI-Readings";
    }
}
