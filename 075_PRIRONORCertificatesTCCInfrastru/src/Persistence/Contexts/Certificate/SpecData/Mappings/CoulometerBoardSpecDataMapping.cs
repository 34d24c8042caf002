/*
 * Moves the coulometer board's test selection flags, SkipAsFound and
 * GeneratorInterfaceCalibration, between TccSpecData and the domain. Read produces a read model
 * from the stored section. Update overwrites that section from the aggregate's TestSelection.
 */
using System;

using NorreRo.Common.Infrastructure.SpecData;

using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models;
using PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Mappings
{
    public class CoulometerBoardSpecDataMapping :
        ISpecDataModelReader<TccSpecData, CoulometerBoardReadModel>,
        ISpecDataModelUpdater<TccSpecData, CoulometerBoardAggregate>
    {
        public CoulometerBoardReadModel Read(TccSpecData specData)
        {
            // Null spec data and a missing board section are both read as null rather than
            // failing.
            if (specData?.CoulometerBoardSpecData == null)
            {
                return null;
            }

            // The read model takes SkipAsFound first and GeneratorInterfaceCalibration second.
            return new CoulometerBoardReadModel(
                specData.CoulometerBoardSpecData.SkipAsFound,
                specData.CoulometerBoardSpecData.GeneratorInterfaceCalibration);
        }

        public void Update(TccSpecData specData, CoulometerBoardAggregate model)
        {
            if (specData == null)
            {
                throw new ArgumentNullException(nameof(specData));
            }

            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // The section is replaced as a whole on every update, so no earlier stored value
            // survives.
            specData.CoulometerBoardSpecData = new CoulometerBoardSpecData
            {
                SkipAsFound = model.TestSelection.SkipAsFound,
                GeneratorInterfaceCalibration = model.TestSelection.GeneratorInterfaceCalibration
            };
        }
    }
}
