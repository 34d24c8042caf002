/*
 * Decides whether an audit option applies through a stored condition; a null condition gives
 * false.
 */
using System;
using NorreRo.Core.ViewModels;

namespace NorreRo.Core.Models.DataIntegrity.Options;

public record AuditWhen(Predicate<IAuditOption> Condition)
	: ISatisfiedAuditOption
{
	/// <summary>
	/// Ignores the option it is given and evaluates only the parameterless check.
	/// </summary>
	public AuditWhen(Func<bool> condition)
		: this(o =>
			condition.Invoke())
	{
	}

	public bool IsSatisfied(IAuditOption option) =>
		this.Condition?.Invoke(option) ?? false;
}
