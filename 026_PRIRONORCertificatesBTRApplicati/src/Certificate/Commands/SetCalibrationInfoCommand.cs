using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BTR.Application.Certificate.Commands
{
    /// <summary> Sets the test date, next test date and remarks of the certificate. </summary>
    public class SetCalibrationInfoCommand : IRequest<Result<Unit, IValidationState>>
    {
        public CalibrationInfoCandidate CalibrationInfo { get; init; }
    }
}
