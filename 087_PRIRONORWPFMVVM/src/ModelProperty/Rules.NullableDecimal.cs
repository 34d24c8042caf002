using PRIRONOR.WPF.MVVM.Validators;

namespace PRIRONOR.WPF.MVVM.ModelProperty
{
    /// <summary>
    /// The decimal range rules for optional values. An empty value passes them, so that a
    /// required rule alone reports a missing value.
    /// </summary>
    public static class NullableDecimalValidableExtensions
    {
        public static IValidable<decimal?> LessThan(
            this IValidable<decimal?> validable, decimal maxValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.Must(v => !v.HasValue || v.Value < maxValue, error, onErrorBehavior);
        }

        public static IValidable<decimal?> NotMoreThan(
            this IValidable<decimal?> validable, decimal maxValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.Must(v => !v.HasValue || v.Value <= maxValue, error, onErrorBehavior);
        }

        public static IValidable<decimal?> MoreThan(
            this IValidable<decimal?> validable, decimal minValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.Must(v => !v.HasValue || v.Value > minValue, error, onErrorBehavior);
        }

        public static IValidable<decimal?> NotLessThan(
            this IValidable<decimal?> validable, decimal minValue, IChangeableString error,
            OnErrorBehavior onErrorBehavior = OnErrorBehavior.ContinueValidation)
        {
            return validable.Must(v => !v.HasValue || v.Value >= minValue, error, onErrorBehavior);
        }
    }
}
