/*
 * Tracks a single active sort column and direction for a weight set list, exposed as seven
 * bindable SortDirection properties. When one of them changes, PropertyAfterChange records its
 * column and direction, then SetProperties rewrites all seven so every other column shows None,
 * and a single AfterChange is raised to subscribers. ElementChanged from each property is
 * forwarded with this model added. Sort then orders a collection with the comparer chosen for the
 * stored column, or returns it untouched when no column is active. SetDefaultSortCommand clears
 * the sort, and Dispose detaches the handlers the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.SortComparers;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.SelectWeightSets.ViewModel.AllWeightSets {
    /// <summary>
    /// Класс, который отвечает за модель отображения сортировок всех наборов.
    /// </summary>
    public class AllWeightSetSortModel : IChangeable, IChangeableElement, IDisposable {
        //Класс
        public ViewModelProperty<SortDirection> ClassSort { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);
        //Номер набора
        public ViewModelProperty<SortDirection> WeightSetNumber { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);
        //Номер сертификата
        public ViewModelProperty<SortDirection> CertificateNumber { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);
        //Описание 1
        public ViewModelProperty<SortDirection> Description1 { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);
        //Описание 2
        public ViewModelProperty<SortDirection> Description2 { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);
        //Дата выдачи
        public ViewModelProperty<SortDirection> IssueDate { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);
        //Дата истечения
        public ViewModelProperty<SortDirection> DueDate { get; } = new ViewModelProperty<SortDirection>(SortDirection.None);

        /// <summary>
        /// Default means no column is active, so Sort returns its input unchanged.
        /// </summary>
        private WeightSetSortType _sortType = WeightSetSortType.Default;
        /// <summary>
        /// Only meaningful while _sortType is not Default.
        /// </summary>
        private SortDirection _sortDirection;
        /// <summary>
        /// True while SetProperties writes the properties, so any AfterChange those writes raise is
        /// ignored by PropertyAfterChange instead of re-entering it.
        /// </summary>
        private bool _isSettingProperties;

        /// <summary>
        /// Maps each property object to its column; it supplies the keys for subscribing and
        /// resetting, and finds the column from an event sender.
        /// </summary>
        private readonly Dictionary<ViewModelProperty<SortDirection>, WeightSetSortType> _propertyToSortTypeBinding = new Dictionary<ViewModelProperty<SortDirection>, WeightSetSortType>();

        public AllWeightSetSortModel() {
            _propertyToSortTypeBinding[ClassSort] = WeightSetSortType.Class;
            _propertyToSortTypeBinding[WeightSetNumber] = WeightSetSortType.WeightSetNumber;
            _propertyToSortTypeBinding[CertificateNumber] = WeightSetSortType.CertificateNumber;
            _propertyToSortTypeBinding[Description1] = WeightSetSortType.Description1;
            _propertyToSortTypeBinding[Description2] = WeightSetSortType.Description2;
            _propertyToSortTypeBinding[IssueDate] = WeightSetSortType.IssueDate;
            _propertyToSortTypeBinding[DueDate] = WeightSetSortType.DueDate;

            // Dispose removes these same two handlers from the same keys, so both loops must stay
            // in step.
            foreach (var propKey in _propertyToSortTypeBinding.Keys) {
                propKey.AfterChange += PropertyAfterChange;
                propKey.ElementChanged += PropKey_ElementChanged;
            }
        }

        private void PropKey_ElementChanged(object sender, ElementChangedEventArgs e) {
            ElementChanged?.Invoke(this, e.IncludeElements(this));
        }

        private readonly WeakEventSource<AfterChangeEventArgs> _eventSource = new WeakEventSource<AfterChangeEventArgs>();

        public event EventHandler<AfterChangeEventArgs> AfterChange {
            add => _eventSource.Subscribe(value);
            remove => _eventSource.Unsubscribe(value);
        }

        /// <inheritdoc />
        public event EventHandler<ElementChangedEventArgs> ElementChanged;

        private void PropertyAfterChange(object sender, EventArgs e) {
            if (_isSettingProperties) {
                return;
            }

            // Example: ClassSort is Ascending and IssueDate is set to Descending; _sortType
            // becomes IssueDate, _sortDirection Descending, and SetProperties leaves IssueDate
            // Descending while ClassSort and the rest become None.
            if (sender is ViewModelProperty<SortDirection> vmProp) {
                _sortType = _propertyToSortTypeBinding[vmProp];
                _sortDirection = vmProp.Value;
                SetProperties();

                // When a column is set back to None, SetProperties has already set every property
                // to None; switching to Default makes Sort skip ordering.
                if (_sortDirection == SortDirection.None) {
                    _sortType = WeightSetSortType.Default;
                }

                // Raised once per change, after all seven properties agree with the stored state.
                _eventSource.Raise(this, AfterChangeEventArgs.EmptyAfterChange);
            }
        }

        private void SetProperties() {
            _isSettingProperties = true;
            try {
                foreach (var kvp in _propertyToSortTypeBinding) {
                    // Only the entry matching _sortType gets the stored direction; while _sortType
                    // is Default, no entry matches and all become None.
                    kvp.Key.Value = _sortType == kvp.Value ? _sortDirection : SortDirection.None;
                }
            } finally {
                // Clearing the flag in finally means a throwing setter or handler cannot leave
                // later changes permanently ignored.
                _isSettingProperties = false;
            }
        }

        private RelayCommand _setDefaultSortCommand;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public ICommand SetDefaultSortCommand => _setDefaultSortCommand ?? (_setDefaultSortCommand = new RelayCommand(SetDefaultSort));

        /// <summary>
        /// Same effect as a user setting the active column back to None, but it works even when no
        /// column is active and still raises AfterChange.
        /// </summary>
        private void SetDefaultSort() {
            _sortType = WeightSetSortType.Default;
            _sortDirection = SortDirection.None;
            SetProperties();
            _eventSource.Raise(this, AfterChangeEventArgs.EmptyAfterChange);
        }

        /// <summary>
        /// Отсортировать коллекцию, используя текущий порядок сортировки.
        /// </summary>
        /// <param name="collection">Исходная коллекция, которую нужно отсортировать.</param>
        /// <returns>Отсортированная коллекция.</returns>
        public IEnumerable<WeightSetInfoModel> Sort(IEnumerable<WeightSetInfoModel> collection) {
            if (collection == null) {
                throw new ArgumentNullException(nameof(collection));
            }

            // The same sequence object is returned, without copying or reordering.
            if (_sortType == WeightSetSortType.Default) {
                return collection;
            }

            var comparer = GetComparer();

            // Any direction other than Descending sorts ascending. OrderBy is deferred, but the
            // comparer is fixed now, so a later sort change does not affect an already returned
            // sequence.
            if (_sortDirection == SortDirection.Descending) {
                return collection.OrderByDescending(x => x, comparer);
            }

            return collection.OrderBy(x => x, comparer);
        }

        private IComparer<WeightSetInfoModel> GetComparer() {
            switch (_sortType) {
                case WeightSetSortType.Default:
                    // Sort returns before asking for a comparer when the type is Default, so it
                    // never reaches this case.
                    return DefaultComparer.Instance;
                case WeightSetSortType.Class:
                    return ClassSortComparer.Instance;
                case WeightSetSortType.WeightSetNumber:
                    return WsNumberSortComparer.Instance;
                case WeightSetSortType.CertificateNumber:
                    return CertificateNumberComparer.Instance;
                case WeightSetSortType.Description1:
                    return Description1SortComparer.Instance;
                case WeightSetSortType.Description2:
                    return Description2SortComparer.Instance;
                case WeightSetSortType.IssueDate:
                    return IssueDateComparer.Instance;
                case WeightSetSortType.DueDate:
                    return DateDueDateComparer.Instance;
                default:
                    // Any enum value not listed above ends up here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region IDisposable Support

        private bool disposedValue;

        protected virtual void Dispose(bool disposing) {
            // A second Dispose call does nothing.
            if (!disposedValue) {
                if (disposing) {
                    foreach (var propKey in _propertyToSortTypeBinding.Keys) {
                        propKey.AfterChange -= PropertyAfterChange;
                        propKey.ElementChanged -= PropKey_ElementChanged;
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
