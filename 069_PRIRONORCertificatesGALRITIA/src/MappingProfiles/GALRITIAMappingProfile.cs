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
			this.CreateMap<Models.GALRITIACustomer, GALRITIASpecDataCustomer>()
				.ReverseMap();
		}
	}
}
