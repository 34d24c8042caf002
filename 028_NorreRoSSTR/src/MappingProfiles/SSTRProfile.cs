/*
 * Sets up the AutoMapper maps for this module in one profile. Customer and device records from the
 * service contracts are turned into SSTR models, with any proposed change taking the place of the
 * current value field by field. The remaining maps link SSTR models and view models, most of them
 * with ReverseMap so edits on a screen can be mapped back into the model. Several view model
 * classes share one model class, so the destination type named by the caller picks which map runs.
 */
using AutoMapper;
using NorreRo.SSTR.ViewModels.Acceptance;
using NorreRo.SSTR.ViewModels.Customer;
using NorreRo.SSTR.ViewModels.ResponseEfficiency;
using NorreRo.SSTR.ViewModels.Solution;
using NorreRo.SSTR.ViewModels.TOC;
using DataContracts = PRIRONOR.Certificates.Common.ArmService;
using Models = PRIRONOR.Certificates.SSTR.Models;
using PRIRONOR.Certificates.SSTR.Models;

namespace NorreRo.SSTR.MappingProfiles
{
    public class SSTRProfile : Profile
    {
        public SSTRProfile()
        {
            // Each customer field takes the proposed value when ProposedChange exists and that
            // value is not null, and otherwise keeps the current one. For example, a proposal
            // holding only City "B" over a record with city "A" and name "N" yields City "B" and
            // Name "N". Address, Phone, StateProvince and Id land in destination fields with
            // different names.
            CreateMap<DataContracts.Customer, Models.SSTRCustomer>()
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
                .ForMember(dest => dest.State, opt => opt.MapFrom((src, dest) => src.ProposedChange?.StateProvince ?? src.StateProvince));

            // StoredDevice is filled from the whole source device beside the mapped fields, and a
            // non-null ProposedSerialNumber wins over SerialNumber.
            CreateMap<DataContracts.Device, Models.SSTRDevice>()
                .ForMember(dest => dest.StoredDevice, opt => opt.MapFrom(src => src))
                .ForMember(dest => dest.Model, opt => opt.MapFrom(src => src.ModelName))
                .ForMember(dest => dest.SerialNumber, opt => opt.MapFrom((src, dest) => src.ProposedSerialNumber ?? src.SerialNumber))
                ;

            #region SSTR Customer
            CreateMap<Models.Specification.SSTRSpecDataCustomer, ViewModels.Customer.CustomerVM>();
            // CustomerName feeds Name, and ReverseMap turns this into Name feeding CustomerName on
            // the way back.
            CreateMap<ViewModels.Customer.CustomerVM, Models.SSTRCustomer>()
                 .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CustomerName))
                 .ReverseMap();
            CreateMap<SystemDefinition4000TOCVM, Models.SystemDefinition4000TOC>().ReverseMap();
            CreateMap<SystemDefinition4000TOCeVM, Models.SystemDefinition4000TOCe>().ReverseMap();
            CreateMap<SystemDefinition5000TOCiVM, Models.SystemDefinition5000TOCi>().ReverseMap();
            CreateMap<SystemDefinition5000TOCeVM, Models.SystemDefinition5000TOCe>().ReverseMap();
            CreateMap<SystemDefinition6000TOCiVM, Models.SystemDefinition6000TOCi>().ReverseMap();
            CreateMap<SystemDefinition450TOCVM, Models.SystemDefinition450TOC>().ReverseMap();
            #endregion
            #region SSTR Solution
            CreateMap<Models.SolutionData, SolutionVM>().ReverseMap();
            CreateMap<Models.SolutionItem, SolutionItemVM>().ReverseMap();
            #endregion
            #region SSTR TOCi
            CreateMap<TOCMeasurementData, TocTOCiVM>().ReverseMap();
            // Both TOCi item classes share TocItemTOCiVM, so when mapping back from the view model
            // the caller must name the item class to build.
            CreateMap<TOCMeasurementItem5000TOCi, TocItemTOCiVM>()
                .ReverseMap();
            CreateMap<TOCMeasurementItem6000TOCi, TocItemTOCiVM>()
                .ReverseMap();
            #endregion
            #region SSTR TOCe
            // The same TOCMeasurementData also maps to TocTOCiVM above, and the destination type
            // decides which view model is produced.
            CreateMap<TOCMeasurementData, TocVM>().ReverseMap();
            // Readings are skipped in both directions, so this map neither reads nor writes them;
            // individual readings go through the ReadingItem map below.
            CreateMap<TOCMeasurementItem, TocItemVM>()
                .ForMember(dest => dest.Readings, opt => opt.Ignore())
                .ReverseMap()
                .ForMember(dest => dest.Readings, opt => opt.Ignore());
            CreateMap<ReadingItem, TocItemReadingVM>().ReverseMap();
            #endregion
            #region SSTR Response Efficiency
            // All three response-efficiency view models share one data class, each with its own
            // two-way map.
            CreateMap<ResponseEfficiencyVM, ResponseEfficiencyData>().ReverseMap();
            CreateMap<ResponseEfficiency5000TOCiVM, ResponseEfficiencyData>().ReverseMap();
            CreateMap<ResponseEfficiency6000TOCiVM, ResponseEfficiencyData>().ReverseMap();
            #endregion
            #region SSTR Acceptance
            // The acceptance view models likewise share one data class, each with its own two-way
            // map.
            CreateMap<AcceptanceVM, AcceptanceData>().ReverseMap();
            CreateMap<Acceptance5000TOCiVM, AcceptanceData>().ReverseMap();
            CreateMap<Acceptance6000TOCiVM, AcceptanceData>().ReverseMap();
            #endregion
        }
    }
}
