/*
 * Lists product type codes, most of them with attributes giving a subtype triple, a gas factor, a
 * volume factor, a mass factor and a LanguageResources key. For every attributed member the
 * VolumeFactor and MassFactor arguments are identical and GasFactorKg is (0, 0). No values are
 * assigned, so each member's number is its position, 0 to 20, and differs from the suffix in its
 * name: Water_50 is 17. Warning 1591 is switched off for the file.
 */
#pragma warning disable 1591
using PRIRONOR.Certificates.Common.Attributes;
using PRIRONOR.Certificates.Common.Models;
using System.Resources;

namespace NorreRo.CLV.Models {

    public enum ProductTypeCodes {

        /// <summary>
        /// The eight members from Distillates_10 to DieselExhaustFluid_17 share ProductSubType(1,
        /// 2, 10). The second factor argument counts up from 1 here to 14 on Water_50.
        /// </summary>
        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.824, 1)]
        [MassFactor(0.824, 1)]
        [LocalizedDescription("ProductTypeCodes_Distillates_10", typeof(LanguageResources))]
        Distillates_10,

        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.739, 2)]
        [MassFactor(0.739, 2)]
        [LocalizedDescription("ProductTypeCodes_Gasoline_11", typeof(LanguageResources))]
        Gasoline_11,

        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.737, 3)]
        [MassFactor(0.737, 3)]
        [LocalizedDescription("ProductTypeCodes_Aviation_12", typeof(LanguageResources))]
        Aviation_12,

        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.851, 4)]
        [MassFactor(0.851, 4)]
        [LocalizedDescription("ProductTypeCodes_LubricatingOil_13", typeof(LanguageResources))]
        LubricatingOil_13,

        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.851, 5)]
        [MassFactor(0.851, 5)]
        [LocalizedDescription("ProductTypeCodes_HeatedProducts_14", typeof(LanguageResources))]
        HeatedProducts_14,

        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.851, 6)]
        [MassFactor(0.851, 6)]
        [LocalizedDescription("ProductTypeCodes_Coke_15", typeof(LanguageResources))]
        Coke_15,

        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.75, 7)]
        [MassFactor(0.75, 7)]
        [LocalizedDescription("ProductTypeCodes_Waxes_16", typeof(LanguageResources))]
        Waxes_16,

        /// <summary>
        /// This is the only member with a factor above 1 (1.02).
        /// </summary>
        [ProductSubType(1, 2, 10)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(1.02, 8)]
        [MassFactor(1.02, 8)]
        [LocalizedDescription("ProductTypeCodes_DieselExhaustFluid_17", typeof(LanguageResources))]
        DieselExhaustFluid_17,

        /// <summary>
        /// Solvents_21 and Alcohols_22 share ProductSubType(2, 1, 21) and a factor of 1.
        /// </summary>
        [ProductSubType(2, 1, 21)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(1, 9)]
        [MassFactor(1, 9)]
        [LocalizedDescription("ProductTypeCodes_Solvents_21", typeof(LanguageResources))]
        Solvents_21,

        [ProductSubType(2, 1, 21)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(1, 10)]
        [MassFactor(1, 10)]
        [LocalizedDescription("ProductTypeCodes_Alcohols_22", typeof(LanguageResources))]
        Alcohols_22,

        /// <summary>
        /// The three members from LiquefieldGas_31 to Butane_33 share ProductSubType(3, 1, 31).
        /// </summary>
        [ProductSubType(3, 1, 31)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.953, 11)]
        [MassFactor(0.953, 11)]
        [LocalizedDescription("ProductTypeCodes_LiquefieldGas_31", typeof(LanguageResources))]
        LiquefieldGas_31,

        [ProductSubType(3, 1, 31)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.6102, 12)]
        [MassFactor(0.6102, 12)]
        [LocalizedDescription("ProductTypeCodes_AnhydrousAmmonia_32", typeof(LanguageResources))]
        AnhydrousAmmonia_32,

        [ProductSubType(3, 1, 31)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(0.584, 13)]
        [MassFactor(0.584, 13)]
        [LocalizedDescription("ProductTypeCodes_Butane_33", typeof(LanguageResources))]
        Butane_33,

        /// <summary>
        /// Fertilizers_41 through Grain_44 carry no attributes, so they have no factors and no
        /// description key, yet they still take values 13 to 16.
        /// </summary>
        Fertilizers_41,

        Herbicides_42,

        Feeds_43,

        Grain_44,

        /// <summary>
        /// Value 17; its factor arguments are (1, 14).
        /// </summary>
        [ProductSubType(0, 0, 41)]
        [GasFactorKg(0, 0)]
        [VolumeFactor(1, 14)]
        [MassFactor(1, 14)]
        [LocalizedDescription("ProductTypeCodes_Water_50", typeof(LanguageResources))]
        Water_50,

        /// <summary>
        /// ChemicalProducts_60, Milk_71 and FoodOther_79, values 18 to 20, also carry no
        /// attributes.
        /// </summary>
        ChemicalProducts_60,

        Milk_71,

        FoodOther_79
    }
}
#pragma warning restore 1591
