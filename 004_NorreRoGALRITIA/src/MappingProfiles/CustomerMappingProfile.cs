/*
 * Builds a GALRITIACustomer from an ARM-service Customer, then lets a Device fill in the location
 * within the site. It also swaps customer details with the system-definition view model in both
 * directions and fills that view model's contact fields from spec data. For each customer field, a
 * pending ProposedChange wins over the stored value, one field at a time. Members that are not
 * listed here are left to AutoMapper's same-name matching.
 */
using AutoMapper;
using NorreRo.GALRITIA.ViewModels.CustomerSystemDef;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.GALRITIA.Models;
using PRIRONOR.Certificates.GALRITIA.Specification;

namespace NorreRo.GALRITIA.MappingProfiles
{
    public class CustomerMappingProfile : Profile
    {
        public CustomerMappingProfile()
        {
            // The fallback happens field by field. If ProposedChange is null, every field comes
            // from the customer. If ProposedChange has City set but Phone null, the result takes
            // its City and the customer's own Phone. Only null falls back, so an empty string in
            // ProposedChange still replaces the stored value.
            CreateMap<Customer, GALRITIACustomer>()
                .ForMember(dest => dest.Contact, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Contact ?? src.Contact);
                })
                .ForMember(dest => dest.LocationNumber, opt =>
                {
                    // LocationNumber always comes from the customer's Id and ignores
                    // ProposedChange.
                    opt.MapFrom(src => src.Id);
                })
                .ForMember(dest => dest.Address1, opt =>
                {
                    // The names differ here: the proposed field is Address, while the stored field
                    // is Address1.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address ?? src.Address1);
                })
                .ForMember(dest => dest.Address2, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.Address2 ?? src.Address2);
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
                    // The names differ here: Phone on the source, PhoneNumber on the destination.
                    opt.MapFrom((src, dest) => src.ProposedChange?.Phone ?? src.Phone);
                })
                .ForMember(dest => dest.PostalCode, opt =>
                {
                    opt.MapFrom((src, dest) => src.ProposedChange?.PostalCode ?? src.PostalCode);
                })
                .ForMember(dest => dest.State, opt =>
                {
                    // The names differ here: StateProvince on the source, State on the
                    // destination.
                    opt.MapFrom((src, dest) => src.ProposedChange?.StateProvince ?? src.StateProvince);
                })
                ;

            // Fills only the location inside the site (building, floor, room) from the device, so
            // it can be applied to a GALRITIACustomer that the customer map has already filled.
            CreateMap<Device, GALRITIACustomer>()
                .ForMember(dest => dest.Building, opt =>
                {
                    opt.MapFrom(src => src.Building);
                })
                .ForMember(dest => dest.Floor, opt =>
                {
                    opt.MapFrom(src => src.Floor);
                })
                .ForMember(dest => dest.Room, opt =>
                {
                    opt.MapFrom(src => src.Room);
                })
                ;

            // ReverseMap lets the same member pairs copy screen edits back from GALRITIACustomer into
            // the view model.
            CreateMap<CustomerSystemDefVM, GALRITIACustomer>()
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.CustomerName))
                .ForMember(dest => dest.Contact, opt => opt.MapFrom(src => src.CustomerContactName))
                .ForMember(dest => dest.Title, opt => opt.MapFrom(src => src.CustomerTitle))
                .ForMember(dest => dest.PhoneNumber, opt => opt.MapFrom(src => src.CustomerPhone))
                .ForMember(dest => dest.Email, opt => opt.MapFrom(src => src.CustomerEmail))
                .ForMember(dest => dest.OrderNumber, opt => opt.MapFrom(src => src.ServiceOrderNumber))
                .ReverseMap();

            // Sets the contact name, title, email and phone from spec data; any other view model
            // member depends on name matching.
            CreateMap<GALRITIASpecDataCustomer, CustomerSystemDefVM>()
                .ForMember(dest => dest.CustomerContactName, opt => opt.MapFrom(src => src.CustomerContactName))
                .ForMember(dest => dest.CustomerTitle, opt => opt.MapFrom(src => src.CustomerTitle))
                .ForMember(dest => dest.CustomerEmail, opt => opt.MapFrom(src => src.CustomerEmail))
                .ForMember(dest => dest.CustomerPhone, opt => opt.MapFrom(src => src.CustomerPhone));
        }
    }

}
