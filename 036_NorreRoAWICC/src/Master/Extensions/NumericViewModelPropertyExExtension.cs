/*
 * Copies a RangedNumeric into a decimal numeric view-model property, covering its value, display
 * format and step sizes, so that an editor bound to the property shows the numeric's state.
 */
namespace NorreRo.AWICC.Master.Extensions
{
    using NorreRo.Engine.ViewModels;
    using PRIRONOR.Certificates.Shared.Types;
    using System;

    public static class NumericViewModelPropertyExExtension
    {
        public static void MapFromRangedNumeric(this NumericViewModelPropertyEx<decimal> viewModelProperty, RangedNumeric numeric)
        {
            if (viewModelProperty == null)
            {
                throw new ArgumentNullException(nameof(viewModelProperty));
            }

            // An empty numeric clears the value to null instead of showing zero; otherwise the
            // rounded value is shown, not the raw one.
            viewModelProperty.Value = numeric.IsEmpty ? default(decimal?) : numeric.RoundedValue;
            viewModelProperty.FormatString = numeric.Format;
            // A missing step on either side becomes 0.
            viewModelProperty.Increment = numeric.IncrementDeltaStep ?? default(decimal);
            viewModelProperty.Decrement = numeric.DecrementDeltaStep ?? default(decimal);
        }
    }
}
