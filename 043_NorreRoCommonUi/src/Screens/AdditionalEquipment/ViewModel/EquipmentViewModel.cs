/*
 * Holds the selected equipment for a single equipment type and tells one observer whenever the
 * user changes it. Initialize seeds the selection from stored data. ChangeEquipmentSelection
 * replaces the selection wholesale with the result of a modal picker.
 * DiscardSingleEquipmentCommand removes one item unless it is in use or imported. After either
 * change the observer is awaited first, and only then are CanAdd and SelectedEquipment raised.
 * Dispose drops the observer so that no further notifications reach it.
 */
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.CommonUi.ScreenElements.WeightsThumbnail;
using NorreRo.CommonUi.ScreenElements.WeightsThumbnail.ViewModel;
using NorreRo.CommonUi.Screens.SelectEquipment.Abstractions;
using NorreRo.CommonUi.Screens.SelectEquipment.Options;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.WPF.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Castle.Core.Logging;
using Unit = MediatR.Unit;

namespace NorreRo.CommonUi.Screens.AdditionalEquipment.ViewModel
{
    public class EquipmentViewModel : HubValidableWizardViewModel,
                                      IEquipmentObservable
    {
        /// <summary>
        /// Not readonly: DetachObserver clears it, and AttachObserver may set it again only while
        /// it is null.
        /// </summary>
        private IEquipmentObserver                        _equipmentObserver;
        private readonly ISelectEquipmentService          _selectEquipmentService;
        private          bool                             _isDisposed;

        public IChangeableString                           DefaultLabel      { get; private set; }
        public ObservableCollection<EquipmentDto>          SelectedEquipment { get; private set; } = new ObservableCollection<EquipmentDto>();
        public EquipmentType                               EquipmentType     { get; private set; }
        public bool                                        AnySelected       => SelectedEquipment.Any();
        public bool                                        IsMultiSelection  { get; }
        /// <summary>
        /// In single-selection mode adding is allowed only while nothing is selected; with
        /// multi-selection it is always allowed. For example, single mode with one selected item
        /// gives false.
        /// </summary>
        public bool                                        CanAdd            => IsMultiSelection || SelectedEquipment.Count == 0;
        public virtual ICommand ChangeEquipmentSelectionCommand { get; }
        public virtual ICommand DiscardSingleEquipmentCommand   { get; }

        public EquipmentViewModel(EquipmentType             equipmentType,
                                  bool                      isMultiSelection,
                                  IEquipmentObserver        observer,
                                  ILogger                   logger,
                                  EquipmentTranslations     translation,
                                  ISelectEquipmentService   selectEquipmentService) : base(logger, translation)
        {
            if (translation is null)
            {
                throw new ArgumentNullException(nameof(translation));
            }

            _equipmentObserver      = observer ?? throw new ArgumentNullException(nameof(observer));
            _selectEquipmentService = selectEquipmentService ?? throw new ArgumentNullException(nameof(selectEquipmentService));

            IsMultiSelection = isMultiSelection;
            // The enum member's name is the key passed to GetByKey, so the label comes from the
            // translation entry that matches the type's name.
            DefaultLabel = ChangeableString.Create(translation, x => x.GetByKey(equipmentType.ToString()));
            EquipmentType    = equipmentType;

            ChangeEquipmentSelectionCommand = new RelayAsyncCommand(      ChangeEquipmentSelection, () => true);
            // Only items that are neither in use nor imported can be discarded one at a time.
            DiscardSingleEquipmentCommand   = new RelayAsyncCommand<EquipmentDto>(RemoveSingleEquipment, dto => !dto.IsInUse && !dto.IsImported);
        }

        protected async Task ChangeEquipmentSelection()
        {
            // The current selection is passed to the modal as keys carrying Id, IsInUse and
            // IsImported. The collection is replaced by a new instance rather than edited in
            // place, which is why SelectedEquipment has to be raised afterwards for bindings to
            // see the new collection.
            SelectedEquipment = new ObservableCollection<EquipmentDto>(
                _selectEquipmentService.SelectEquipmentInModal(new SelectEquipmentOptions(EquipmentType,
                                                                                          SelectedEquipment.Select(e => new SelectedEquipmentKey(e.Id, e.IsInUse, e.IsImported)),
                                                                                          IsMultiSelection)));

            // The observer runs before the property notifications. With ConfigureAwait(false), the
            // notifications after this await may resume outside the calling context.
            await NotifyEquipmentChanged().ConfigureAwait(false);

            RaiseEquipmentChanged();
        }

        protected async Task RemoveSingleEquipment(EquipmentDto dto)
        {
            // Removes the item in place; the collection raises its own change event, but CanAdd
            // still needs the explicit raise below.
            SelectedEquipment.Remove(dto);

            await NotifyEquipmentRemoved(dto).ConfigureAwait(false);
            RaiseEquipmentChanged();
        }

        /// <summary>
        /// Null becomes an empty selection. The observer is not called here, so seeding stored
        /// items does not count as a user change.
        /// </summary>
        public void Initialize(IEnumerable<EquipmentDto> selectedEquipment)
        {
            SelectedEquipment = new ObservableCollection<EquipmentDto>(selectedEquipment ?? Enumerable.Empty<EquipmentDto>());
        }

        private async Task NotifyEquipmentChanged()
        {
            await _equipmentObserver.EquipmentSelectionChanged(this).ConfigureAwait(false);
        }

        private async Task NotifyEquipmentRemoved(EquipmentDto dto)
        {
            await _equipmentObserver.SingleEquipmentDiscarded(this, dto).ConfigureAwait(false);
        }

        /// <summary>
        /// Attaches only when no observer is set; a second attach while one is present is ignored,
        /// so DetachObserver must come first to switch observers.
        /// </summary>
        public void AttachObserver(IEquipmentObserver indicationObserver)
        {
            if (_equipmentObserver == null)
            {
                _equipmentObserver = indicationObserver;
            }
        }

        public void DetachObserver()
        {
            _equipmentObserver = null;
        }

        protected override Task Init(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The step has no acceptance check of its own and always accepts.
        /// </summary>
        protected override Task<bool> Accept(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }


        protected void RaiseEquipmentChanged()
        {
            RaisePropertyChanged(nameof(CanAdd));
            RaisePropertyChanged(nameof(SelectedEquipment));
        }


        /// <summary>
        /// Guarded by _isDisposed, so the observer is detached only once; the base Dispose is still
        /// called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    DetachObserver();
                }

                _isDisposed = true;
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }
    }
}
