/*
 * Moves customer contact data between the specification data and a read/write model in both
 * directions. Read builds the model from the stored email, name and phone, and Update stores the
 * model's values back.
 */
namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Customer.SpecData
{
    using NorreRo.Common.Infrastructure.SpecData;
    using System;
    using PRIRONOR.Certificates.BurCalCert.Domain.Certificate;
    using PRIRONOR.Certificates.BurCalCert.Domain.Customer;
    using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Certificate.SpecData;

    public class CustomerContactSpecDataMapping : ISpecDataModelReader<BurCalCertSpecData, CustomerReadWriteModel>,
        ISpecDataModelUpdater<BurCalCertSpecData, CustomerReadWriteModel>

    {
        public CustomerReadWriteModel Read(BurCalCertSpecData specData)
        {
            // A missing specification object or missing customer data gives null instead of a
            // model.
            if (specData?.CustomerData == null)
            {
                return null;
            }

            return new CustomerReadWriteModel(specData.CustomerData.Email, specData.CustomerData.Name, specData.CustomerData.Phone);
        }

        public void Update(BurCalCertSpecData specData, CustomerReadWriteModel model)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // The stored customer data is replaced with a new object, so its fields are never
            // merged with the earlier values.
            specData.CustomerData = new CustomerSpecData
            {
                Email = model.Email,
                Name = model.Name,
                Phone = model.Phone
            };
        }

    }
}
