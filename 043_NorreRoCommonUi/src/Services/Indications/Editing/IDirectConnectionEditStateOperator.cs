/*
 * Declares paired subscribe and unsubscribe calls for direct-connection edit-enabled events on one
 * element.
 */
using NorreRo.CommonUi.ScreenElements.General;

namespace NorreRo.CommonUi.Services.Indications.Editing
{
	public interface IDirectConnectionEditStateOperator<T> where T : IDirectConnectionEditable
	{
		void SubscribeToDirectConnectionEditEnabledEvents(T element);


		void UnsubscribeFromDirectConnectionEditEnabledEvents(T element);
	}
}
