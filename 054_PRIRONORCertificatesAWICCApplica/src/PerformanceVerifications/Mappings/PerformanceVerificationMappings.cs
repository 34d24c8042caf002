/*
 * Registers the AutoMapper conversions between the performance verification aggregate, its panels
 * and its questions and their DTOs in both directions, plus one-way maps from each DTO to its
 * candidate type. Answers travel as strings: the answer value object maps to its Name, and a
 * string maps back through the answer's Create factory.
 */
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.PerformanceVerifications.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Mappings;

/// <summary>
/// AutoMapper profile for performance verification mappings.
/// </summary>
public class PerformanceVerificationMappings : Profile
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PerformanceVerificationMappings"/> class.
    /// </summary>
    public PerformanceVerificationMappings()
    {
        CreateMap<PerformanceVerification, PerformanceVerificationDto>()
            .ReverseMap();

        CreateMap<PerformanceVerificationQuestionPanel, PerformanceVerificationQuestionPanelDto>()
            .ReverseMap();

        // Answer is mapped explicitly, and its conversion uses the answer-to-string map registered
        // below.
        CreateMap<PerformanceVerificationQuestion, PerformanceVerificationQuestionDto>()
            .ForMember(s => s.Answer,
                       o => o.MapFrom(d => d.Answer))
            .ReverseMap();

        CreateMap<PerformanceVerificationDto, PerformanceVerificationCandidate>();
        CreateMap<PerformanceVerificationQuestionPanelDto, PerformanceVerificationQuestionPanelCandidate>();
        CreateMap<PerformanceVerificationQuestionDto, PerformanceVerificationQuestionCandidate>();

        // Reading Value unwraps the object returned by Create for the given string.
        CreateMap<PerformanceVerificationAnswer, string>()
            .ConstructUsing(s => s.Name)
            .ReverseMap()
            .ConstructUsing(s => PerformanceVerificationAnswer.Create(s).Value);
    }
}
