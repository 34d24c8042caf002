/*
 * Maps the four measuring instruments (micrometer, digital multimeter, resistor box and generator
 * interface tester) between TccSpecData.EquipmentSet and an EquipmentSetReadModel, keeping only
 * each instrument's equipment number. Each direction uses a local Map function for one instrument
 * slot, and a missing instrument stays null both ways. Unlike the other spec data readers, Read
 * rejects null spec data through ThrowIfNull instead of returning null.
 */
using CSharpFunctionalExtensions;

using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Common.Infrastructure.SpecData;

using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
using PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Models;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Contexts.Certificate.SpecData.Mappings
{
    public class EquipmentSpecDataMapping :
        ISpecDataModelReader<TccSpecData, EquipmentSetReadModel>,
        ISpecDataModelUpdater<TccSpecData, EquipmentSetReadModel>
    {
        public EquipmentSetReadModel Read(TccSpecData specData)
        {
            // Converts one stored instrument; an empty slot gives null, so one unset instrument
            // does not hide the others.
            EquipmentReadModel Map(EquipmentSpecData c)
            {
                if (c == null)
                {
                    return null;
                }

                return new EquipmentReadModel
                {
                    EquipmentNumber = c.EquipmentNumber
                };
            }

            specData.ThrowIfNull(nameof(specData));

            // Spec data without any equipment set is read as null, not as a set with four empty
            // slots.
            if (specData.EquipmentSet == null)
            {
                return null;
            }

            return new EquipmentSetReadModel
            {
                Micrometer = Map(specData.EquipmentSet.Micrometer),
                DigitalMultimeter = Map(specData.EquipmentSet.DigitalMultimeter),
                ResistorBox = Map(specData.EquipmentSet.ResistorBox),
                GeneratorInterfaceTester = Map(specData.EquipmentSet.GeneratorInterfaceTester)
            };
        }

        public void Update(TccSpecData specData, EquipmentSetReadModel model)
        {
            // The parameter is a Maybe, so a null instrument in the model arrives as an empty
            // Maybe and is stored as null; for example, a set holding only a micrometer writes one
            // filled slot and three nulls.
            EquipmentSpecData Map(Maybe<EquipmentReadModel> readModel)
            {
                if (readModel.HasNoValue)
                {
                    return null;
                }

                return new EquipmentSpecData
                {
                    EquipmentNumber = readModel.Value.EquipmentNumber
                };
            }

            specData.ThrowIfNull(nameof(specData));
            model.ThrowIfNull(nameof(model));

            // The whole equipment set is rebuilt, so every slot takes its value from the model,
            // including a slot that becomes empty.
            specData.EquipmentSet = new EquipmentSetSpecData
            {
                Micrometer = Map(model.Micrometer),
                DigitalMultimeter = Map(model.DigitalMultimeter),
                ResistorBox = Map(model.ResistorBox),
                GeneratorInterfaceTester = Map(model.GeneratorInterfaceTester)
            };
        }
    }
}
