using System;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Extensions
{
    /// <summary>
    /// Joins plain tasks into validated result chains.
    /// </summary>
    public static class TaskResultExtensions
    {
        /// <summary>
        /// Awaits the task and answers its value as a success.
        /// </summary>
        public static async Task<Result<T, IValidationState>> PureAsync<T>(this Task<T> task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            return ValidationStateBuilder.Pure(await task.ConfigureAwait(false));
        }
    }
}
