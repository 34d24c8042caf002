using System;
using System.Globalization;

namespace PRIRONOR.WPF.MVVM
{
    /// <summary>
    /// The short forms of another version (036's dynamic test load screens): a text of a changeable
    /// source, and a format of it filled with the given arguments, that follow the source's changes.
    /// </summary>
    public static class ChangeableStringExtensions
    {
        public static IChangeableString Of<TChangeable>(this TChangeable changeable, Func<TChangeable, string> provider) where TChangeable : IChangeable
        {
            return ChangeableString.Create(changeable, provider);
        }

        public static IChangeableString Change<TChangeable>(this TChangeable changeable, Func<TChangeable, string> provider) where TChangeable : IChangeable
        {
            return ChangeableString.Create(changeable, provider);
        }

        public static IChangeableString OfFormat<TChangeable>(this TChangeable changeable, Func<TChangeable, string> format, params object[] args) where TChangeable : IChangeable
        {
            if (format == null)
                throw new ArgumentNullException(nameof(format));

            return ChangeableString.Create(changeable, c => string.Format(CultureInfo.CurrentCulture, format(c), args));
        }
    }
}
