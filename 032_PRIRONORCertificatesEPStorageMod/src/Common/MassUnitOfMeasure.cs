/*
 * Singular and plural names such as Gram and Grams are separate values; Gram is 0, the default.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum MassUnitOfMeasure {
    Gram,
    Kilogram,
    Pound,
    Microgram,
    Ounce,
    Carat,
    Milligram,
    Ton,

    Unspecified,

    PoundsHardRounding,

    Unknown,

    Grams,

    Milligrams,

    Kilograms,

    Pounds,

    Ounces
}
