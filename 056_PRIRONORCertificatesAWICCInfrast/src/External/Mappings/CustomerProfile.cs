using AutoMapper;
using NorreRo.Engine.Extensions;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.Common.ArmService;

namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.Mappings
{
    public class CustomerProfile : Profile
    {
        public CustomerProfile()
        {
            // Each name and address line takes the proposed change's value when one exists and
            // falls back to the stored line when the change is absent or that line is null, so a
            // pending edit shows before it is applied. TrimEnd drops the trailing blank lines.
            CreateMap<Customer, CustomerDto>()
                .ForMember(c => c.Id, d => d.MapFrom(e => e.Id))
                .ForMember(c => c.Names, d => d.MapFrom((e, _) => new[]
                {
                    e.ProposedChange?.Name ?? e.Name,
                    e.ProposedChange?.Name2 ?? e.Name2,
                    e.ProposedChange?.Name3 ?? e.Name3,
                    e.ProposedChange?.Name4 ?? e.Name4
                }.TrimEnd()
                .ToList()))
                .ForMember(c => c.Addresses, d => d.MapFrom((e, _) => new[]
                {
                    e.ProposedChange?.Address ?? e.Address1,
                    e.ProposedChange?.Address2 ?? e.Address2,
                    e.ProposedChange?.Address3 ?? e.Address3,
                    e.ProposedChange?.Address4 ?? e.Address4,
                    e.ProposedChange?.Address5 ?? e.Address5
                }.TrimEnd()
                .ToList()))
                .ForMember(c => c.Location, d => d.MapFrom(e => new CustomerLocationDto
                {
                    City = e.City,
                    Country = e.Country,
                    PostalCode = e.PostalCode,
                    StateProvince = e.StateProvince
                }))
                .ForMember(c => c.Contact, d => d.MapFrom(e => new CustomerContactDto
                {
                    ContactName = e.Contact,
                    Email = e.Email,
                    Phone = e.Phone
                }));
        }
    }
}
