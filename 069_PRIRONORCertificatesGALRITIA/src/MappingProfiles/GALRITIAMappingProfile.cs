using PRIRONOR.Certificates.GALRITIA.Specification;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.GALRITIA.MappingProfiles
{
	public class GALRITIAMappingProfile : TypedProfile<Models.GALRITIACertificate>
	{
		public GALRITIAMappingProfile()
		{
			// Two-way map so customer data can be stored into, and applied back from, the
			// specification.
			// The specification keeps the contact fields under the screen's names.
			this.CreateMap<Models.GALRITIACustomer, GALRITIASpecDataCustomer>()
				.ForMember(dest => dest.CustomerContactName, opt => opt.MapFrom(src => src.Contact))
				.ForMember(dest => dest.CustomerTitle, opt => opt.MapFrom(src => src.Title))
				.ForMember(dest => dest.CustomerEmail, opt => opt.MapFrom(src => src.Email))
				.ForMember(dest => dest.CustomerPhone, opt => opt.MapFrom(src => src.PhoneNumber))
				.ReverseMap();
		}
	}
}
