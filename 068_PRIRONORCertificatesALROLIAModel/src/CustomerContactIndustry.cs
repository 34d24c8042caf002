/*
 * Lists the industries a customer contact can belong to; IOVscCertificate keeps one in its
 * nullable CustomerContactInustry, where null means none picked.
 */
namespace PRIRONOR.Certificates.ALROLIA.Models
{
    public enum CustomerContactIndustry
    {
        Chemical,
        Manufacturing,
        FoodAndBeverage,
        Components,
        PharmaBioTech,
        PulpPaperTexttile,
        RawMaterials,
        Retail,
        Utilities,
        // The final screen's industries.
        Agricultural, Education, Government, Healthcare, HouseholdAndCommercial, Legal, Other, Scrap, Travel
    }
}
