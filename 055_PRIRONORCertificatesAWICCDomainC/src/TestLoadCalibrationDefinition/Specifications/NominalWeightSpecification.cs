/*
 * Checks a package calibration candidate's test load. It fetches the weighing ranges for the
 * candidate's conveyor, then validates the rounded test load against the suggested test load
 * within those ranges.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Aggregates;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Specifications;

public sealed class NominalWeightSpecification : ISpecification<PackageCalibrationSpecificationCandidate>
{
    private readonly ICertificateRepository _certRepository;
    private readonly IAwiccHighResolutionService _highResolutionService;

    /// <summary>
    /// The repository argument is stored as the certificate repository, and both arguments must be
    /// non-null.
    /// </summary>
    public NominalWeightSpecification(ICertificateRepository rangesRepository, IAwiccHighResolutionService highResolutionService)
    {
        _certRepository = rangesRepository ?? throw new ArgumentNullException(nameof(rangesRepository));
        _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
    }

    public Result<Unit, IValidationState> IsSatisfiedBy(PackageCalibrationSpecificationCandidate candidate)
    {
        if (candidate is null) throw new ArgumentNullException(nameof(candidate));

        // The repository call is awaited by blocking on GetAwaiter().GetResult(), so the check
        // runs synchronously. A failed range lookup passes through Bind unchanged and the weights
        // are not validated. Otherwise the result of
        // TestLoadCalibration.ValidateReferenceWeightsValue is returned as is.
        return _certRepository.GetRangeListForConveyor(candidate.ConveyorNumber)
            .Bind(ranges => TestLoadCalibration.ValidateReferenceWeightsValue(
                    candidate.TestLoad.RoundedValue, candidate.SuggestedTestLoad, ranges))
            .GetAwaiter().GetResult();
    }
}
