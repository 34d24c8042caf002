/*
 * Data carrier for one repeatability test result: its key and static test id, the test load used,
 * the computed standard deviation and range, and the collected readings.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Domain.Repeatability;
using PRIRONOR.Certificates.Shared.Types;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Tests.Static
{
    public class RepeatabilityTestDto
    {
        public Guid Id { get; set; }
        public StaticTestId TestId { get; set; }
        public TestLoadDto TestLoad { get; set; }
        public Numeric StandardDeviation { get; set; }
        public Numeric Range { get; set; }
        /// <summary>
        /// Filled by RepeatabilityMapProfile from the model's GetIndications result.
        /// </summary>
        public IReadOnlyCollection<RepeatabilityTestReadingDto> Indications { get; set; }
    }
}
