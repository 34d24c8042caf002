using System.Linq;
using AutoMapper;
using PRIRONOR.Certificates.AWICC.Domain.CustomerData;
using PRIRONOR.Certificates.Shared.Application.Customer.Events;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Mapping
{
    public class CustomerMapProfile : Profile
    {
        public CustomerMapProfile()
        {
            // The created event carries the customer's names and address lines without the empty ones.
            CreateMap<CustomerModel, CustomerCreatedEvent>()
                .ForMember(t => t.Id, c => c.MapFrom(s => s.CustomerId))
                .ForMember(t => t.Names, c => c.MapFrom(s => s.Names.Where(x => !string.IsNullOrEmpty(x))))
                .ForMember(t => t.Addresses, c => c.MapFrom(s => s.Addresses.Where(x => !string.IsNullOrEmpty(x))));
        }
    }
}
