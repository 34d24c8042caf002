using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConveyorHeaderInfo;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceHeaderInfo;

/// <summary>
/// Query to obtain header configuration information based on a given conveyor number.
/// </summary>
public record GetConveyorHeaderInfoQuery(int ConveyorNumber, AwiccTestType? AwiccTestType = null) :
IRequest<Result<ConveyorHeaderConfigurationDto, IValidationState>>;
