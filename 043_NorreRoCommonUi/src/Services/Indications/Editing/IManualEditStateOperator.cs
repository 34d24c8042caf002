/*
 * Declares paired subscribe and unsubscribe calls for manual edit-enabled events on one element.
 */
using NorreRo.CommonUi.ScreenElements.General;

namespace NorreRo.CommonUi.Services.Indications.Editing
{
	public interface IManualEditStateOperator<T> where T : IManualEditable
	{
		void SubscribeToManualEditEnabledEvents(T element);


		void UnsubscribeFromManualEditEnabledEvents(T element);
	}
}
