/*
 * Collects application events, removes or clears them, and dispatches either the collected set or
 * a single event on its own.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Events
{
	public interface IApplicationEventDispatcher
	{
		void AddApplicationEvent(IApplicationEvent applicationEvent);

		void RemoveApplicationEvent(IApplicationEvent applicationEvent);

		void ClearEvents();

		Task DispatchEvents();

		Task Dispatch(IApplicationEvent applicationEvent);
	}
}
