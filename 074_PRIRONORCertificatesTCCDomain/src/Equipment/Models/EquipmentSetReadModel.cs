/*
 * Holds up to four optional items of equipment, each wrapped in Maybe so a missing item is shown
 * without null.
 */
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Models
{
    public record EquipmentSetReadModel
    {
        public Maybe<EquipmentReadModel> Micrometer { get; init; }
        public Maybe<EquipmentReadModel> DigitalMultimeter { get; init; }
        public Maybe<EquipmentReadModel> ResistorBox { get; init; }
        public Maybe<EquipmentReadModel> GeneratorInterfaceTester { get; init; }

        /// <summary>
        /// Returns a new instance on every read, with each slot left at its default, value-less
        /// Maybe.
        /// </summary>
        public static EquipmentSetReadModel Empty => new();
    }
}
