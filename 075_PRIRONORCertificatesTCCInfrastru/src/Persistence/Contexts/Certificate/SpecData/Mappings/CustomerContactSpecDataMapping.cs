/*
 * Maps the customer contact's email, name and phone between TccSpecData.CustomerData and a single
 * read/write model used for both directions.
 */
using System;

using NorreRo.Common.Infrastructure.SpecData;

using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Mappings
{
    public class CustomerContactSpecDataMapping :
        ISpecDataModelReader<TccSpecData, CustomerReadWriteModel>,
        ISpecDataModelUpdater<TccSpecData, CustomerReadWriteModel>
    {
        public CustomerReadWriteModel Read(TccSpecData specData)
        {
            // A null spec data or a missing customer section is read as null.
            if (specData?.CustomerData == null)
            {
                return null;
            }

            // The constructor takes Email, Name, Phone, in that order, which is not the stored
            // field order.
            return new CustomerReadWriteModel(
                specData.CustomerData.Email,
                specData.CustomerData.Name,
                specData.CustomerData.Phone);
        }

        public void Update(TccSpecData specData, CustomerReadWriteModel model)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Every update builds a new section, so a null field in the model clears the stored
            // value.
            specData.CustomerData = new CustomerSpecData
                                    {
                                        Email = model.Email,
                                        Name = model.Name,
                                        Phone = model.Phone
                                    };
        }
    }
}
