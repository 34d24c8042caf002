/*
 * Maps the certificate, customer and property entities on the given DbModelBuilder. It sets their
 * keys and caps string column lengths, mostly from CertificateConfig, CustomerConfig and
 * PropertiesConfig, with a few literal limits. No relationships between these entities are
 * declared here.
 */
using System;
using System.Data.Entity;

using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.ModelConfigurators
{
    public class AwiccRootModelConfigurator : IDbModelConfigurator
    {
        public void Configure(DbModelBuilder modelBuilder)
        {
            // CertificateId is both the key and a length-limited string, so the CertNoMaxLen cap
            // applies to the key column itself.
            modelBuilder.Entity<Certificate>().HasKey(x => x.CertificateId);
            modelBuilder.Entity<Certificate>().Property(x => x.CertificateId).HasMaxLength(CertificateConfig.CertNoMaxLen);
            modelBuilder.Entity<Certificate>().Property(x => x.TechnicianId).HasMaxLength(CertificateConfig.TechIdMaxLen);
            modelBuilder.Entity<Certificate>().Property(x => x.CertificateCode).HasMaxLength(CertificateConfig.CertCodeMaxLen);
            modelBuilder.Entity<Certificate>().Property(x => x.ServiceProvider).HasMaxLength(CertificateConfig.ServiceProviderMaxLen);
            modelBuilder.Entity<Certificate>().Property(x => x.TempUom).HasMaxLength(2);


            modelBuilder.Entity<Customer>().HasKey(x => x.Id);
            modelBuilder.Entity<Customer>().Property(x => x.City).HasMaxLength(CustomerConfig.MaxCityLength);
            modelBuilder.Entity<Customer>().Property(x => x.Postal).HasMaxLength(CustomerConfig.MaxPostalLength);
            modelBuilder.Entity<Customer>().Property(x => x.StateProv).HasMaxLength(CustomerConfig.MaxStateLength);
            // Country reuses MaxStateLength, so it has the same limit as StateProv.
            modelBuilder.Entity<Customer>().Property(x => x.Country).HasMaxLength(CustomerConfig.MaxStateLength);
            modelBuilder.Entity<Customer>().Property(x => x.Contact).HasMaxLength(CustomerConfig.MaxContactLength);
            modelBuilder.Entity<Customer>().Property(x => x.Phone ).HasMaxLength(CustomerConfig.MaxPhoneLength );
            modelBuilder.Entity<Customer>().Property(x => x.Email ).HasMaxLength(CustomerConfig.MaxEmailLength );
            modelBuilder.Entity<Customer>().Property(x => x.ServiceEmail).HasMaxLength(CustomerConfig.MaxEmailLength);
            modelBuilder.Entity<Customer>().Property(x => x.ContactName ).HasMaxLength(CustomerConfig.MaxContactLength   );
            modelBuilder.Entity<Customer>().Property(x => x.ContactEmail).HasMaxLength(CustomerConfig.MaxEmailLength);
            // ContactPhone uses a literal limit of 100 rather than MaxPhoneLength, so the two
            // phone columns can differ in width.
            modelBuilder.Entity<Customer>().Property(x => x.ContactPhone).HasMaxLength(100);
            modelBuilder.Entity<Customer>().Property(x => x.ServiceOrderNo ).HasMaxLength(CustomerConfig.ServiseOrderSoMaxLength  );

            // A row is identified by Type, No and Value together. The same Type and No may repeat
            // with different Values, but an identical triple is a duplicate key. Changing Value
            // gives a different row rather than an update.
            modelBuilder.Entity<Property>().HasKey( x => new { x.Type, x.No, x.Value  });
            modelBuilder.Entity<Property>().Property(x => x.Type ).HasMaxLength(PropertiesConfig.PropertyTypeMaxLength);
            modelBuilder.Entity<Property>().Property(x => x.Value ).HasMaxLength(PropertiesConfig.PropertyValueMaxLength );
        }
    }
}
