/*
 * Lookup workspace giving the chosen weights, a boolean result and a way to switch its test load.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;
using NorreRo.Engine.ViewModels;

namespace NorreRo.CommonUi.Screens.TestLoadLookup
{
	public interface ITestLoadLookupWorkspace : IWorkspaceModel
	{
		IEnumerable<WeightId> SelectedWeights { get; }

		Boolean Result { get; }

		void SwitchTestLoad(ITestLoad testLoad);
	}
}
