/*
 * Converts a domain EquipmentValue into an EquipmentResponse by choosing a converter from the
 * descriptor's equipment type. Each converter turns the entity into its type-specific DTO, or
 * leaves the DTO null when the value is empty. Mismatched or unsupported input throws instead of
 * producing a response. GetAllEquipmentQueryHandler relies on the null-DTO case to drop empty
 * entries.
 */
using System;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Application.TestEquipment.Responses;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Mappings
{
    public class EquipmentValueToResponseMapper : ITypeMapper<EquipmentValue, EquipmentResponse>
    {
        public EquipmentResponse Map(EquipmentValue source)
        {
            if (source == null) { throw new ArgumentNullException(nameof(source)); }

            // Dispatch uses only the descriptor's type, not the runtime type of Value. Any type
            // other than the four listed throws NotImplementedException.
            var response = source.Descriptor.EquipmentType switch
            {
                EquipmentType.Micrometer => MapMicrometer(source),
                EquipmentType.DigitalMultimeter => MapDigitalMultimeter(source),
                EquipmentType.ResistorBox => MapResistorBox(source),
                EquipmentType.GeneratorInterfaceTester => MapGeneratorInterfaceTester(source),
                _ => throw new NotImplementedException()
            };

            return response;

            // All four local functions follow the same shape. Each is static, so it can use only
            // its argument and cannot capture instance state.
            static EquipmentResponse MapMicrometer(EquipmentValue source)
            {
                MicrometerEquipmentDto mappedEq = null;
                // An empty value is not an error. For example, a Micrometer descriptor with a null
                // Value yields a response holding that descriptor and a null DTO.
                if (source.Value != null)
                {
                    // If the descriptor says Micrometer but Value holds another entity type, the
                    // mismatch throws InvalidOperationException rather than producing a wrong DTO.
                    if (source.Value is not Domain.Equipment.Entities.MicrometerEntity entity)
                    {
                        throw new InvalidOperationException();
                    }

                    mappedEq = entity.ToDto();
                }

                // The descriptor is passed through unchanged whether or not a DTO was built.
                return new EquipmentResponse(source.Descriptor, mappedEq);
            }

            static EquipmentResponse MapDigitalMultimeter(EquipmentValue source)
            {
                DigitalMultimeterEquipmentDto mappedEq = null;
                if (source.Value != null)
                {
                    if (source.Value is not Domain.Equipment.Entities.DigitalMultimeterEntity entity)
                    {
                        throw new InvalidOperationException();
                    }

                    mappedEq = entity.ToDto();
                }

                return new EquipmentResponse(source.Descriptor, mappedEq);
            }

            static EquipmentResponse MapResistorBox(EquipmentValue source)
            {
                ResistorBoxEquipmentDto mappedEq = null;
                if (source.Value != null)
                {
                    if (source.Value is not Domain.Equipment.Entities.ResistorBoxEntity entity)
                    {
                        throw new InvalidOperationException();
                    }

                    mappedEq = entity.ToDto();
                }

                return new EquipmentResponse(source.Descriptor, mappedEq);
            }

            static EquipmentResponse MapGeneratorInterfaceTester(EquipmentValue source)
            {
                GeneratorInterfaceTesterEquipmentDto mappedEq = null;
                if (source.Value != null)
                {
                    if (source.Value is not Domain.Equipment.Entities.GeneratorInterfaceTesterEntity entity)
                    {
                        throw new InvalidOperationException();
                    }

                    mappedEq = entity.ToDto();
                }

                return new EquipmentResponse(source.Descriptor, mappedEq);
            }
        }

        /// <summary>
        /// The overload that maps onto an existing response always throws, so callers must use the
        /// single-argument Map.
        /// </summary>
        public EquipmentResponse Map(EquipmentValue source, EquipmentResponse initial) =>
            throw new NotImplementedException();
    }
}
