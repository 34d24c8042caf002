/*
 * Writes the errors of a validation state to the logger as one comma-separated error entry, and
 * writes nothing when the state has no errors.
 */
namespace NorreRo.Common.Domain.Extensions
{
    using Castle.Core.Logging;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using Titrators.Extensions;

    public static class LoggerExtensions
    {
        public static void LogState(this ILogger logger, IValidationState state)
        {
            logger.ThrowIfNull(nameof(logger));
            state.ThrowIfNull(nameof(state));

            if (state.ToErrors().Count > 0)
            {
                logger.Error(state.GetErrorsAsString(","));
            }
        }
    }
}
