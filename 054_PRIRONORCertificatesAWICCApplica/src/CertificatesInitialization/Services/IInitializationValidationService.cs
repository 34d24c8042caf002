/*
 * Checks whether spec data taken from one device read model applies to another device, returning
 * Unit on success or a validation state otherwise.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Services
{
	public interface IInitializationValidationService
	{
		Result<Unit, IValidationState> VerifySpecDataApplicable(DeviceReadModel device, DeviceReadModel specDataDevice);
	}
}
