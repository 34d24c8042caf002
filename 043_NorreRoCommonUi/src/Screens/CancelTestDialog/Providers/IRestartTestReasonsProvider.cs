using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Enums;
using NorreRo.Engine;

namespace NorreRo.CommonUi.Screens.CancelTestDialog.Providers
{
	/// <summary>
	/// Provide restart test change reasons.
	/// </summary>
	public interface IRestartTestReasonsProvider
	{
		/// <summary>
		/// Gets restart test reasons.
		/// </summary>
		/// <returns>Available reasons.</returns>
		IReadOnlyCollection<ChangeableOptionItem<ValueChangeReason>> GetReasons();
	}
}
