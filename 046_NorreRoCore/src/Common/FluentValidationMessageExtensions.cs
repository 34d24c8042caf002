using System;
using System.Linq;

namespace FluentValidation
{
    /// <summary>
    /// The WithMessage forms with format arguments that the validators call (FluentValidation
    /// before 8 had them, in this namespace): the message is formatted with the arguments when the
    /// rule fails.
    /// </summary>
    public static class FluentValidationMessageExtensions
    {
        public static IRuleBuilderOptions<T, TProperty> WithMessage<T, TProperty>(
            this IRuleBuilderOptions<T, TProperty> rule, string errorMessage, params Func<T, object>[] formatArgs)
        {
            return rule.WithMessage(x => string.Format(errorMessage, formatArgs.Select(f => f(x)).ToArray()));
        }

        public static IRuleBuilderOptions<T, TProperty> WithMessage<T, TProperty>(
            this IRuleBuilderOptions<T, TProperty> rule, string errorMessage, params object[] formatArgs)
        {
            return rule.WithMessage(string.Format(errorMessage, formatArgs));
        }
    }
}
