using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetIPackageCalibratedInfo;
/// <summary>
/// Query to obtain IPackage calibrated information.
/// </summary>
public record GetPackageCalibratedInfoQuery : IRequest<bool>;
