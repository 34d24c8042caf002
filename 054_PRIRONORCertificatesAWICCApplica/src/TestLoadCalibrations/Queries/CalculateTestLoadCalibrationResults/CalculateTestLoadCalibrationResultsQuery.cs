/*
 * Wraps the inputs for a test load calibration result calculation (nominal, standard and test-load
 * weights, stage, lane and conveyor position, weight ids, mass unit and article) as a MediatR
 * request answered with a TestLoadCalibrationResultsDto.
 */
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Dto;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.CalculateTestLoadCalibrationResults
{
    public class CalculateTestLoadCalibrationResultsQuery : IRequest<TestLoadCalibrationResultsDto>
    {
        public decimal NominalWeight { get; set; }

        public decimal StandardWeight1 { get; set; }

        public decimal StandardWeight2 { get; set; }

        public decimal TestLoad1 { get; set; }

        public decimal TestLoad2 { get; set; }

        public string Stage { get; set; }

        public int LaneNumber { get; set; }

        public int ConveyorNumber { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null unless the sender sets it.
        /// </summary>
        public IReadOnlyCollection<WeightId> WeightIds { get; set; }

        public string AWIMassUnitOfMeasure { get; set; }

        public string ArticleId { get; set; }
    }
}
