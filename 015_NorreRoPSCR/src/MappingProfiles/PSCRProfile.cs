/*
 * Registers AutoMapper maps between the service and certificate models and the screens' view
 * models; AutoMapper uses them once this profile is added to its configuration. The customer and
 * device maps prefer a pending proposed value over the stored one, field by field. Most pairs are
 * two-way through ReverseMap. The nested collections SystemParts, SiteCriteria,
 * SiteEnvironmentCriteria and Tasks are ignored in both directions, so these maps never fill them.
 * The certificate's report date is turned to UTC on the way in and back to local time on the way
 * out.
 */
using NorreRo.Core.Common;
using NorreRo.PSCR.LookupFiles;
using NorreRo.PSCR.ViewModels;
using NorreRo.PSCR.ViewModels.Customer;
using NorreRo.PSCR.ViewModels.SiteQualification;
using NorreRo.PSCR.ViewModels.TasksCompleted;
using System;
using AutoMapper;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.InstallationSiteEnvironmentCriteriaData;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.SystemPart;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;
using VMCustomer = NorreRo.PSCR.ViewModels.Customer;
using ArmServiceModel = PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using NorreRo.PSCR.ViewModels.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using NorreRo.PSCR.ViewModels.Final;

namespace NorreRo.PSCR.MappingProfiles
{
    public class PSCRProfile : Profile
    {
        /// <summary>
        /// Every map is registered in the constructor, because AutoMapper reads a profile's maps
        /// when the profile is added to a configuration.
        /// </summary>
        public PSCRProfile()
        {
            // Each field takes the proposed change's value only when ProposedChange exists and
            // that field is non-null; otherwise it uses the stored value. For example, a proposal
            // that sets only City overrides City and leaves the other fields at their stored
            // values. Some names differ between the two sides: Address1 comes from
            // ProposedChange.Address, PhoneNumber from Phone, State from StateProvince, and
            // LocationNumber from the customer's Id.
            CreateMap<ArmServiceModel.Customer, PSCRCustomer>()
                .ForMember(dest => dest.Contact, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact))
                .ForMember(dest => dest.LocationNumber, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Address1, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Address ?? src.Address1))
                .ForMember(dest => dest.Address2, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Address2 ?? src.Address2))
                .ForMember(dest => dest.Address3, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Address3 ?? src.Address3))
                .ForMember(dest => dest.Address4, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Address4 ?? src.Address4))
                .ForMember(dest => dest.City, opt => opt.MapFrom((src, dest) => src.ProposedChange?.City ?? src.City))
                .ForMember(dest => dest.Contact, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact))
                .ForMember(dest => dest.Country, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Country ?? src.Country))
                .ForMember(dest => dest.Name, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Name ?? src.Name))
                .ForMember(dest => dest.PhoneNumber, opt => opt.MapFrom((src, dest) => src.ProposedChange?.Phone ?? src.Phone))
                .ForMember(dest => dest.PostalCode, opt => opt.MapFrom((src, dest) => src.ProposedChange?.PostalCode ?? src.PostalCode))
                .ForMember(dest => dest.State, opt => opt.MapFrom((src, dest) => src.ProposedChange?.StateProvince ?? src.StateProvince))
                ;

            // StoredDevice receives the source device as a whole, so the mapped device keeps its
            // origin alongside the flattened fields. The serial number falls back to the stored
            // one only when the proposal is null, so an empty-string proposal still wins.
            CreateMap<ArmServiceModel.Device, PSCRDevice>()
                .ForMember(dest => dest.StoredDevice, opt => opt.MapFrom(src => src))
                .ForMember(dest => dest.Model, opt => opt.MapFrom(src => src.ModelName))
                .ForMember(dest => dest.SerialNumber, opt => opt.MapFrom((src, dest) => src.ProposedSerialNumber != null ? src.ProposedSerialNumber : src.SerialNumber))
                ;

            #region PSCR Specification
            // This map is one-way and matches members by name.
            CreateMap<PSCRSpecDataCustomer, CustomerVM>();

            // The Name-from-CustomerName rule is a plain member path, so ReverseMap inverts it and
            // CustomerName is filled from Name when mapping back.
            CreateMap<CustomerVM, PSCRCustomer>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CustomerName))
                .ReverseMap();
            #endregion

            // The Ignore before ReverseMap applies only to the view-model-to-data map, and the one
            // after it applies only to the reverse map. Both are needed to skip SystemParts in
            // each direction. When mapping onto an existing object, the target's SystemParts is
            // therefore left as it was.
            CreateMap<SystemDefinition_2300NA_VM, SystemDefinitionData_2300NA>()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                ;

            // This follows the same pattern as the 2300NA definition: SystemParts is skipped both
            // ways.
            CreateMap<SystemDefinition_2800SI_VM, SystemDefinitionData_2800SI>()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore());
            ;

            CreateMap<SystemDefinition_3000CS_VM, SystemDefinitionData_3000CS>()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                ;

            CreateMap<SystemDefinition_GPRO500_VM, SystemDefinitionData_GPRO500>()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                ;

            CreateMap<SystemDefinition_GPRO500CUSTOM_VM, SystemDefinitionData_GPRO500CUSTOM>()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SystemParts, opt => opt.Ignore())
                ;

            // Each part view model pairs with its matching typed part class by member names, in
            // both directions.
            CreateMap<SystemPartVM, SystemPartBase>()
                .ReverseMap()
                ;
            CreateMap<SystemPartSWVM, SystemPartSW>()
                .ReverseMap()
                ;
            CreateMap<SystemPartSCKVM, SystemPartSCK>()
                .ReverseMap()
                ;
            CreateMap<SystemPartSCKLocationVM, SystemPartSCKLocation>()
                .ReverseMap()
                ;
            CreateMap<SystemPartTagVM, SystemPartTag>()
                .ReverseMap()
                ;
            CreateMap<SystemPartTagLocationVM, SystemPartTagLocation>()
                .ReverseMap()
                ;


            // Each part view model also maps to and from the common SystemPart type. AutoMapper
            // chooses among the reverse maps by the destination type the caller requests.
            CreateMap<SystemPartVM, SystemPart>()
                .ReverseMap()
                ;
            CreateMap<SystemPartSWVM, SystemPart>()
                .ReverseMap()
                ;
            CreateMap<SystemPartSCKVM, SystemPart>()
                .ReverseMap()
                ;
            CreateMap<SystemPartSCKLocationVM, SystemPart>()
                .ReverseMap()
                ;
            CreateMap<SystemPartTagVM, SystemPart>()
                .ReverseMap()
                ;
            CreateMap<SystemPartTagLocationVM, SystemPart>()
                .ReverseMap()
                ;



            // The view model holds a nullable YesNoOption, while the model holds a bool. Going in,
            // only Yes gives true, and null is read as the enum's default value before the
            // comparison. Going out, true gives Yes and false gives No. So an unanswered option
            // round-trips as No, unless Yes is the enum's zero value.
            CreateMap<OptionInfoVM, OptionInfo>()
                .ForMember(dest => dest.IsActionDone, opt => opt.MapFrom((src, dest) => src.IsActionDone.GetValueOrDefault() == YesNoOption.Yes))
                .ReverseMap()
                .ForMember(dest => dest.IsActionDone, opt => opt.MapFrom((src, dest) => src.IsActionDone ? YesNoOption.Yes : YesNoOption.No))
                ;

            // Members are matched by name in both directions, with no custom rules.
            CreateMap<OptionInfoVM, ModelOption>()
                .ReverseMap()
                ;




            // Members are matched by name in both directions, with no custom rules.
            CreateMap<SiteQualificationVM, SiteQualificationData>()
                .ReverseMap()
                ;
            // The tasks and calibration screens map the certificate's data onto themselves on entry (their parts hold it): without
            // a map, AutoMapper made one for the data's model and refused it, so a report holding the data could not enter them.
            CreateMap<TasksCompletedDataBase, TasksCompletedVM>();
            // This map is one-way like the tasks map above it; no map from CalibrationDataVM back
            // to CalibrationDataBase is registered here.
            CreateMap<CalibrationDataBase, CalibrationDataVM>();

            // Only the flat criteria fields are copied; SiteCriteria is ignored in both
            // directions, with the same before-and-after-ReverseMap pairing as the system
            // definitions.
            CreateMap<InstallationSiteCriteria_2300NA_VM, InstallationSiteCriteriaData_2300NA>()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                ;

            CreateMap<InstallationSiteCriteria_2800SI_VM, InstallationSiteCriteriaData_2800SI>()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                ;

            CreateMap<InstallationSiteCriteria_3000CS_VM, InstallationSiteCriteriaData_3000CS>()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                ;

            CreateMap<InstallationSiteCriteria_GPRO500_VM, InstallationSiteCriteriaData_GPRO500>()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                ;

            CreateMap<InstallationSiteCriteria_GPRO500CUSTOM_VM, InstallationSiteCriteriaData_GPRO500CUSTOM>()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteCriteria, opt => opt.Ignore())
                ;

            // SiteEnvironmentCriteria is skipped both ways, so only the scalar members of the
            // environment data are copied.
            CreateMap<InstallationSiteEnvironmentCriteria_2300NA_VM, InstallationSiteEnvironmentCriteriaData_2300NA>()
                .ForMember(dest => dest.SiteEnvironmentCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteEnvironmentCriteria, opt => opt.Ignore())
                ;

            CreateMap<InstallationSiteEnvironmentCriteria_2800SI_VM, InstallationSiteEnvironmentCriteriaData_2800SI>()
                .ForMember(dest => dest.SiteEnvironmentCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteEnvironmentCriteria, opt => opt.Ignore())
                ;

            CreateMap<InstallationSiteEnvironmentCriteria_3000CS_VM, InstallationSiteEnvironmentCriteriaData_3000CS>()
                .ForMember(dest => dest.SiteEnvironmentCriteria, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.SiteEnvironmentCriteria, opt => opt.Ignore())
                ;



            // Tasks is ignored in both directions, so these maps copy only the tasks data's other
            // members.
            CreateMap<TasksCompleted_2300NA_VM, TasksCompletedData_2300NA>()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                ;
            CreateMap<TasksCompleted_2800SI_VM, TasksCompletedData_2800SI>()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                ;
            CreateMap<TasksCompleted_3000CS_VM, TasksCompletedData_3000CS>()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                ;

            CreateMap<TasksCompleted_GPRO500_VM, TasksCompletedData_GPRO500>()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                ;
            CreateMap<TasksCompleted_GPRO500CUSTOM_VM, TasksCompletedData_GPRO500CUSTOM>()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Tasks, opt => opt.Ignore());



            // Nothing is ignored in the calibration maps, so every member with a matching name,
            // nested ones included, is mapped in both directions.
            CreateMap<CalibrationData_2300NA_VM, CalibrationData_2300NA>()
                .ReverseMap()
                ;
            CreateMap<CalibrationData_2800SI_VM, CalibrationData_2800SI>()
                .ReverseMap()
                ;
            CreateMap<CalibrationData_3000CS_VM, CalibrationData_3000CS>()
                .ReverseMap()
                ;


            // The date is stored as UTC and shown as local time, and null stays null both ways.
            // For example, 14:00 local time in a UTC+2 zone is stored as 12:00 and shown again as
            // 14:00. Following .NET rules, an Unspecified-kind value counts as local for
            // ToUniversalTime and as UTC for ToLocalTime.
            CreateMap<FinalVM, PSCRCertificate>()
                .ForMember(dest => dest.ReportDate, opt => opt.MapFrom((src, dest) => src.ReportDate.HasValue ? src.ReportDate.Value.ToUniversalTime() : (DateTime?)null))
                .ReverseMap()
                .ForMember(dest => dest.ReportDate, opt => opt.MapFrom((src, dest) => src.ReportDate.HasValue ? src.ReportDate.Value.ToLocalTime() : (DateTime?) null))
                ;
        }
    }
}
