/*
 * Product codes take values counted from Distillates_10 = 0, so the suffix is not the value;
 * Solvents_21, the ninth member, equals 8.
 */
namespace PRIRONOR.Certificates.FLV.Models
{
    
    public enum ProductTypeCodes
    {
        Distillates_10 = 0,
        Gasoline_11,
        Aviation_12,
        LubricatingOil_13,
        HeatedProducts_14,
        Coke_15,
        Waxes_16,
        DieselExhaustFluid_17,
        Solvents_21,
        Alcohols_22,
        LiquefieldGas_31,
        AnhydrousAmmonia_32,
        Butane_33,
        Fertilizers_41,
        Herbicides_42,
        Feeds_43,
        Grain_44,
        Water_50,
        ChemicalProducts_60,
        Milk_71,
        FoodOther_79
    }
}
