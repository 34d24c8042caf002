/*
 * Wraps an indication summary record with a mutable enabled flag that starts true, and extends the
 * record's text form, equality and hash so that the flag takes part in each.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State
{
    using Dto;

    public record DynamicEccentricityTestIndicationStateDto : DynamicEccentricityIndicationSummaryDto
    {
        private bool ble = true;

        /// <summary>
        /// Copies the summary's members through the base record, but the flag keeps its true
        /// default instead of taking any value from the summary.
        /// </summary>
        public DynamicEccentricityTestIndicationStateDto(DynamicEccentricityIndicationSummaryDto original)
            : base(original)
        {
        }

        public bool IsEnabled
        {
            get => ble;
            set => ble = value;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("DynamicEccentricityTestIndicationStateDto");
            builder.Append(" { ");
            if (PrintMembers(builder))
            {
                builder.Append(' ');
            }

            builder.Append('}');
            return builder.ToString();
        }

        /// <summary>
        /// Adds a comma only when the base printed something, then the flag. Returning true makes
        /// ToString add a space before the closing brace.
        /// </summary>
        protected override bool PrintMembers(System.Text.StringBuilder builder)
        {
            if (base.PrintMembers(builder))
            {
                builder.Append(", ");
            }

            builder.Append("IsEnabled = ");
            builder.Append(IsEnabled);
            return true;
        }

        /// <summary>
        /// Multiplies the base hash by a constant and adds the flag's hash, so the flag's current
        /// value is part of the result.
        /// </summary>
        public override int GetHashCode() =>
            (base.GetHashCode() * -1521134295) +
            System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(ble);

        public virtual bool Equals(DynamicEccentricityTestIndicationStateDto? other) =>
            ReferenceEquals(this, other) || (base.Equals(other) &&
                                System.Collections.Generic.EqualityComparer<bool>.Default.Equals(ble, other.ble));

        /// <summary>
        /// Unlike the public constructor, this copy path carries the flag over from the source
        /// record.
        /// </summary>
        protected DynamicEccentricityTestIndicationStateDto(DynamicEccentricityTestIndicationStateDto original)
            : base(original) =>
            ble = original.ble;
    }
}
