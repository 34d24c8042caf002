/*
 * Builds the AutoMapper maps that turn shared application DTOs for weight sets, test loads and
 * linearity, repeatability and eccentricity test points into the storage models. Most numeric
 * members pass through the ToDisplay or ToIndication extensions, so the stored value carries its
 * display form. Nested members such as set items, used weights, tare vessels and readings are
 * converted by the other maps declared in the same constructor, so a parent map depends on the map
 * for its element type being registered here too.
 */
using System;
using System.Linq;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models.Common;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Mapping
{
    public class StorageMappingProfile : AutoMapper.Profile
    {
        /// <summary>
        /// AutoMapper resolves nested maps once the whole configuration is built, so the order of
        /// the CreateMap calls below does not matter.
        /// </summary>
        public StorageMappingProfile()
        {
            // Desc always becomes a two-element array, even when one or both descriptions are
            // null. Tags combines two flags: a primary, imported set gives Default|Imported, and a
            // set that is neither gives 0.
            CreateMap<WeightSetDto, Models.Common.WeightSet>()
                .ForMember(x => x.Type, opt => opt.MapFrom(src => src.Type))
                .ForMember(x => x.Class, opt => opt.MapFrom(src => src.Class))
                .ForMember(x => x.System, opt => opt.MapFrom(src => src.WeightSystem))
                .ForMember(x => x.CalibDueDate, opt => opt.MapFrom(src => src.CalibrationDueDate))
                .ForMember(x => x.CalibLab, opt => opt.MapFrom(src => src.CalibrationLab))
                .ForMember(x => x.CertNo, opt => opt.MapFrom(src => src.CertificateNumber))
                .ForMember(x => x.Desc, opt => opt.MapFrom(src => new[] {src.Description1, src.Description2}))
                .ForMember(x => x.IssueDate, opt => opt.MapFrom(src => src.IssueDate))
                .ForMember(x => x.Order, opt => opt.MapFrom(src => src.Order))
                .ForMember(x => x.Tags, opt => opt.MapFrom(src => (EquipmentTags) ((src.IsPrimary ? EquipmentTags.Default : 0) | (src.IsImported ? EquipmentTags.Imported : 0))))
                .ForMember(x => x.EquipNo, opt => opt.MapFrom(src => src.WeightSetNumber))
                .ForMember(x => x.Weights, opt => opt.MapFrom(src => src.Items))
                ;

            // EquipNo and WeightNo are unpacked from the item's WeightId rather than copied as a
            // whole. Tags is WeightBasket for a basket and None otherwise.
            CreateMap<WeightSetItemDto, Models.Common.WeightSetItem>()
                .ForMember(x => x.Desc, opt => opt.MapFrom(src => src.Description))
                .ForMember(x => x.ToleranceInGrams, opt => opt.MapFrom(src => src.ToleranceInGrams))
                .ForMember(x => x.UncertaintyInGrams, opt => opt.MapFrom(src => src.UncertaintyInGrams))
                .ForMember(x => x.NominalInGrams, opt => opt.MapFrom(src => src.NominalInGrams))
                .ForMember(x => x.CmvInGrams, opt => opt.MapFrom(src => src.CmvInGrams))
                .ForMember(x => x.EquipNo, opt => opt.MapFrom(src => src.WeightId.WeightSetNumber.Value))
                // The unit is stored through the mass unit mapper, which 065's domain mapper reads it back with.
                .ForMember(x => x.UoM, opt => opt.MapFrom(src => MUoMMapper.Instance.Convert(src.NominalUnitOfMeasure)))
                .ForMember(x => x.WeightNo, opt => opt.MapFrom(src => src.WeightId.WeightNo))
                .ForMember(x => x.Nominal, opt => opt.MapFrom(src => src.WeightId.Nominal))
                .ForMember(x => x.Tags, opt => opt.MapFrom(src => src.IsWeightBasket ? WeightTags.WeightBasket : WeightTags.None))
                ;
            // A missing Deviation is stored as the display of the default value because of
            // GetValueOrDefault, not as null. The TestLoad map below handles Cmv the other way.
            // PointNumber comes from the point's id, not from its position in a list.
            CreateMap<Shared.Application.Linearity.Dto.LinearityTestPointDto, Models.LinearityTestPoint>()
                .ForMember(x => x.Deviation, opt =>
                    opt.MapFrom(src => src.Deviation.GetValueOrDefault().ToDisplay()))
                .ForMember(x => x.IsSensitivity, opt => opt.MapFrom(src => src.IsSensitivityPoint))
                .ForMember(x => x.Load, opt => opt.MapFrom(src => src.TestLoad))
                .ForMember(x => x.PointResult, opt => opt.MapFrom(src => src.Result))
                .ForMember(x => x.Reading, opt => opt.MapFrom(src => src.Reading))
                .ForMember(x => x.Tare, opt => opt.MapFrom(src => src.Tare.ToDisplay()))
                .ForMember(x => x.Tolerance, opt => opt.MapFrom(src => src.Tolerance.ToDisplay()))
                .ForMember(x => x.PointNumber, opt => opt.MapFrom(src => src.PointId.PointNo))
                ;
            // A null Cmv stays null instead of being displayed. UsedWeights is converted element
            // by element through the WeightId map that follows.
            CreateMap<Shared.Application.Common.Dto.TestLoadDto, Models.Common.TestLoad>()
                .ForMember(x => x.Load, opt => opt.MapFrom(src => src.TestLoad.ToDisplay()))
                .ForMember(x => x.Cmv, opt =>
                    opt.MapFrom(src => src.Cmv != default(Numeric?) ? src.Cmv.ToDisplay() : null))
                .ForMember(x => x.UsedWeightIds, opt => opt.MapFrom(src => src.UsedWeights))
                ;
            //WeightId
            CreateMap<Shared.Types.WeightId, Models.Common.WeightId>()
                .ForMember(x => x.WeightNo, opt => opt.MapFrom(src => src.WeightNo))
                .ForMember(x => x.Nominal, opt => opt.MapFrom(src => src.Nominal))
                .ForMember(x => x.EquipNo, opt => opt.MapFrom(src => src.WeightSetNumber.Value))
                ;
            // ToIndication receives the reading number along with the value, so each indication is
            // tagged with its position.
            CreateMap<Shared.Application.Linearity.Dto.LinearityTestReadingDto, Models.TestReading>()
                .ForMember(x => x.Position, opt => opt.MapFrom(src => src.ReadingId.ReadingNo))
                .ForMember(x => x.Indication, opt => opt.MapFrom(src => src.Value.ToIndication(src.ReadingId.ReadingNo)))
                ;
            // This uses the resolver form of MapFrom because the indication needs several
            // statements to build.
            CreateMap<RepeatabilityTestReadingDto, Models.TestReading>()
                .ForMember(x => x.Position, opt => opt.MapFrom(src => src.ReadingId.ReadingNo))
                .ForMember(x => x.Indication, opt => opt.MapFrom((src, _) => {
                    // The indication is first built from the value and reading number, just as in
                    // the linearity map.
                    var indication = src.Indication.ToIndication(src.ReadingId.ReadingNo);
                    // Source and timestamp are copied onto the built indication afterwards, so
                    // they always reflect the reading DTO.
                    indication.Source = src.ValueSource.ToValueSource();
                    indication.TimeStamp = src.TimeStamp;
                    return indication;
                }))
                ;
            // Only name conventions apply here, so every member must match by name between the two
            // types.
            CreateMap<TareVesselDto, Models.TareVessel>();

            // The stored Tolerance is taken from Requirement, not from a member called Tolerance.
            // Load, TareVessel and Readings go through the TestLoad, TareVessel and repeatability
            // reading maps above.
            CreateMap<RepeatabilityTestPointDto, Models.RepeatabilityTestPoint>()
                .ForMember(x => x.Load, opt => opt.MapFrom(src => src.TestLoad))
                .ForMember(x => x.Tolerance, opt => opt.MapFrom(src => src.Requirement.ToDisplay()))
                .ForMember(x => x.PointResult, opt => opt.MapFrom(src => src.Result))
                .ForMember(x => x.Tare, opt => opt.MapFrom(src => src.Tare.ToDisplay()))
                .ForMember(x => x.SmallestNetWeight, opt => opt.MapFrom(src => src.SmallestNetWeight.ToDisplay()))
                .ForMember(x => x.Mean, opt => opt.MapFrom(src => src.Mean.ToDisplay()))
                .ForMember(x => x.StdDev, opt => opt.MapFrom(src => src.StdDev.ToDisplay()))
                .ForMember(x => x.MinWeight, opt => opt.MapFrom(src => src.MinimumWeight.ToDisplay()))
                .ForMember(x => x.Assessment, opt => opt.MapFrom(src => src.Assessment.ToDisplay()))
                .ForMember(x => x.IsRule41dApplied, opt => opt.MapFrom(src => src.IsRule41dApplied))
                .ForMember(x => x.TareVessel, opt => opt.MapFrom(src => src.TareVessel))
                .ForMember(x => x.Readings, opt => opt.MapFrom(src => src.Readings))
                ;
            // TestId is unwrapped to its inner Id, and Source comes from TestSource. Other members
            // rely on name matching.
            CreateMap<RepeatabilityTestDto, Models.RepeatabilityTest>()
                .ForMember(x => x.TestId, opt => opt.MapFrom(src => src.TestId.Id))
                .ForMember(x => x.Source, opt => opt.MapFrom(src => src.TestSource))
                ;
            // Readings are built inline here and do not use a registered map. A reading without a
            // timestamp gets the current UTC time, so mapping the same DTO twice can store
            // different times. Source is chosen per point: a Manual test marks every reading
            // Edited, and any other source marks it Auto. PlatterLoc and Position both take the
            // reading number, so reading 3 sits at platter location 3. A missing indication is
            // stored from the default value's original and display forms. ToArray materialises the
            // sequence at the time of mapping.
            CreateMap<Shared.Application.Eccentricity.Dto.EccentricityTestPointDto,
                    Models.EccentricityTestPoint>()
                .ForMember(x => x.Load, opt => opt.MapFrom(src => src.TestLoad))
                .ForMember(x => x.MaxDeviation, opt => opt.MapFrom(src => src.MaximumDeviation.ToDisplay()))
                .ForMember(x => x.PointResult, opt => opt.MapFrom(src => src.Result))
                .ForMember(x => x.Readings, opt => opt.MapFrom(src =>
                    src.Readings.Select(x =>
                            new Models.EccentricityReading()
                            {
                                Deviation = x.Deviation.ToDisplay(),
                                Indication = new Models.Common.TrackableIndication()
                                {
                                    TimeStamp = x.TimeStamp ?? DateTime.UtcNow,
                                    IndicationNumber = x.ReadingId.ReadingNo,
                                    Value = x.Indication.GetValueOrDefault().OriginalValue,
                                    Source = src.Source == Shared.Enums.TestSource.Manual ?
                                        Models.Common.ValueSource.Edited : Models.Common.ValueSource.Auto,
                                    Display = x.Indication.GetValueOrDefault().ToDisplay().Display
                                },
                                PlatterLoc = x.ReadingId.ReadingNo,
                                Position = x.ReadingId.ReadingNo
                            })
                        .ToArray()))
                .ForMember(x => x.Tolerance, opt => opt.MapFrom(src => src.Tolerance.ToDisplay()))
                .ForMember(x => x.UseTare, opt => opt.MapFrom(src => src.UseTare))
                ;
        }
    }
}
