namespace NorreRo.TCC.Extensions
{
	using System;
	using System.Threading.Tasks;

	using CSharpFunctionalExtensions;

	using MediatR;

	using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

	/// <summary>
	/// Joins plain tasks and validated results into the screens' result chains.
	/// </summary>
	public static class ValidationResultExtensions
	{
		/// <summary>
		/// Awaits the task and answers a success, so the chain can go on after it.
		/// </summary>
		public static async Task<Result<Unit, IValidationState>> Pure(this Task task)
		{
			if (task == null)
			{
				throw new ArgumentNullException(nameof(task));
			}

			await task.ConfigureAwait(true);
			return ValidationStateBuilder.Pure();
		}

		/// <summary>
		/// Hands a successful value to the action and keeps only success or failure.
		/// </summary>
		public static async Task<Result<Unit, IValidationState>> ShapeResult<T>(
			this Task<Result<T, IValidationState>> result,
			Action<T> action)
		{
			return (await result.ConfigureAwait(true)).Tap(action).AsUnit();
		}
	}
}
