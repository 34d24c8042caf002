/*
 * Checks the tolerance for a conveyor against nominal net and gross weights. Success carries only
 * MediatR's Unit, so the outcome is either a pass or an IValidationState failure.
 */
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services
{
    public interface IToleranceValidator
    {
        Task<Result<Unit, IValidationState>> CheckTolerance(int conveyorNumber, decimal nominalNetWeight, decimal nominalGrossWeight, CancellationToken cancellationToken);
    }
}
