namespace PRIRONOR.Certificates.EP.Domain.Repeatability.Setup.Impl;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Shared.Enums;
using Shared.Types;
using Shared.Domain.TestLoadData;
using DDD.Core.Domain.Exceptions;
using DDD.Core.Domain.Validation.Fluent;
using EP.Domain.Setup;
using EP.Domain.Setup.Impl;
using Repositories;
using Validators;

/// <summary>
/// Represent mutable information about imported test
/// </summary>
public class RepeatabilityImportedTestSetupInfo
    : IRepeatabilityImportedTestSetupInfo
{
    /// <summary>
    /// Must be a non-empty Guid; the constructor checks this last, after the device and certificate
    /// checks.
    /// </summary>
    public Guid Id { get; }

    /// <inheritdoc/>
    public TestType Type { get; } = TestType.Repeatability;

    /// <inheritdoc/>
    public TestSource Source { get; } = TestSource.Import;

    /// <summary>
    /// Imported repeatability test point
    /// </summary>
    public IRepeatabilityTestSetupPointInfo Point { get; }

    /// <summary>
    /// Test title
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Certificate id
    /// </summary>
    public string CertificateId { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepeatabilityImportedTestSetupInfo"/> class.
    /// </summary>
    /// <param name="certificateId">Certificate id</param>
    /// <param name="id">Test Id</param>
    /// <param name="point">Test point</param>
    /// <param name="deviceRepository">Device repository</param>
    /// <param name="certificateIdValidator">Certificate Conflict Validator</param>
    internal RepeatabilityImportedTestSetupInfo(string certificateId, Guid id,
        RepeatabilityImportedTestSetupPointInfo point, IWeighingDeviceRepository deviceRepository, IImportedCertificateIdValidator certificateIdValidator) : this(certificateId, null, id, point, deviceRepository, certificateIdValidator)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepeatabilityImportedTestSetupInfo"/> class.
    /// </summary>
    /// <param name="certificateId">Certificate id</param>
    /// <param name="title">Title</param>
    /// <param name="id">Test id</param>
    /// <param name="point">Test point</param>
    /// <param name="deviceRepository">Device repository</param>
    /// <param name="certificateIdValidator">Certificate Conflict Validator</param>
    internal RepeatabilityImportedTestSetupInfo(string certificateId, string title, Guid id,
        RepeatabilityImportedTestSetupPointInfo point, IWeighingDeviceRepository deviceRepository, IImportedCertificateIdValidator certificateIdValidator)
    {
        if (point == null)
        {
            throw new ArgumentNullException(nameof(point));
        }

        if (deviceRepository == null)
        {
            throw new ArgumentNullException(nameof(deviceRepository));
        }

        if (certificateIdValidator == null)
        {
            throw new ArgumentNullException(nameof(certificateIdValidator));
        }

        // Blocks on the async repository, so building this object waits on it synchronously.
        var deviceModel = deviceRepository.GetDeviceModel(CancellationToken.None).GetAwaiter().GetResult();

        if (point.Load <= 0)
        {
            throw new DomainValidationException($"Repeatability point of {point.Load} value is below allowable values");
        }

        // Load plus tare must not go over max capacity, with a missing tare counted as default;
        // for example a load of 90 with tare 15 fails against a capacity of 100, while 85 with 15
        // passes.
        if ((decimal)point.Load + (decimal)(point.Tare ?? default(RangedNumeric)) > (decimal)deviceModel.GetDeviceMaxCapacity())
        {
            throw new DomainValidationException(
                $"Repeatability point of {point.Load} value with tare {point.Tare} is above allowable values");
        }

        // The smallest net weight must be strictly below capacity, so a value equal to capacity is
        // rejected.
        if (point.SmallestNetWeight >= deviceModel.GetDeviceMaxCapacity())
        {
            throw new DomainValidationException(
                $"Repeatability point's smallest net weight of {point.SmallestNetWeight} value is above allowable values");
        }

        // An imported test needs exactly 10 readings, the same as the highest reading number.
        point.Readings.RequireArgument(nameof(point.Readings))
            .MustHaveExactlyElements<IReadOnlyCollection<ITestSetupReadingInfo>, ITestSetupReadingInfo>(10);

        // The certificate id is checked only after every point check has passed; a conflict shows
        // up as whatever the validator throws.
        certificateIdValidator.Validate(certificateId, CancellationToken.None).GetAwaiter().GetResult();

        this.CertificateId = certificateId;
        this.Title = title;
        this.Id = id.RequireArgument(nameof(Id)).MustNot(x => x == Guid.Empty, "Id of imported test cannot be empty");
        this.Point = point;
    }
}

/// <summary>
/// Represent mutable information about test point for imported repeatability test
/// </summary>
public class RepeatabilityImportedTestSetupPointInfo :
    IRepeatabilityImportedTestSetupPointInfo
{
    /// <summary>
    /// Gets the load.
    /// </summary>
    public RangedNumeric Load { get; }

    /// <summary>
    /// Gets the tare.
    /// </summary>
    public RangedNumeric? Tare { get; }

    /// <summary>
    /// Gets the smalles net weight.
    /// </summary>
    public RangedNumeric? SmallestNetWeight { get; }

    /// <summary>
    /// Gets the tare vessel.
    /// </summary>
    public TareVesselSetupInfo TareVessel { get; }

    /// <summary>
    /// Reference to load
    /// </summary>
    public ITestLoad TestLoad { get; }

    /// <summary>
    /// Gets the readings.
    /// </summary>
    /// <value>
    /// The readings.
    /// </value>
    public IReadOnlyCollection<ITestSetupReadingInfo> Readings { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepeatabilityImportedTestSetupPointInfo"/> class.
    /// </summary>
    /// <param name="load">Load</param>
    /// <param name="tare">Tare</param>
    /// <param name="tareVessel">Tare Vessel</param>
    /// <param name="smallestNetWeight">Smallest net weight</param>
    /// <param name="readings">Readings</param>
    /// <exception cref="System.ArgumentNullException">
    /// load
    /// or
    /// readings
    /// </exception>
    public RepeatabilityImportedTestSetupPointInfo(ITestLoad load,
        RangedNumeric? tare,
        TareVesselSetupInfo tareVessel,
        RangedNumeric? smallestNetWeight,
        IEnumerable<ITestSetupReadingInfo> readings)
    {
        // Readings is checked before load, so if both are null the error names readings.
        if (readings == null)
        {
            throw new ArgumentNullException(nameof(readings));
        }

        this.TestLoad = load ?? throw new ArgumentNullException(nameof(load));
        this.Load = load.TestLoadValue;
        this.Tare = tare;
        this.TareVessel = tareVessel;
        this.SmallestNetWeight = smallestNetWeight;
        // Copies the readings so that later changes to the source sequence do not affect this
        // object.
        this.Readings = Array.AsReadOnly(readings.ToArray());
    }
}
