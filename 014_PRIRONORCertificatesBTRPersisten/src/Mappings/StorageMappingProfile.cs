/*
 * Configures AutoMapper to turn the BTR domain model into the storage models written by the
 * persistence layer. The certificate aggregate, customer, weighing devices, test details, weight
 * sets, test points and numeric values are each mapped this way. Maps chain through one another:
 * the certificate map reaches the customer and calibration maps, the device map reaches the
 * location and range maps, and the weight-set maps reach their items. Numeric values become
 * DecimalDisplay or DisplayValueInfo objects. Members marked Ignore, such as Devices, Tests, Test,
 * AsFound, AsLeft, Canceled, Completed, ModelVersion and PercentError, are left as the destination
 * object already holds them.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Mappings
{
    using System.Linq;
    using AutoMapper;
    using PRIRONOR.Certificates.BTR.Domain.Context.Certificate;
    using PRIRONOR.Certificates.BTR.Domain.Context.Certificate.Customer;
    using PRIRONOR.Certificates.BTR.Domain.Context.Devices;
    using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Common;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Customer;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Device;
    using PRIRONOR.Certificates.BTR.Persistence.Models.Test;
    using PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets;
    using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
    using PRIRONOR.Certificates.Shared.Domain.WeightSets;
    using PRIRONOR.Certificates.Shared.Types;

    /// <summary>
    /// As an AutoMapper Profile, these maps take effect only once the profile is added to a
    /// MapperConfiguration.
    /// </summary>
    public class StorageMappingProfile : Profile
    {
        public StorageMappingProfile()
        {
            // Id.Value flattens the strongly typed id to its raw value. Code is the constant
            // "BTRM" whatever the source holds. CalibrationInfo and Customer go through the
            // CalibrationInfoObject and CustomerEntity maps below, and this map leaves Devices
            // untouched.
            CreateMap<BtrCertificateAggregate, BtrCertificateStorage>()
                .ForMember(d => d.OrderNo, opt => opt.MapFrom(s => s.OrderNumber))
                .ForMember(d => d.ServiceProvider, opt => opt.MapFrom(s => s.ServiceProvider))
                .ForMember(d => d.ModelVersion, opt => opt.Ignore())
                .ForMember(d => d.CalibNotes, opt => opt.MapFrom(s => s.CalibrationInfo))
                .ForMember(d => d.Canceled, opt => opt.Ignore())
                .ForMember(d => d.CertificateId, opt => opt.MapFrom(s => s.Id.Value))
                .ForMember(d => d.Code, opt => opt.MapFrom(s => "BTRM"))
                .ForMember(d => d.Devices, opt => opt.Ignore())
                .ForMember(d => d.Completed, opt => opt.Ignore())
                .ForMember(d => d.Customer, opt => opt.MapFrom(s => s.Customer))
                .ForMember(d => d.IsSample, opt => opt.MapFrom(s => s.IsSample));

            // Test dates in the domain become calibration dates in storage: NextTestDate feeds
            // NextCalibDate and CurrentTestDate feeds CurrentCalibDate.
            CreateMap<CalibrationInfoObject, CalibDetailsStorage>()
                .ForMember(d => d.NextCalibDate, opt => opt.MapFrom(s => s.NextTestDate))
                .ForMember(d => d.Remarks, opt => opt.MapFrom(s => s.Remarks))
                .ForMember(d => d.CurrentCalibDate, opt => opt.MapFrom(s => s.CurrentTestDate));

            // The typed id is flattened to Id.Value, and CustomerContact is renamed to Contact,
            // which is filled by the contact map that follows.
            CreateMap<CustomerEntity, CustomerStorage>()
                .ForMember(d => d.StateProvince, opt => opt.MapFrom(s => s.StateProvince))
                .ForMember(d => d.CustomerId, opt => opt.MapFrom(s => s.Id.Value))
                .ForMember(d => d.Addresses, opt => opt.MapFrom(s => s.Addresses))
                .ForMember(d => d.Names, opt => opt.MapFrom(s => s.Names))
                .ForMember(d => d.PostalCode, opt => opt.MapFrom(s => s.PostalCode))
                .ForMember(d => d.City, opt => opt.MapFrom(s => s.City))
                .ForMember(d => d.Contact, opt => opt.MapFrom(s => s.CustomerContact))
                .ForMember(d => d.Country, opt => opt.MapFrom(s => s.Country));

            // Email wraps a Value. The null-conditional leaves the stored Email null when the
            // contact has no email, instead of throwing.
            CreateMap<CustomerContactObject, CustomerContactStorage>()
                .ForMember(d => d.Email, opt => opt.MapFrom((s, d) => s.Email?.Value))
                .ForMember(d => d.Phone, opt => opt.MapFrom(s => s.Phone))
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.Name));

            // Typed ids are flattened to their values, and Class is stored as its ToString name.
            // The unit of measure is converted through the shared MUoMMapper instance. Location
            // becomes CalibrationPlace via the DeviceLocationObject map, and Ranges use the range
            // map. In the InstrumentType switch, any TD value other than the four listed falls to
            // the discard arm and is stored as NotDefined. Tests is ignored here.
            CreateMap<WeighingDeviceEntity, WeighingDeviceStorage>()
                .ForMember(d => d.Manufacturer, opt => opt.MapFrom(s => s.Manufacturer))
                .ForMember(d => d.DeviceId, opt => opt.MapFrom(s => s.Id.Value))
                .ForMember(d => d.SerialNo, opt => opt.MapFrom(s => s.SerialNumber))
                // The registry's MI, MR, SR and WC, as 091's InstrumentTypeConverter reads them into the TD enum.
                .ForMember(d => d.InstrumentType, opt => opt.MapFrom((s, d) => s.InstrumentType switch
                {
                    TD.Contracts.Devices.Enums.InstrumentType.Undefined => InstrumentType.MultiInterval,
                    TD.Contracts.Devices.Enums.InstrumentType.PowerMeter => InstrumentType.MultipleRange,
                    TD.Contracts.Devices.Enums.InstrumentType.PowerSensor => InstrumentType.SingleRange,
                    TD.Contracts.Devices.Enums.InstrumentType.ScaleReadout => InstrumentType.WindowComparator,
                    _ => InstrumentType.NotDefined
                }))
                .ForMember(d => d.AlternateAssetNo, opt => opt.MapFrom(s => s.AlternateAssetNumber))
                .ForMember(d => d.AlternateModel, opt => opt.MapFrom(s => s.AlternateModel))
                .ForMember(d => d.AssetNo, opt => opt.MapFrom(s => s.AssetNumber))
                .ForMember(d => d.CalibrationPlace, opt => opt.MapFrom(s => s.Location))
                .ForMember(d => d.IsPrimary, opt => opt.MapFrom(s => s.IsPrimary))
                .ForMember(d => d.Class, opt => opt.MapFrom(s => s.Class.ToString()))
                .ForMember(d => d.Model, opt => opt.MapFrom(s => s.Model))
                .ForMember(d => d.Ranges, opt => opt.MapFrom(s => s.Ranges))
                .ForMember(d => d.Type, opt => opt.MapFrom(s => s.Type))
                .ForMember(d => d.UoM, opt => opt.MapFrom(s => MUoMMapper.Instance.Convert(s.UnitOfMeasure)))
                .ForMember(d => d.Tests, opt => opt.Ignore());
            // WeightSets on the aggregate is a wrapper: its inner WeightSets collection and its
            // UseCmv flag are lifted onto the storage object. Test is ignored, so this map never
            // fills it.
            CreateMap<DeviceTestsAggregate, TestsDetailsStorage>()
                .ForMember(d => d.SelectedWeightSets, opt => opt.MapFrom(s => s.WeightSets.WeightSets))
                .ForMember(d => d.UseCmv, opt => opt.MapFrom(s => s.WeightSets.UseCmv))
                .ForMember(d => d.Remarks, opt => opt.MapFrom(s => s.Remarks))
                .ForMember(d => d.Conditions, opt => opt.MapFrom(s => s.TestConditions))
                .ForMember(d => d.Test, opt => opt.Ignore());

            // ConstructUsing builds the result by mapping the wrapped WeightSet with the
            // WeightSetEntity map below. Unlike ConvertUsing, member mapping still runs
            // afterwards, so any WeightSetUsageObject member whose name matches a WeightSetStorage
            // member is mapped onto that result.
            CreateMap<WeightSetUsageObject, WeightSetStorage>()
                .ConstructUsing((s, context) => context.Mapper.Map<WeightSetStorage>(s.WeightSet));
            // Desc always becomes a two-element array, Description1 then Description2, even when
            // either is null. Tags combine flags bitwise: IsPrimary true with IsImported false
            // gives Primary; both true gives Primary | Imported; both false gives 0. Elements go
            // to Weights through the WeightSetItemObject map.
            CreateMap<WeightSetEntity, WeightSetStorage>()
                .ForMember(x => x.Type, opt => { opt.MapFrom(src => src.Type); })
                 .ForMember(d => d.Class, opt => { opt.MapFrom(s => s.Class); })
                .ForMember(d => d.System, opt =>
                {
                    opt.MapFrom(s => s.WeightSystem);
                })
                .ForMember(x => x.CalibDueDate, opt => { opt.MapFrom(src => src.CalibrationDueDate); })
                .ForMember(x => x.CalibLab, opt => { opt.MapFrom(src => src.CalibrationLab); })
                .ForMember(x => x.CertNo, opt => { opt.MapFrom(src => src.CertificateNumber); })
                .ForMember(d => d.Desc, opt => opt.MapFrom(s => new []{s.Description1, s.Description2}))
                .ForMember(x => x.IssueDate, opt => { opt.MapFrom(src => src.IssueDate); })
                .ForMember(x => x.Order, opt => { opt.MapFrom(src => src.Order); })
                .ForMember(x => x.Tags, opt => { opt.MapFrom<EquipmentTags>(src => (EquipmentTags)((src.IsPrimary ? (int) EquipmentTags.Primary : 0) | (src.IsImported ? (int) EquipmentTags.Imported : 0)));})
                .ForMember(x => x.EquipNo, opt => { opt.MapFrom(src => src.Id.Value); })
                .ForMember(x => x.Weights, opt => { opt.MapFrom(src => src.Elements); });

            // No unit conversion happens for Tolerance, Uncertainty, Nominal or Conventional here;
            // they go straight to the InGrams members. Only UoM is converted, from
            // NominalUnitOfMeasure. EquipNo comes from the weight id's set number, so each item
            // repeats its set's number. Tags is WeightBasket only when IsWeightBasket is true,
            // otherwise None.
            CreateMap<WeightSetItemObject, WeightSetItemStorage>()
                .ForMember(x => x.Desc, opt => { opt.MapFrom(src => src.Description); })
                .ForMember(x => x.ToleranceInGrams, opt => { opt.MapFrom(src => src.Tolerance); })
                .ForMember(x => x.UncertaintyInGrams, opt => { opt.MapFrom(src => src.Uncertainty); })
                .ForMember(x => x.NominalInGrams, opt => { opt.MapFrom(src => src.Nominal); })
                .ForMember(x => x.CmvInGrams, opt => { opt.MapFrom(src => src.Conventional); })
                .ForMember(x => x.EquipNo, opt => { opt.MapFrom(src => src.WeightId.WeightSetNumber.Value); })
                .ForMember(x => x.UoM, opt => { opt.MapFrom(src => MUoMMapper.Instance.Convert(src.NominalUnitOfMeasure)); })
                .ForMember(x => x.WeightNo, opt => { opt.MapFrom(src => src.WeightId.WeightNo); })
                .ForMember(x => x.Nominal, opt => { opt.MapFrom(src => src.WeightId.Nominal); })
                .ForMember(x => x.Tags, opt => { opt.MapFrom(src => src.IsWeightBasket ? WeightTags.WeightBasket : WeightTags.None); });

            // Building, floor and room are copied one for one.
            CreateMap<DeviceLocationObject, LocationStorage>()
                .ForMember(d => d.Building, opt => opt.MapFrom(s => s.Building))
                .ForMember(d => d.Floor, opt => opt.MapFrom(s => s.Floor))
                .ForMember(d => d.Room, opt => opt.MapFrom(s => s.Room));

            // Readability becomes DValue, Verification becomes EValue, and the typed range id is
            // flattened into RangeNo.
            CreateMap<WeighingDeviceRangeEntity, WeighingDeviceRangeStorage>()
                .ForMember(d => d.Capacity, opt => opt.MapFrom(s => s.Capacity))
                .ForMember(d => d.DValue, opt => opt.MapFrom(s => s.Readability))
                .ForMember(d => d.EValue, opt => opt.MapFrom(s => s.Verification))
                .ForMember(d => d.RangeNo, opt => opt.MapFrom(s => s.Id.Value));

            // Value keeps the unrounded OriginalValue. Display receives one DisplayValueInfo
            // carrying the rounded value, format and formatted text. The resolver is handed the
            // destination's current Display collection as coll.
            CreateMap<Numeric, DecimalDisplay>()
                .ForMember(d => d.Value, opt => opt.MapFrom(s => s.OriginalValue))
                .ForMember(d => d.Display, opt => opt.MapFrom((Numeric src, DecimalDisplay dst, System.Collections.ObjectModel.Collection<DisplayValueInfo> coll, ResolutionContext context) =>
                {
                    // The entry is added, not swapped in, so anything the destination collection
                    // already held stays ahead of it.
                    coll.Add(context.Mapper.Map<Numeric, DisplayValueInfo>(src));
                    // Returning the same collection makes AutoMapper assign it back to Display.
                    return coll;
                }));
            // Value here is RoundedValue, whereas DecimalDisplay.Value holds the original. Name is
            // set explicitly to null.
            CreateMap<Numeric, DisplayValueInfo>()
                .ForMember(d => d.FormattedValue, opt => opt.MapFrom(s => s.FormattedValue))
                .ForMember(d => d.Value, opt => opt.MapFrom(s => s.RoundedValue))
                .ForMember(d => d.Format, opt => opt.MapFrom(s => s.Format))
                .ForMember(d => d.Name, opt => opt.MapFrom<string>(s => null));

            // Same shape as the Numeric map, applied to ranged values. The range id is not carried
            // into DecimalDisplay.
            CreateMap<RangedNumeric, DecimalDisplay>()
                .ForMember(d => d.Value, opt => opt.MapFrom(s => s.OriginalValue))
                .ForMember(d => d.Display, opt => opt.MapFrom((RangedNumeric src, DecimalDisplay dst, System.Collections.ObjectModel.Collection<DisplayValueInfo> coll, ResolutionContext context) =>
                {
                    // The explicit type arguments select the RangedNumeric-to-DisplayValueInfo map
                    // defined next.
                    coll.Add(context.Mapper.Map<RangedNumeric, DisplayValueInfo>(src));
                    // Returning the collection assigns it back to Display, with the new entry
                    // appended after any existing ones.
                    return coll;
                }));
            // Mirrors the Numeric-to-DisplayValueInfo map: rounded value, format and formatted
            // text are copied, and Name is set to null.
            CreateMap<RangedNumeric, DisplayValueInfo>()
                .ForMember(d => d.FormattedValue, opt => opt.MapFrom(s => s.FormattedValue))
                .ForMember(d => d.Value, opt => opt.MapFrom(s => s.RoundedValue))
                .ForMember(d => d.Format, opt => opt.MapFrom(s => s.Format))
                .ForMember(d => d.Name, opt => opt.MapFrom<string>(s => null));

            // The five test-condition flags are copied one for one.
            CreateMap<BasicTestConditionsObject, TestConditionsStorage>()
                .ForMember(d => d.AdjustmentsMade, opt => opt.MapFrom(s => s.AdjustmentsMade))
                .ForMember(d => d.UsePercentError, opt => opt.MapFrom(s => s.UsePercentError))
                .ForMember(d => d.SkipAsLeft, opt => opt.MapFrom(s => s.SkipAsLeft))
                .ForMember(d => d.MalfunctioningDevice, opt => opt.MapFrom(s => s.MalfunctioningDevice))
                .ForMember(d => d.SkipAsFound, opt => opt.MapFrom(s => s.SkipAsFound));

            // The source is the ITestLoad interface, so any implementation maps here.
            // TestLoadValue becomes Load, and each entry of UsedWeightIds goes through the
            // WeightId map below.
            CreateMap<ITestLoad, TestLoadStorage>()
                .ForMember(d => d.Cmv, opt => opt.MapFrom(s => s.Cmv))
                .ForMember(d => d.Load, opt => opt.MapFrom(s => s.TestLoadValue))
                .ForMember(d => d.UsedWeightIds, opt => opt.MapFrom(s => s.UsedWeightIds));
            // Full names are needed because both imported namespaces define a WeightId.
            // WeightSetNumber is flattened to its Value.
            CreateMap<PRIRONOR.Certificates.Shared.Types.WeightId, PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets.WeightId>()
                .ForMember(d => d.EquipNo, opt => opt.MapFrom(s => s.WeightSetNumber.Value))
                .ForMember(d => d.Nominal, opt => opt.MapFrom(s => s.Nominal))
                .ForMember(d => d.WeightNo, opt => opt.MapFrom(s => s.WeightNo));

            // PointNumber comes from the composite id's PointNo. AsFound and AsLeft are ignored,
            // so this map never fills the readings.
            CreateMap<BasicTestPointEntity, BasicTestPointStorage>()
                .ForMember(d => d.PointNumber, opt => opt.MapFrom(s => s.Id.PointNo))
                .ForMember(d => d.Load, opt => opt.MapFrom(s => s.TestLoad))
                .ForMember(d => d.AsFound, opt => opt.Ignore())
                .ForMember(d => d.AsLeft, opt => opt.Ignore());

            // Value takes the unrounded OriginalValue, and RangeNo is null when the indication's
            // value has no range id. PercentError is ignored. Display reuses the
            // RangedNumeric-to-DisplayValueInfo map on src.Value.
            CreateMap<BasicTestPointIndicationEntity, TestReadingStorage>()
                .ForMember(d => d.TimeStamp, opt => opt.MapFrom(s => s.Timestamp))
                .ForMember(d => d.PercentError, opt => opt.Ignore())
                .ForMember(d => d.Value, opt => opt.MapFrom(s => s.Value.OriginalValue))
                .ForMember(d => d.RangeNo, opt => opt.MapFrom((s, d) => s.Value.RangeId?.Value))
                .ForMember(d => d.Display, opt => opt.MapFrom((BasicTestPointIndicationEntity src, TestReadingStorage dst, System.Collections.ObjectModel.Collection<DisplayValueInfo> coll, ResolutionContext context) =>
                {
                    // The entry mapped from src.Value is appended to whatever Display already
                    // holds.
                    coll.Add(context.Mapper.Map<RangedNumeric, DisplayValueInfo>(src.Value));
                    // Returning the same collection assigns it back as the reading's Display.
                    return coll;
                }));
        }
    }
}
