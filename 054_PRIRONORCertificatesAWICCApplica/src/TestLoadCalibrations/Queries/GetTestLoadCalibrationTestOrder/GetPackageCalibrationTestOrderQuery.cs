/*
 * Defines a MediatR request for the calibration test order of one article at a given stage, lane
 * and conveyor.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestLoadCalibrationDefinition.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.GetTestLoadCalibrationTestOrder
{
    /// <summary>
    /// The result holds either a TestOrderDto or an IValidationState; the lane and conveyor numbers
    /// are plain ints with no range enforced here.
    /// </summary>
    public record GetPackageCalibrationTestOrderQuery(string Stage, int LaneNumber, int ConveyorNumber, string ArticleId)
        : IRequest<Result<TestOrderDto, IValidationState>>;
}
