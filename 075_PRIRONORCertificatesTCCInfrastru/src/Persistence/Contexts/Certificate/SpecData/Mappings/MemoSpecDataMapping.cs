/*
 * Keeps the internal memo as one string on TccSpecData and wraps it in a read/write model used for
 * both directions.
 */
using System;

using NorreRo.Common.Infrastructure.SpecData;

using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Mappings
{
    public class MemoSpecDataMapping :
        ISpecDataModelReader<TccSpecData, MemoReadWriteModel>,
        ISpecDataModelUpdater<TccSpecData, MemoReadWriteModel>
    {
        public MemoReadWriteModel Read(TccSpecData specData)
        {
            // Null spec data and a null memo both read as null, so storing a null memo reads back
            // as no model.
            if (specData?.Memo == null)
            {
                return null;
            }

            return new MemoReadWriteModel(specData.Memo);
        }

        public void Update(TccSpecData specData, MemoReadWriteModel model)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // The memo is stored as given, with no copying into a separate section object.
            specData.Memo = model.Memo;
        }
    }
}
