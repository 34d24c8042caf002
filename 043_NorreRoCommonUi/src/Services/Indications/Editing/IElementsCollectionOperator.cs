/*
 * Exposes an element collection through Elements and accepts one through SetElementsCollection.
 */
using System.Collections.Generic;
using NorreRo.CommonUi.ScreenElements.General;

namespace NorreRo.CommonUi.Services.Indications.Editing
{
	public interface IElementsCollectionOperator<T> where T : IEditableElement
	{
		ICollection<T> Elements { get; }

		void SetElementsCollection(ICollection<T> elements);
	}
}
