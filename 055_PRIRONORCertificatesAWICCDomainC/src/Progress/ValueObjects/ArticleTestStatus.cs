/*
 * Defines four article test statuses as shared static instances and parses text into one of them.
 * Create runs Validate first and, only on success, maps the validated string through
 * GetValueFromNameOrDisplayName; a validation failure is returned unchanged as the failure result.
 */
using System;

using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Progress.ValueObjects
{
	/// <summary>
	/// Represents if an article has no data, or has a complete/incomplete data recording set
	/// </summary>
	public class ArticleTestStatus : EnumTypeValueObject<ArticleTestStatus>
	{
		/// <summary>
		/// Each name comes from the field's own identifier via nameof, so NotStarted's name is
		/// "NotStarted".
		/// </summary>
		public static readonly ArticleTestStatus NotStarted = new ArticleTestStatus(nameof(ArticleTestStatus.NotStarted));
		public static readonly ArticleTestStatus Completed = new ArticleTestStatus(nameof(ArticleTestStatus.Completed));
		public static readonly ArticleTestStatus InProgress = new ArticleTestStatus(nameof(ArticleTestStatus.InProgress));
		public static readonly ArticleTestStatus NA = new ArticleTestStatus(nameof(ArticleTestStatus.NA));

		private ArticleTestStatus(string name)
			: base(name)
		{ }

		public static Result<ArticleTestStatus, IValidationState> Create(string value)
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

		/// <summary>
		/// Text of NotStarted's name, for callers that hold the status as a string.
		/// </summary>
		public static string DefaultValue => NotStarted.Name;
	}
}
