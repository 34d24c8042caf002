/*
 * Configures AutoMapper type maps that carry data between ARM service records, PPM specification
 * and certificate models, and the PPM view models. ARM customer and device records map one way
 * into PPM objects, and a pending proposed value wins over the stored one field by field. Most
 * model and view model pairs map by matching member names in both directions through ReverseMap. A
 * few members need custom conversions: option lists, a yes/no flag and a maintenance type picked
 * from a list. Tasks and nested calibration info members are ignored in both directions, so code
 * using these maps must fill them itself.
 */
using AutoMapper;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.ConductivityTOCTest;
using PRIRONOR.Certificates.PPM.Models.FlowMeterTemperatureTest;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoTransmitterUnderTest;
using PRIRONOR.Certificates.PPM.Specification;
using NorreRo.Core.Common;
using NorreRo.PPM.ViewModels.Customer;
using NorreRo.PPM.ViewModels.SystemDefinition;
using NorreRo.PPM.ViewModels.SystemDefinition.SystemParts;
using NorreRo.PPM.ViewModels.TasksPerformed;
using System.Linq;
using NorreRo.PPM.LookupFiles;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Calibration;
using NorreRo.PPM.ViewModels.Final;

namespace NorreRo.PPM.MappingProfiles
{
    /// <summary>
    /// AutoMapper profile that holds every map below; the maps only take effect once the profile is
    /// added to a MapperConfiguration, which then serves all Map calls between these types.
    /// </summary>
    public class PPMProfile : Profile
    {
        /// <summary>
        /// AutoMapper reads a profile's maps from its constructor, so each CreateMap here is
        /// registered once when the configuration is built, not on each Map call.
        /// </summary>
        public PPMProfile()
        {
            // ARM Service to PPM:
            CreateMap<Customer, PPMCustomer>()
                .ForMember(dest => dest.Contact, opt =>
                {
                    // Each member in this map prefers the ProposedChange value and falls back to
                    // the stored one. This is decided per member: if ProposedChange exists but its
                    // Contact is null, the stored Contact is used. The ?? operator only skips
                    // null, so an empty string in the proposal still replaces the stored value.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact);
                })
                .ForMember(dest => dest.LocationNumber, opt =>
                {
                    // LocationNumber has no proposed override; it always comes straight from the
                    // customer's Id.
                    opt.MapFrom(src => src.Id);
                })
                .ForMember(dest => dest.Address1, opt =>
                {
                    // Source and destination names differ here: the proposal's Address, not an
                    // Address1, feeds Address1. Example: a proposal with City set and Address null
                    // gives the proposed City but the stored Address1.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address ?? src.Address1);
                })
                .ForMember(dest => dest.Address2, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address2 ?? src.Address2);
                })
                .ForMember(dest => dest.Address3, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address3 ?? src.Address3);
                })
                .ForMember(dest => dest.Address4, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address4 ?? src.Address4);
                })
                .ForMember(dest => dest.City, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.City ?? src.City);
                })
                .ForMember(dest => dest.Contact, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact);
                })
                .ForMember(dest => dest.Country, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Country ?? src.Country);
                })
                .ForMember(dest => dest.Name, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Name ?? src.Name);
                })
                .ForMember(dest => dest.PhoneNumber, opt =>
                {
                    // The proposal's Phone fills PhoneNumber, because the names do not match and
                    // convention alone would not pair them.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Phone ?? src.Phone);
                })
                .ForMember(dest => dest.PostalCode, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.PostalCode ?? src.PostalCode);
                })
                .ForMember(dest => dest.State, opt =>
                {
                    // StateProvince on either source object becomes State on the PPM customer.
                    opt.MapFrom((src, dest) => src.ProposedChange?.StateProvince ?? src.StateProvince);
                });

            // Device to PPMDevice is one way only; no reverse map is declared, so PPMDevice cannot
            // be mapped back to Device through this profile.
            CreateMap<Device, PPMDevice>()
                .ForMember(dest => dest.StoredDevice, opt =>
                {
                    // StoredDevice takes the whole source object rather than one of its members,
                    // so the PPM device keeps hold of the record it was built from.
                    opt.MapFrom(src => src);
                })
                 .ForMember(dest => dest.Model, opt =>
                 {
                     // ModelName is copied into Model because the names differ.
                     opt.MapFrom(src => src.ModelName);
                 })
                 .ForMember(dest => dest.SerialNumber, opt =>
                 {
                     // A proposed serial number wins whenever it is non-null, even if empty. Only
                     // a null ProposedSerialNumber falls back to SerialNumber.
                     opt.MapFrom((src, dest) => src.ProposedSerialNumber ?? src.SerialNumber);
                 });

           // ARM Specification to PPM and PPM to ViewModels which encapsulates all neccessary data that will be displayed is not avaialbe in the Customer ViewModel:

            CreateMap<PPMSpecDataCustomer, CustomerVM>();
            // Other than Name, members are paired by matching names in both directions.
            CreateMap<CustomerVM, PPMCustomer>()
                .ForMember(dest => dest.Name, opt =>
                {
                    // This is a plain member path, so ReverseMap also sends PPMCustomer.Name back
                    // into CustomerName without a separate rule.
                    opt.MapFrom(src => src.CustomerName);
                })
                .ReverseMap()
                .ForMember(dest => dest.MaintenanceType, opt =>
                {
                    // In the reverse direction, PPMCustomer to CustomerVM, MaintenanceType is an
                    // option object rather than the raw value. The option is therefore looked up
                    // instead of copied.
                    opt.MapFrom<OptionItem<MaintenanceType>>((src, dest) =>
                    {
                        // The lookup reads the destination's own MaintenanceTypes list. The result
                        // is null when that list is null at mapping time or when no option's Value
                        // equals the source MaintenanceType. With options for two types and a
                        // source holding the second, that second option object is assigned.
                        return dest.MaintenanceTypes?.FirstOrDefault(mt => mt.Value == src.MaintenanceType);
                    });
                });
             
            // Use to display first view after all demo information has been entered and this information may be later updated:
            CreateMap<SystemDefinitionData, SystemDefinitionInformationVM>()
                .ReverseMap();
            // To update the demo:
            CreateMap<SystemDefinitionData, SystemDefinitionInstrumentTypeVM>()
                .ReverseMap();

           
            // Used to duplicate PPM Tasks Performed Validation style on SystemDefinitionInfo View:
            CreateMap<SystemPart, SystemPartInfoBaseVM>();
            // These SystemPart maps are one way: each view model takes whatever members share a
            // name with SystemPart, and nothing maps a view model back to a SystemPart.
            CreateMap<SystemPart, SystemPartInfoVM>();
            CreateMap<SystemPart, SystemPartInfoModelVM>();
            CreateMap<SystemPart, SystemPartInfoHousingVM>();
            CreateMap<SystemPart, SystemPartInfoReferenceVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest4000TOCVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest4000TOCeVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest450TOCVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest5000TOCVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest5000TOCeVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest5000TOCiVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTest6000TOCiVM>();
            CreateMap<SystemPart, SystemPartInfoSensorUnderTestVM>();  
            CreateMap<SystemPart, SystemPartInfoSoftwareVM>();
            CreateMap<SystemPart, SystemPartInfoTOCVM>();
            CreateMap<SystemPart, SystemPartInfoTOCSelectVM>();
            CreateMap<SystemPart, SystemPartInfoTransmitterUnderTest5000TOCVM>();
            CreateMap<SystemPart, SystemPartInfoTransmitterUnderTest5000TOCeVM>();
            CreateMap<SystemPart, SystemPartInfoTransmitterUnderTestVM>();

            // Used to create Reports PPM.Models classes:
            CreateMap<SystemPartInfoBase, SystemPartInfoBaseVM>()
                .ReverseMap();
            // From here each report model class pairs with the view model of the same name plus
            // VM, and ReverseMap makes each pair convert both ways by member name.
            CreateMap<SystemPartInfo, SystemPartInfoVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoModel, SystemPartInfoModelVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoHousing, SystemPartInfoHousingVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoReference, SystemPartInfoReferenceVM>()
                .ReverseMap();

            // The sensor-under-test classes map one to one, so a model must be mapped to the view
            // model of its exact type to pick up that type's extra members.
            CreateMap<SystemPartInfoSensorUnderTest4000TOC, SystemPartInfoSensorUnderTest4000TOCVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest4000TOCe, SystemPartInfoSensorUnderTest4000TOCeVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest450TOC, SystemPartInfoSensorUnderTest450TOCVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest5000TOC, SystemPartInfoSensorUnderTest5000TOCVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest5000TOCe, SystemPartInfoSensorUnderTest5000TOCeVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest5000TOCi, SystemPartInfoSensorUnderTest5000TOCiVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest6000TOCi, SystemPartInfoSensorUnderTest6000TOCiVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoSensorUnderTest, SystemPartInfoSensorUnderTestVM>()
                .ReverseMap();

            CreateMap<SystemPartInfoSoftware, SystemPartInfoSoftwareVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoTOC, SystemPartInfoTOCVM>()
                .ReverseMap();
            // Values and Value need custom rules both ways: the model stores plain strings, while
            // the view model stores OptionItem<string> objects.
            CreateMap<SystemPartInfoTOCSelect, SystemPartInfoTOCSelectVM>()
                .ForMember(dest => dest.Values, opt =>
                {
                    // Each string becomes an option that gets the string itself, the destination
                    // view model being filled and the key "Label_" plus the string; a value "A"
                    // yields key "Label_A". A null Values list makes Select throw
                    // ArgumentNullException.
                    opt.MapFrom((src, d) => src.Values.Select(x => new OptionItem<string>(x, d, "Label_" + x)));
                })
                .ForMember(dest => dest.Value, opt =>
                {
                    // The selected value is wrapped the same way. A null src.Value still produces
                    // an option, with key "Label_", because string concatenation treats null as
                    // empty.
                    opt.MapFrom((src, d) => new OptionItem<string>(src.Value, d, "Label_" + src.Value));
                })
                .ReverseMap()
                .ForMember(dest => dest.Values, opt =>
                {
                    // On the way back each option is turned into a string with ToString. The
                    // model's Values only round-trip if OptionItem's ToString returns the stored
                    // value.
                    opt.MapFrom((src, dest) => src.Values.Select(x => x.ToString()));
                })
                .ForMember(dest => dest.Value, opt =>
                {
                    // There is no null check here: a null Value on the view model throws a
                    // NullReferenceException during mapping.
                    opt.MapFrom((src, dest) => src.Value.ToString());
                });

            CreateMap<SystemPartInfoTransmitterUnderTest5000TOC, SystemPartInfoTransmitterUnderTest5000TOCVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoTransmitterUnderTest5000TOCe, SystemPartInfoTransmitterUnderTest5000TOCeVM>()
                .ReverseMap();
            CreateMap<SystemPartInfoTransmitterUnderTest, SystemPartInfoTransmitterUnderTestVM>()
                .ReverseMap();

            // Use to display Tasks Performed which uses PPM.ViewModels.TasksPerformed.OptionInfoVM:
            CreateMap<OptionInfoVM, OptionInfo>()
                .ForMember(dest => dest.IsActionDone, opt =>
                {
                    // Only YesNoOption.Yes becomes true; No and any other value become false.
                    opt.MapFrom((src, dest) => src.IsActionDone == YesNoOption.Yes);
                })
                .ReverseMap()
                .ForMember(dest => dest.IsActionDone, opt =>
                {
                    // The bool maps back to Yes or No only, so a view model value other than those
                    // two comes back as No after a round trip.
                    opt.MapFrom((src, dest) => src.IsActionDone ? YesNoOption.Yes : YesNoOption.No);
                });

            // OptionInfoVM also converts both ways with ModelOption, purely by matching member
            // names.
            CreateMap<OptionInfoVM, LookupFiles.ModelOption>()
                .ReverseMap();

            // Tasks is ignored in both directions, so mapping leaves the destination's Tasks as it
            // was. Callers must copy or convert the task list themselves.
            CreateMap<TasksPerformedVM, TasksPerformedData>()
            .ForMember(dest => dest.Tasks, opt =>
            {
                opt.Ignore();
            })
            .ReverseMap()
                .ForMember(dest => dest.Tasks, opt =>
                {
                    // Without this second Ignore, ReverseMap would map Tasks back by name, because
                    // an Ignore set on the forward map does not carry over.
                    opt.Ignore();
                });

            // Used to map PPM.LookupFiles to Calibration  classes
            CreateMap<CalibrationTest, CalibrationInfoVM>()
                .ReverseMap();

            // One CalibrationTest feeds several view model types, and the destination type chosen
            // in the Map call decides which members are filled.
            CreateMap<CalibrationTest, CalibrationInfoBaseVM>()
                .ReverseMap();

            CreateMap<CalibrationTest, CalibrationInfoReferenceVM>()
                .ReverseMap();

            CreateMap<CalibrationTest, CalibrationInfoReferenceLEDVM>()
               .ReverseMap();

            CreateMap<CalibrationTest, CalibrationInfoReferenceTestPointVM>()
               .ReverseMap();

            // Used to Report Certifcate PPM.Models to CerticateVM's
            CreateMap<CalibrationInfo, CalibrationInfoVM>()
               .ReverseMap();

            // Report calibration info classes pair one to one with their view models and map both
            // ways by name.
            CreateMap<CalibrationInfoBase, CalibrationInfoBaseVM>()
               .ReverseMap();

            CreateMap<CalibrationInfoReference, CalibrationInfoReferenceVM>()
               .ReverseMap();

            CreateMap<CalibrationInfoReferenceLED, CalibrationInfoReferenceLEDVM>()
               .ReverseMap();

            CreateMap<CalibrationInfoReferenceTestPoint, CalibrationInfoReferenceTestPointVM>()
               .ReverseMap();

            // CalibrationInfoData is skipped both ways. The nested calibration info is never
            // copied by this map and must be set on the result separately. Marking it ignored also
            // keeps configuration validation from flagging it.
            CreateMap<CalibrationData_2300NA, Calibration_2300NAVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    // The reverse map needs its own Ignore, because an Ignore set on the forward
                    // map does not apply to the ReverseMap direction.
                    opt.Ignore();
                });

            CreateMap<CalibrationData_2800SI, Calibration_2800SIVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<CalibrationData_3000CS, Calibration_3000CSVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

             CreateMap<CalibrationData_4000TOCe, Calibration_4000TOCeVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<CalibrationData_TOC_Basic, Calibration_TOC_BasicVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            // Unlike the calibration maps around it, this pair ignores no member, so every member
            // with a matching name is copied in both directions.
            CreateMap<CalibrationData_TOC_Full, Calibration_TOC_FullVM>()
                .ReverseMap();

            // Here the ignored member has a different name on each side: CalibrationInfoData on
            // the view model and ConductivityCalibrationInfoData on the test model. Each side's
            // member is ignored separately.
            CreateMap<ConductivityTOCTest_450TOC, CalibrationConductivity_450TOCVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    // The model's conductivity calibration info keeps whatever it held before
                    // mapping, because this Ignore covers the reverse direction.
                    opt.Ignore();
                });

            CreateMap<ConductivityTOCTest_4000TOC, CalibrationConductivity_4000TOCVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<ConductivityTOCTest_4000TOCe, CalibrationConductivity_4000TOCeVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });
            
            CreateMap<ConductivityTOCTest_5000TOC, CalibrationConductivity_5000TOCVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<ConductivityTOCTest_5000TOCe, CalibrationConductivity_5000TOCeVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<ConductivityTOCTest_5000TOCi, CalibrationConductivity_5000TOCiVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<ConductivityTOCTest_6000TOCi, CalibrationConductivity_6000TOCiVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.ConductivityCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            // The flow meter maps follow the same pattern: the view model's CalibrationInfoData
            // and the model's FlowMeterCalibrationInfoData are both left for the caller to fill.
            CreateMap<FlowMeterTemperatureTest_450TOC, CalibrationFlowMeter_450TOCVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    // Without this Ignore, the reverse map would try to fill
                    // FlowMeterCalibrationInfoData by name and the view model has no such member,
                    // so configuration validation would report it as unmapped.
                    opt.Ignore();
                });

            CreateMap<FlowMeterTemperatureTest_4000TOC, CalibrationFlowMeter_4000TOCVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<FlowMeterTemperatureTest_4000TOCe, CalibrationFlowMeter_4000TOCeVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<FlowMeterTemperatureTest_5000TOC, CalibrationFlowMeter_5000TOCVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<FlowMeterTemperatureTest_5000TOCe, CalibrationFlowMeter_5000TOCeVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<FlowMeterTemperatureTest_5000TOCi, CalibrationFlowMeter_5000TOCiVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    opt.Ignore();
                });

            CreateMap<FlowMeterTemperatureTest_6000TOCi, CalibrationFlowMeter_6000TOCiVM>()
                .ForMember(dest => dest.CalibrationInfoData, opt =>
                {
                    opt.Ignore();
                })
                .ReverseMap()
                .ForMember(dest => dest.FlowMeterCalibrationInfoData, opt =>
                {
                    // The last flow meter map ignores the model's FlowMeterCalibrationInfoData
                    // like the others. The certificate map that follows converts PPMCertificate
                    // and FinalVM both ways by name.
                    opt.Ignore();
                });

            // Certificate Printer:
            CreateMap<PPMCertificate, FinalVM>()
               .ReverseMap();
        }
    }
}
