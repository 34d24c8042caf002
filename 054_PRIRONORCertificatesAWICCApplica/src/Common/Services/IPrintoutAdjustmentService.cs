/*
 * Adjusts the printout data file using technician info and range tolerance read models. The call
 * returns Unit on success or a validation state on failure, and it takes a cancellation token so
 * it can be cancelled.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.Services.Rounding;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Services
{
	public interface IPrintoutAdjustmentService
	{
		Task<Result<Unit, IValidationState>> AdjustPrintOutDataFile(TechnicianInfoDto technicianInfo, IEnumerable<RangeToleranceReadModel> rangeToleranceReadModels, CancellationToken cancellationToken);
	}
}
