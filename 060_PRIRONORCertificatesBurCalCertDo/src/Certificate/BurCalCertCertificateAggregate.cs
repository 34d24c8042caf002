/*
 * Models a burette calibration certificate as an aggregate that is built only from a validated
 * candidate and then changed through methods that return a Result carrying validation errors
 * instead of throwing. Create validates the candidate, then builds the id, the device and an
 * optional location, and runs the private constructor only when all of them succeed; the
 * constructor derives IsSample from the id and starts in the Open state. Each setter, and the
 * Finish and Cancel transitions, first runs HasValidStateBeforeModification, so once the state
 * leaves Open every later change returns a validation error. The specification factory and time
 * provider passed to Create are kept for the later setters.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Devices.Candidates;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using System;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate;

public class BurCalCertCertificateAggregate : BurCalCertAggregateRoot<CertificateId>
{
    /// <summary>
    /// CheckForSample matches this case-insensitively at the end of the id, so "ABC-123-s" counts
    /// as a sample.
    /// </summary>
    public const string SampleCertificatePostfix = "-S";
    private readonly ISpecificationFactory _specificationFactory;
    private readonly IMachineTimeProvider _timeProvider;

    public bool IsSample { get; }
    public string ServiceProvider { get; }
    public string CertificateCode { get; }
    public string AssignmentContactData { get; }

    public string? Memo { get; private set; }

    public BuretteDevice Device { get; }
    public DeviceLocationInfo? DeviceLocation { get; private set; }
    public CertificateState State { get; private set; }
    public DevicesCalibrationInfo? CalibrationInfo { get; protected set; }
    public RemarksObject? Remarks { get; protected set; }
    /// <summary>
    /// Called only from Create after every part has been built; the null checks here throw rather
    /// than return validation errors.
    /// </summary>
    private BurCalCertCertificateAggregate
        (CertificateId certificateId
        , CertificateCandidate candidate
        , BuretteDevice device
        , Maybe<DeviceLocationInfo> location
        , ISpecificationFactory specificationFactory
        , IMachineTimeProvider timeProvider)
    {
        candidate.ThrowIfNull(nameof(candidate));
        _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
        _timeProvider = timeProvider.ThrowIfNull(nameof(timeProvider));
        Id = certificateId.ThrowIfNull(nameof(certificateId));
        // ## attributes
        Device = device;
        // An absent location (None) leaves DeviceLocation null until SetDeviceLocation succeeds.
        DeviceLocation = location.GetValueOrDefault();
        // ##origin
        ServiceProvider = candidate.ServiceProvider;
        CertificateCode = candidate.CertificateCode;
        // ##misc
        AssignmentContactData = candidate.AssignmentContactData;
        // ## state
        IsSample = CheckForSample(certificateId);
        // Every new certificate starts Open, which is the state that every modifying method
        // requires.
        State = CertificateState.Open;
    }
    public static Result<BurCalCertCertificateAggregate, IValidationState> Create
        (CertificateCandidate candidate
        , ICertificateIdValidator certificateIdValidator
        , ISpecificationFactory specificationFactory
        , IMachineTimeProvider timeProvider)
    {
        // A null candidate throws; every other problem is reported through the returned Result.
        candidate.ThrowIfNull(nameof(candidate));
        // ensure no exceptions
        return Validate(candidate, specificationFactory, certificateIdValidator)
            .Bind(_ => CertificateId.Create(candidate.CertificateId, certificateIdValidator))
            .Combine(BuretteDevice.Create(candidate.CertificateDevice), ValidationStateBuilder.Flatten)
            .Combine(CreateDeviceLocation(candidate.DeviceLocation, specificationFactory), ValidationStateBuilder.Flatten)
            .Map((certificateId
                    , device
                    , location) =>
                    new BurCalCertCertificateAggregate(certificateId, candidate, device, location, specificationFactory, timeProvider));

        // Location is optional: a null candidate gives None rather than an error, while a present
        // one must pass DeviceLocationInfo.Create, whose errors are merged with those of the id
        // and device.
        Result<Maybe<DeviceLocationInfo>, IValidationState> CreateDeviceLocation(DeviceLocationCandidate d, ISpecificationFactory e)
        {
            if (d is null)
            {
                return Maybe<DeviceLocationInfo>.None;
            }
            return DeviceLocationInfo.Create(d, e).AsMaybe();
        }
    }

    // ====================================================================================

    internal static Result<Unit, IValidationState> Validate(CertificateCandidate candidate, ISpecificationFactory specFactory, ICertificateIdValidator certificateIdValidator)
    {
        // Runs the candidate's specification together with the certificate id check; in Create, a
        // failure here skips CertificateId.Create through Bind.
        return specFactory.IsSatisfiedBy(candidate)
            // additional aggregate checks     
            .Combine(CertificateId.Validate(candidate.CertificateId, certificateIdValidator), ValidationStateBuilder.Fst);
    }

    /// <summary>
    /// Example: "abc-s-7" uppercases to "ABC-S-7", which contains "-S-", so it is a sample;
    /// "abc-7-s" matches by its ending; "abc-sx" matches neither.
    /// </summary>
    private static bool CheckForSample(CertificateId certificateId)
    {
        return certificateId.Value.ToUpperInvariant().Contains("-S-") ||
               certificateId.Value.EndsWith(SampleCertificatePostfix, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Passes only while State equals the given state (Open by default). This makes Finished and
    /// Canceled final: after Finish or Cancel, every setter and transition fails here.
    /// </summary>
    private Result<Unit, IValidationState> HasValidStateBeforeModification(CertificateState state = CertificateState.Open)
    {
        return ValidationStateBuilder.Pure()
           .AppendErrors(State.AutoRequireArgument().In(null, state).Errors);
    }

    /// <summary>
    /// The new location is assigned only when both the state check and DeviceLocationInfo.Create
    /// succeed; on failure the previous location stays.
    /// </summary>
    public Result<Unit, IValidationState> SetDeviceLocation(DeviceLocationCandidate candidate)
    {
        return HasValidStateBeforeModification(CertificateState.Open)
           .Bind(_ => DeviceLocationInfo.Create(candidate, _specificationFactory))
           .Check(info =>
           {
               DeviceLocation = info;
               return ValidationStateBuilder.Pure();
           })
           .AsUnit();
    }

    /// <summary>
    /// Builds the info with the stored time provider; the field is replaced only when both the
    /// state check and creation succeed.
    /// </summary>
    public Result<Unit, IValidationState> SetCalibrationInfo(CalibrationInfoCandidate candidate)
    {
        return HasValidStateBeforeModification(CertificateState.Open)
           .Combine(_ => DevicesCalibrationInfo.Create(candidate, _timeProvider), ValidationStateBuilder.Snd)
           .Check(ci =>
           {
               CalibrationInfo = ci; // applied impact
               return ValidationStateBuilder.Pure();
           })
           .AsUnit();
    }

    /// <summary>
    /// Tap assigns only on success, so a rejected candidate leaves the old remarks in place.
    /// </summary>
    public Result<Unit, IValidationState> SetRemarks(RemarksCandidate candidate)
    {
        return HasValidStateBeforeModification(CertificateState.Open)
           .Bind(_ => RemarksObject.Create(candidate))
           .Tap(remarks => Remarks = remarks)
           .AsUnit();
    }

    /// <summary>
    /// Unlike the other setters, the memo specification errors are appended to the state-check
    /// result rather than checked after it, and Memo is set only when neither reports an error.
    /// </summary>
    public Result<Unit, IValidationState> SetMemo(MemoCandidate candidate)
    {
        return HasValidStateBeforeModification()
            .AppendErrors(_specificationFactory.IsSatisfiedBy(candidate))
            .Check(_ =>
            {
                Memo = candidate.InternalMemo;
                return ValidationStateBuilder.Pure();
            });
    }

    /// <summary>
    /// Allowed only from Open; moving to Finished blocks every later change.
    /// </summary>
    public Result<Unit, IValidationState> Finish()
    {
        return HasValidStateBeforeModification()
            .Check(_ =>
            {
                State = CertificateState.Finished;
                return ValidationStateBuilder.Pure();
            });
    }

    /// <summary>
    /// Uses the same guard as Finish; Canceled is equally final, since nothing here sets State back
    /// to Open.
    /// </summary>
    public Result<Unit, IValidationState> Cancel()
    {
        return HasValidStateBeforeModification()
            .Check(_ =>
            {
                State = CertificateState.Canceled;
                return ValidationStateBuilder.Pure();
            });

    }
}
