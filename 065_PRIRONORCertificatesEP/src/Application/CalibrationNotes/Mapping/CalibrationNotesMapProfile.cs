/*
 * Registers an AutoMapper profile with a single map, from CalibrationInfoModel to
 * CalibrationNotesSetEvent, using AutoMapper's default member-matching conventions.
 */
using AutoMapper;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.CalibrationNotes.Events;

namespace PRIRONOR.Certificates.EP.Application.CalibrationNotes.Mapping
{
    public class CalibrationNotesMapProfile : Profile
    {
        public CalibrationNotesMapProfile()
        {
            CreateMap<CalibrationInfoModel, CalibrationNotesSetEvent>();
        }
    }
}
