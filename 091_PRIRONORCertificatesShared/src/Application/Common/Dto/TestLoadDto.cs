using AutoMapper;

using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Common.Dto
{
    /// <summary>
    /// Represents DTO for the "test load" value object.
    /// </summary>
    public record TestLoadDto
    {
        /// <summary>
        /// Target test load and limits.
        /// </summary>
        public RangedNumeric TestLoad        { get; set; } 

        /// <summary>
        /// Gets or sets the explicit cmv value.
        /// </summary> 
        public Numeric?      Cmv             { get; set; }

        /// <summary>
        /// Collection of used weights with vdips. 
        /// </summary>
        public WeightId[] UsedWeights      { get; set; }
    }
}
