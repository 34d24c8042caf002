/*
 * Paging contract: the current page, its size and record bounds, moved by page or by record index,
 * with change notifications.
 */
using System;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.CommonUi.ScreenElements.Pager
{
	public interface IPager : IChangeable
	{
		Int32 CurrentPage { get; }
		
		Int32 PageSize { get; }

		Int32 FromRecord { get; }

		Int32 ToRecord { get; }

		void SetTotalRecords(Int32 totalRecords);

		void SetMaxDisplayablePages(Int32 count);

		void GoToPage(Int32 page);

		void GoToRecord(Int32 recordIndex);
	}
}
