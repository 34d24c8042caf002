/*
 * Registers two-way AutoMapper maps, via ReverseMap, between the AWICC test-order contract types
 * and their DTOs. Only test loads need custom rules, because their weights arrive as strings and
 * are parsed to decimals with the current thread culture.
 */
using AutoMapper;
using System.Globalization;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Mappings.AWICC;

public class TestOrderProfile : Profile
{
    public TestOrderProfile()
    {
        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestOrder, Dto.AWICC.TestOrderDto>()
            .ReverseMap();

        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.AWITestOrderResponse, Dto.AWICC.AWITestOrderResponseDto>()
            .ReverseMap();

        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestExecution, Dto.AWICC.TestExecutionDto>()
            .ReverseMap();

        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.Test, Dto.AWICC.TestDto>()
            .ReverseMap();

        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TargetLoad, Dto.AWICC.TargetLoadDto>()
            .ReverseMap();

        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.WeighingIndicationRecord, Dto.AWICC.WeighingIndicationRecordDto>()
            .ReverseMap();

        // decimal.Parse with a format provider uses NumberStyles.Number, which accepts group
        // separators. For example, "1,5" gives 1.5 under a comma-decimal culture such as de-DE but
        // 15 under en-US. Net and gross weights are required, so null or blank text throws and
        // fails the mapping.
        CreateMap<LARS.Contracts.DataContracts.DirectConnect.TestOrders.AWICC.TestLoad, Dto.AWICC.TestLoadDto>()
            .ForMember(dest => dest.TestLoadReferenceWeight, o => o.MapFrom(src => MapToNullableDecimal(src.TestLoadReferenceWeight)))
            .ForMember(dest => dest.TestLoadNetNominalWeight, o => o.MapFrom(src => decimal.Parse(src.TestLoadNetNominalWeight, CultureInfo.CurrentCulture)))
            .ForMember(dest => dest.TestLoadGrossNominalWeight, o => o.MapFrom(src => decimal.Parse(src.TestLoadGrossNominalWeight, CultureInfo.CurrentCulture)))
            .ReverseMap();
    }

    /// <summary>
    /// Lets the reference weight be absent: null, empty or whitespace text yields null, and any
    /// other text is parsed like the net and gross weights.
    /// </summary>
    private static decimal? MapToNullableDecimal(string source)
    {
        if (string.IsNullOrWhiteSpace(source))
            return null;

        return decimal.Parse(source, CultureInfo.CurrentCulture);
    }
}
