using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;


/// <summary>
/// Represents the calibration volume for a burette device.
/// </summary>
public sealed class BuretteVolume : ValueObject
{
    /// <summary>
    /// Represents the "2 mL" instance of the <see cref="BuretteVolume"/> value object.
    /// </summary>
    internal static readonly BuretteVolume Volume2mL = new() { Value = 2, DisplayValue = @"2 mL" };

    /// <summary>
    /// Represents a predefined volume of 5 mL for burette devices.
    /// </summary>
    internal static readonly BuretteVolume Volume5mL = new() { Value = 5, DisplayValue = @"5 mL" };

    /// <summary>
    /// Represents a volume of 10 mL using the <see cref="BuretteVolume"/> class.
    /// </summary>
    internal static readonly BuretteVolume Volume10mL = new() { Value = 10, DisplayValue = @"10 mL" };

    /// <summary>
    /// Constructs a BuretteVolume instance - nothing relevant to externalize
    /// </summary>
    private BuretteVolume()
    {
    }

    /// <summary>
    /// The actual numeric value of the volume in mL.
    /// </summary>
    public int Value { get; init; }

    /// <summary>
    /// A user-friendly representation of the volume, e.g., "2 mL".
    /// </summary>
    public string DisplayValue { get; init; }

    /// <summary>
    /// Parses a string representation of a Burette Device model and 
    /// converts it into a corresponding BuretteVolume object.
    /// </summary>
    /// <param name="modelName">String representation of the burette device model.</param>
    /// <returns>A Result object containing the BuretteVolume if successful, or an error message if the input string does not match any model.</returns>
    public static Result<BuretteVolume, IValidationState> Create(string? modelName)
    {
        // Only the three known model names are accepted, compared case-insensitively, and each
        // returns the shared static instance; null or any other name gives an
        // InvalidBuretteModelName error.
        return modelName switch
        {
            string name when name.Equals(BuretteDeviceModel.Burette2mL, StringComparison.OrdinalIgnoreCase) => Volume2mL,
            string name when name.Equals(BuretteDeviceModel.Burette5mL, StringComparison.OrdinalIgnoreCase) => Volume5mL,
            string name when name.Equals(BuretteDeviceModel.Burette10mL, StringComparison.OrdinalIgnoreCase) => Volume10mL,
            _ => ValidationStateBuilder.Zero<BuretteVolume>().AppendError(CertificateErrors.InvalidBuretteModelName(modelName))
        };
    }



    /// <summary>
    /// Equality ignores DisplayValue, so two volumes with the same number of millilitres compare as
    /// equal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        // Only the Value attribute will be compared in equality checks.
        yield return Value;
    }
}
