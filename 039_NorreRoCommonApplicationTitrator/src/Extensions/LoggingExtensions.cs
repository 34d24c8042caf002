using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.Common.Application.Titrators.Extensions;

public static class LoggingExtensions
{
    /// <summary>
    /// Logs the errors of a failed result and hands the result back unchanged.
    /// </summary>
    public static Result<T, IValidationState> Log<T>(this Result<T, IValidationState> result, ILogger logger)
    {
        if (result.IsFailure)
        {
            logger.LogState(result.Error);
        }

        return result;
    }
}
