namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.Responses
{
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Instance that contains title and signature for the equipment.
    /// </summary>
    public record EquipmentResponse(
        NorreRo.Common.Domain.Titrators.Equipment.ValueObjects.EquipmentDescriptor Descriptor,
        PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.EquipmentDto Dto)
    {
        private readonly NorreRo.Common.Domain.Titrators.Equipment.ValueObjects.EquipmentDescriptor descriptor = Descriptor;

        /// <summary> The equipment descriptor. </summary>
        public NorreRo.Common.Domain.Titrators.Equipment.ValueObjects.EquipmentDescriptor Descriptor
        {
            get => this.descriptor;
            init => this.descriptor = value;
        }

        private readonly PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.EquipmentDto dto = Dto;

        /// <summary> Equipment dto. </summary>
        public PRIRONOR.Certificates.Shared.Application.Equipment.Dtos.EquipmentDto Dto
        {
            get => this.dto;
            init => this.dto = value;
        }
    }
}
