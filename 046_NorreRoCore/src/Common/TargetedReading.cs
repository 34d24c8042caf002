/*
 * Defines an attached integer Reading property that any dependency object can carry, read through
 * GetReading and written through SetReading.
 */
using System.Windows;

namespace NorreRo.Core.Common
{
    public class TargetedReading : FrameworkElement
    {
        public static readonly DependencyProperty ReadingProperty = DependencyProperty.RegisterAttached("Reading", typeof(int), typeof(TargetedReading), new UIPropertyMetadata(0));

        public static int GetReading(DependencyObject obj) => (int)obj.GetValue(ReadingProperty);

        public static void SetReading(DependencyObject obj, int value) => obj.SetValue(ReadingProperty, value);

        /// <summary>
        /// Zero is the registered default, so a reading explicitly set to zero also counts as not
        /// set.
        /// </summary>
        public static bool HasReadingSet(DependencyObject obj) => GetReading(obj) != 0;
    }
}
