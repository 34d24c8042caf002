/*
 * Writes the coulometer board aggregate into the stored certificate's device section. It creates
 * the board entry if the record has none. It then overwrites the component id and the component
 * type, and replaces the test selection with the aggregate's flags. Those are the fields the read
 * mapper later restores.
 */
using System;

using NorreRo.Common.Infrastructure.Titrators.Persistence.Mappings;

using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Aggregates;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.System.Extensions;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using PRIRONOR.Certificates.TCC.Persistence.Models.Devices;
using PRIRONOR.Certificates.TCC.Persistence.Models.Tests.CoulometerBoards;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.CoulometerBoard.Mappings
{
    public class CoulometerBoardWriteMapper :
        DataModelWriter<CertificateDataModel, CoulometerBoardAggregate>
    {
        #region Public members

        public override void Write(CertificateDataModel source, CoulometerBoardAggregate aggregate)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // The record's Devices must already exist; only the board entry inside it is created
            // here.
            if (source.Devices.CoulometerBoard == null)
            {
                source.Devices.CoulometerBoard = new CoulometerBoardDataModel();
            }

            source.Devices.CoulometerBoard.ComponentId = aggregate.Id.Value;
            // The type is taken from the aggregate class's ComponentType, not from the aggregate
            // instance, and converted to its stored form.
            source.Devices.CoulometerBoard.ComponentType =
                SystemDataModelMapExtensions.ToDataModel(CoulometerBoardAggregate.ComponentType);
            // A new selection object replaces the stored one rather than updating it field by
            // field.
            source.Devices.CoulometerBoard.TestSelection = new CoulometerBoardTestSelectionDataModel
            {
                GeneratorInterfaceCalibration = aggregate.TestSelection.GeneratorInterfaceCalibration,
                SkipAsFound = aggregate.TestSelection.SkipAsFound
            };
        }

        #endregion
    }
}
