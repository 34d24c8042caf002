/*
 * Registers a name-based AutoMapper map from the sensitivity adjustment model to its prior
 * as-found event.
 */
using AutoMapper;

using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Mapping
{
    public class TestDetailsMappingProfile : Profile
    {
        public TestDetailsMappingProfile()
        {
            CreateMap<SensitivityAdjustmentModel, PriorAsFoundSensitivityAdjustmentSetEvent>();
        }
    }
}
