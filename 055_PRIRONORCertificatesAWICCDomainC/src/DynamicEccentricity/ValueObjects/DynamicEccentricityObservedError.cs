/*
 * Sealed observed-error value for the dynamic eccentricity test: its Create factory passes min,
 * max and a test result to the DynamicTestObservedError base constructor; a parameterless private
 * constructor also exists.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.ValueObjects {
	public sealed class DynamicEccentricityObservedError : DynamicTestObservedError {
		private DynamicEccentricityObservedError() {
		}

		private DynamicEccentricityObservedError(decimal min, decimal max, TestResult result) : base(min, max, result){
		}

		public static DynamicEccentricityObservedError Create(decimal min, decimal max, TestResult result) => new(min, max, result);
	}
}
