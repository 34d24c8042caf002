/*
 * Defines six recording states of a test as shared static instances and parses text into one of
 * them. Create validates the string, then, only on success, maps it with
 * GetValueFromNameOrDisplayName, passing any validation failure through unchanged.
 */
using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects
{
	/// <summary>
	/// Represents the current recording state of the test
	/// </summary>
	public class TestState : EnumTypeValueObject<TestState>
	{
		/// <summary>
		/// Names here are literal strings, so NotStarted's name is "Not started" with a space,
		/// while InProgress's is "InProgress".
		/// </summary>
		public static readonly TestState NotStarted = new TestState("Not started");
		public static readonly TestState NA = new TestState("NA");
		public static readonly TestState Completed = new TestState("Completed");
		public static readonly TestState Pass = new TestState("Pass");
		public static readonly TestState Failed = new TestState("Failed");
		public static readonly TestState InProgress = new TestState("InProgress");

		private TestState(string name)
			: base(name)
		{ }

		public static Result<TestState, IValidationState> Create(string value)
		{
			return
				Validate(value)
					.Map(GetValueFromNameOrDisplayName)
					;
		}

		public static Result<string, IValidationState> Validate(string testState)
		{
			return ValidateName(testState);
		}
	}
}
