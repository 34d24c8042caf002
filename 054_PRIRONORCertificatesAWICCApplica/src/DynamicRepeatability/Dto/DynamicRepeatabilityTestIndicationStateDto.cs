/*
 * Indication summary record with an added enabled flag.
 */
#nullable disable

namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Dto
{
    public record DynamicRepeatabilityTestIndicationStateDto : DynamicRepeatabilityIndicationSummaryDto
    {
        /// <summary>
        /// Defaults to true. Only an object initializer or a with-expression can set it to false.
        /// </summary>
        private readonly bool _isEnabled = true;

        public DynamicRepeatabilityTestIndicationStateDto(DynamicRepeatabilityIndicationSummaryDto original) : base(original)
        {
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            init => _isEnabled = value;
        }
    }
}
