/*
 * Queries and extends audit option trees. HasOption matches either the option itself or, for an
 * AuditOptions set, any member searched recursively, so nested sets are found at any depth.
 */
using System.Linq;

namespace NorreRo.Core.Models.DataIntegrity.Options
{
    public static class AuditOptionExtensions
    {
        public static bool HasOption<TOption>(this IAuditOption option) where TOption : IAuditOption
            => HasOption<TOption>(option, _ => true);

        public static bool HasOption<TOption>(this IAuditOption option, System.Predicate<TOption> condition)
            where TOption : IAuditOption
        {
            if (option is TOption @typed && condition(@typed))
            {
                return true;
            }
            if (option is AuditOptions options)
            {
                return options.Any(x => x.HasOption(condition));
            }
            return false;
        }

        public static IAuditOption Append(this IAuditOption option, params IAuditOption[] others)
        {
            if (option is AuditOptions options)
            {
                // Nulls are dropped. Any target other than an AuditOptions, including null, is
                // returned unchanged with nothing added.
                options.Options.AddRange(others.Where(x => x != null));
            }
            return option;
        }
    }
}
