/*
 * Wraps any value in an already completed task via Task.FromResult.
 */
using System.Threading.Tasks;

namespace NorreRo.Common.Domain.Titrators.Extensions
{
    public static class TaskExtensions
    {
        public static Task<T> ToCompletedTask<T>(this T obj)
            => Task.FromResult(obj);
    }
}
