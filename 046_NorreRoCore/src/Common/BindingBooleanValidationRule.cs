/*
 * Pairs a validation rule that accepts every value with an attached boolean IsValid property,
 * default false, that callers can set and read on any UIElement; Validate neither reads nor writes
 * IsValid.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace NorreRo.Core.Common
{
    class BindingBooleanValidationRule : ValidationRule
    {
        public static readonly DependencyProperty IsValidProperty =
           DependencyProperty.RegisterAttached("IsValid", typeof(bool),
                                               typeof(BindingBooleanValidationRule),
                                               new PropertyMetadata(false));

        public static void SetIsValid(UIElement element, bool value)
        {
            element.SetValue(IsValidProperty, value);
        }
        public static bool GetIsValid(UIElement element)
        {
            return (bool)element.GetValue(IsValidProperty);
        }

        /// <summary>
        /// Returns a valid result for any input, including null, and ignores the culture.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(true, null);
        }
    }
}
