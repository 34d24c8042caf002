/*
 * Combines manual and direct-connection edit subscriptions, an indication collection and disposal
 * into one operator over indication view models.
 */
using System;
using NorreRo.CommonUi.ScreenElements.General;

namespace NorreRo.CommonUi.Services.Indications.Editing
{
	public interface IIndicationsEditableStateOperator<T> :
		IManualEditStateOperator<IManualEditable>,
		IDirectConnectionEditStateOperator<IDirectConnectionEditable>,
		IElementsCollectionOperator<T>, IDisposable
		where T : IIndicationReadingViewModel
	{
		void SubscribeToEditEnabledEvents(T indication);
		void UnsubscribeFromEditEnabledEvents(T indication);

		/// <summary>
		/// Takes no element, so it acts on state the operator already holds.
		/// </summary>
		void ResubscribeToEditEnabledEvents();
	}
}
