/*
 * Provides the base model for indication entry views, adding an overridable asynchronous Save that
 * succeeds without doing anything unless a subclass replaces it.
 */
using System.Threading;
using System.Threading.Tasks;

using Castle.Core.Logging;

using PRIRONOR.Translations;

using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Screens.CommonElements.Indications
{
	public abstract class IndicationViewModelBase : HubValidableModel
	{
		#region Constructors

		protected IndicationViewModelBase(ILogger logger, Translation translations) : base(logger, translations, null)
		{
		}

		#endregion

		/// <summary>
		/// The default implementation completes at once with true, so callers can treat indication
		/// models that have nothing to persist as saved.
		/// </summary>
		public virtual Task<bool> Save(CancellationToken cancellationToken)
		{
			return Task.FromResult(true);
		}
	}
}
