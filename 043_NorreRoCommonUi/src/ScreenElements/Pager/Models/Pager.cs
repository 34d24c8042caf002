/*
 * Keeps paging state for a list. TotalItems and PageSize yield TotalPages, CurrentPage yields the
 * FromRecord–ToRecord range, and Pages holds the block of page numbers that contains the current
 * page. Changes to CurrentPage or PageSize run Recalculate and raise AfterChange, and
 * ElementChanged from either property is forwarded. Item counts come in through SetTotalRecords.
 * The commands, GoToPage and GoToRecord all act by setting CurrentPage.Value, which BeforeChange
 * limits to 1..TotalPages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.ScreenElements.Pager.Models
{
	public class Pager : ViewModel, IPager, IChangeable, IChangeableElement
	{
		private int _totalPages = 1;
		public int TotalPages
		{
			get { return _totalPages; }
			private set 
			{ 
				if (_totalPages == value) return;

				_totalPages = value;

				RaisePropertyChanged(nameof(TotalPages));
				RaisePropertyChanged(nameof(DisplayLastPage));
			}
		}

		private int _totalItems = 1;
		public int TotalItems
		{
			get { return _totalItems; }
			private set 
			{ 
				if (_totalItems == value) return;

				_totalItems = value;

				RaisePropertyChanged(nameof(TotalItems));
			}
		}

		private int _fromRecord;
		public int FromRecord
		{
			get { return _fromRecord; }
			private set 
			{ 
				if (_fromRecord == value) return;

				_fromRecord = value;

				RaisePropertyChanged(nameof(FromRecord));
			}
		}

		private int _toRecord;
		public int ToRecord
		{
			get { return _toRecord; }
			private set
			{
				if (_toRecord == value) return;

				_toRecord = value;

				RaisePropertyChanged(nameof(ToRecord));
			}
		}

		private int[] _pages = new[] { 1, 2, 3, 4, 5 };
		/// <summary>
		/// Size of each block of page numbers in Pages; the initial Pages is the first block for
		/// the default of 5.
		/// </summary>
		private int _maxDisplayablePages = 5;

		public IEnumerable<int> Pages { get { return _pages; } }

		public bool DisplayLastPage
		{
			// True when the page count exceeds one block, e.g. 8 pages with 5 per block, whichever
			// block is shown.
			get { return _maxDisplayablePages < TotalPages; }
		}

		public ViewModelProperty<int> CurrentPage { get; } = new ViewModelProperty<int>(1, ViewModelPropertyOptions.Default);

		public ViewModelProperty<int> PageSize { get; } = new ViewModelProperty<int>(10, ViewModelPropertyOptions.Default);


		public Pager()
		{
			CurrentPage.BeforeChange += CurrentPageOnBeforeChange;
			CurrentPage.AfterChange += CurrentPageOnAfterChange;
			CurrentPage.ElementChanged += Property_ElementChanged;
			PageSize.AfterChange += PageSizeOnAfterChange;
			PageSize.ElementChanged += Property_ElementChanged;
		}

		void Property_ElementChanged(object sender, ElementChangedEventArgs e)
		{
			ElementChanged?.Invoke(this, e.IncludeElements(this));
		}


		private void PageSizeOnAfterChange(object sender, AfterChangeEventArgs e)
		{
			Recalculate();
			RaiseAfterChange();
		}

		private void CurrentPageOnAfterChange(object sender, AfterChangeEventArgs e)
		{
			Recalculate();
			RaiseAfterChange();
		}

		private void CurrentPageOnBeforeChange(object sender, BeforeChangeEventArgs<int> e)
		{
			// Asks the property to reject any page outside 1..TotalPages; when TotalPages is 0
			// every new value is rejected.
			if (e.NewValue < 1 || e.NewValue > TotalPages) e.CancelChange = true;
		}

		public event EventHandler<AfterChangeEventArgs> AfterChange;
		private void RaiseAfterChange()
		{
			AfterChange?.Invoke(this, AfterChangeEventArgs.EmptyAfterChange);
		}

		public event EventHandler<ElementChangedEventArgs> ElementChanged;

		private void Recalculate()
		{
			// Example: 23 items at 10 per page gives ceil(2.3) = 3 pages; on page 3 FromRecord is
			// 21 and ToRecord is 30, clamped to 23.
			TotalPages = (int)(Math.Ceiling(TotalItems / (double)(int)PageSize));

			// Pulls the current page back when the page count drops below it, e.g. after PageSize
			// grows.
			if ((int)CurrentPage > TotalPages) CurrentPage.Value = TotalPages;

			FromRecord = ((int)CurrentPage - 1) * (int)PageSize + 1;
			var calcToRecords = (int)CurrentPage * (int)PageSize;
			ToRecord = (calcToRecords > TotalItems ? TotalItems : calcToRecords);

			CalculateDisplayablePages();
			RaiseAfterChange();
		}

		private void CalculateDisplayablePages()
		{
			// Blocks start at multiples of the block size plus one: page 7 with 5 per block starts
			// at (ceil(7/5) − 1) × 5 + 1 = 6.
			var firstPage = (((int)Math.Ceiling((int)CurrentPage / (double)_maxDisplayablePages) - 1) * _maxDisplayablePages + 1);
			var lastPage = firstPage + _maxDisplayablePages;

			// With 8 pages the block 6..10 is cut to end at 8, giving pages 6, 7, 8.
			if (lastPage > TotalPages) lastPage = TotalPages + 1;

			var totalPages = lastPage - firstPage;
			// With 0 pages and page 1 current, lastPage equals firstPage, and the count of 0 is
			// raised to 1, so Pages shows [1].
			if (totalPages == 0) totalPages = 1;

			_pages = Enumerable.Range(firstPage, totalPages).ToArray();

			RaisePropertyChanged(nameof(Pages));
		}

		public void SetTotalRecords(int totalRecords)
		{
			// Zero is accepted and gives 0 pages.
			if (totalRecords < 0) throw new ArgumentOutOfRangeException(nameof(totalRecords), "Total records cannot be negative");
			TotalItems = totalRecords;
			Recalculate();
		}

		public void GoToPage(int page)
		{
			if (page < 1 || page > TotalPages) throw new ArgumentOutOfRangeException(nameof(page), $"Page must be within 1 and total pages ({TotalPages})");
			CurrentPage.Value = page;
		}

		public void GoToRecord(int recordIndex)
		{
			if (recordIndex < 1 || recordIndex > TotalItems) throw new ArgumentOutOfRangeException(nameof(recordIndex), $"Page must be within 1 and total items ({TotalItems})");
			// Maps a 1-based record to its page: record 23 at 10 per page is on page ceil(2.3) =
			// 3.
			CurrentPage.Value = recordIndex == 1 ? 1 : (int)Math.Ceiling((double)recordIndex / (int)PageSize);
		}

		public void SetMaxDisplayablePages(int count)
		{
			if (count < 1) throw new ArgumentOutOfRangeException(nameof(count), "Max displayable pages cannot be less than 1");
			// Only the block of page numbers is recomputed; the totals and the record range stay
			// as they are.
			_maxDisplayablePages = count;
			RaisePropertyChanged(nameof(Pages));
			RaisePropertyChanged(nameof(DisplayLastPage));

			CalculateDisplayablePages();
		}



		private RelayCommand _nextPageCommand;
		private RelayCommand _lastPageCommand;
		private RelayCommand _prevPageCommand;
		private RelayCommand _firstPageCommand;
		private RelayCommand<int> _setPageCommand;

		public ICommand NextPageCommand
		{
			get
			{
				// Each command is created on first read and cached; its CanExecute reads
				// CurrentPage and TotalPages at call time.
				return _nextPageCommand ??
					   (_nextPageCommand = new RelayCommand(() => CurrentPage.Value++, () => (int)CurrentPage < TotalPages));
			}
		}

		public ICommand LastPageCommand
		{
			get
			{
				return _lastPageCommand ??
					   (_lastPageCommand = new RelayCommand(() => CurrentPage.Value = TotalPages, () => CurrentPage.Value < TotalPages));
			}
		}

		public ICommand PrevPageCommand
		{
			get
			{
				return _prevPageCommand ??
					   (_prevPageCommand = new RelayCommand(() => CurrentPage.Value--, () => (int)CurrentPage > 1));
			}
		}

		public ICommand FirstPageCommand
		{
			get
			{
				return _firstPageCommand ??
					   (_firstPageCommand = new RelayCommand(() => CurrentPage.Value = 1, () => CurrentPage.Value > 1));
			}
		}

		public ICommand SetPageCommand
		{
			get
			{
				// Accepts only pages from 1 to TotalPages.
				return _setPageCommand ?? (_setPageCommand = new RelayCommand<int>(
					page => CurrentPage.Value = page,
					page => page > 0 && page <= TotalPages
					));
			}
		}

		private bool _isDisposed = false;
		protected override void Dispose(bool disposing)
		{
			// Handlers are detached only once; base.Dispose still runs on every call.
			if (!_isDisposed)
			{
				if (disposing)
				{
					CurrentPage.BeforeChange -= CurrentPageOnBeforeChange;
					CurrentPage.AfterChange -= CurrentPageOnAfterChange;
					CurrentPage.ElementChanged -= Property_ElementChanged;
					PageSize.AfterChange -= PageSizeOnAfterChange;
					PageSize.ElementChanged -= Property_ElementChanged;
				}
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// IPager sees plain int values of the two properties.
		/// </summary>
		int IPager.CurrentPage => (int)CurrentPage;

		int IPager.PageSize => (int)PageSize;
	}
}
