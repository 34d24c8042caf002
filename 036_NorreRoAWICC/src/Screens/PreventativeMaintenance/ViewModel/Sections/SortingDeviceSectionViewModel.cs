/*
 * Backs the sorting-device section of a preventative maintenance form. Initialize builds a list of
 * answer options from the maintenance record, selects the stored reject-device and reject-bin
 * answers, copies the comments, registers the three fields as validables and runs a first
 * validation. Only then does it attach the change handlers. After that, each edit rebuilds a
 * SortingDeviceDto through CreateDto, passes it to the injected validator and hands the result
 * back to every field. Dispose detaches the handlers and removes the validables.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.AWICC.Screens.CommonElements;
using NorreRo.Common.Application;
using NorreRo.Engine;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace NorreRo.AWICC.Screens.PreventativeMaintenance.ViewModel.Sections
{
    public class SortingDeviceSectionViewModel : FocusableViewModel
    {
        private PreventativeMaintenanceTranslations _translations;
        private bool _isDisposed;

        private readonly IDataValidator<SortingDeviceDto> _validator;
        public ViewModelPropertyEx<ChangeableOptionItem<string>> RejectDevice { get; set; }
        public ViewModelPropertyEx<ChangeableOptionItem<string>> RejectBin { get; set; }
        public ViewModelPropertyEx<string> Comments { get; }
        public ObservableCollection<ChangeableOptionItem<string>> AnswerItems { get; } = new ObservableCollection<ChangeableOptionItem<string>>();

        public SortingDeviceSectionViewModel(ILogger logger, PreventativeMaintenanceTranslations translations, IDataValidator<SortingDeviceDto> dataValidator) : base(logger, translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            _validator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            RejectBin = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(RejectBin), _translations);
            RejectDevice = new ViewModelPropertyEx<ChangeableOptionItem<string>>(nameof(RejectDevice), _translations);
            Comments = new ViewModelPropertyEx<string>(nameof(Comments), _translations);
        }

        /// <summary>
        /// Meant to run once after construction. It appends to AnswerItems without clearing it, and
        /// edits are only revalidated once it has finished, because the handlers are attached at
        /// its end.
        /// </summary>
        public async Task Initialize(PreventativeMaintenanceDto preventativeMaintenance, CancellationToken cancellationToken)
        {
            if (preventativeMaintenance == null) throw new ArgumentNullException(nameof(preventativeMaintenance));

            IsCompleted = preventativeMaintenance.IsCompleted;

            // Each answer string becomes an option that pairs the raw value with its translated
            // text. Both dropdowns use this one list, so a selected item's Value is the raw answer
            // string.
            foreach (var answer in preventativeMaintenance.AnswersItems)
            {
                AnswerItems.Add(new ChangeableOptionItem<string>(answer, _translations.GetChangeable(answer)));
            }
            // Selection matches on the raw value. With answers "Yes" and "No" and a stored
            // RejectDevice of "No", the "No" option is chosen. A stored value that matches no
            // answer leaves the selection null.
            RejectDevice.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SortingDevice.RejectDevice);
            RejectBin.Value = AnswerItems.FirstOrDefault(d => d.Value == preventativeMaintenance.SortingDevice.RejectBin);
            Comments.Value = preventativeMaintenance.SortingDevice.Comments;
            
            AddValidables(RejectDevice, RejectBin, Comments);
            // Validation runs before subscribing, so assigning the initial values above raises no
            // handler and the fields get their state from this single pass.
            await ValidateDataAsync(cancellationToken).ConfigureAwait(false);
            SubscribeAfterChange();
        }

        private void SubscribeAfterChange()
        {
            RejectDevice.AfterValueChange += AfterValueChange;
            RejectBin.AfterValueChange += AfterValueChange;
            Comments.AfterValueChange += AfterValueChange;
        }

        private void UnsubscribeAfterChange()
        {
            RejectDevice.AfterValueChange -= AfterValueChange;
            RejectBin.AfterValueChange -= AfterValueChange;
            Comments.AfterValueChange -= AfterValueChange;
        }

        /// <summary>
        /// There are two overloads because Comments raises string change events while the dropdowns
        /// raise option-item events. Both revalidate the whole section, and neither awaits any
        /// earlier run.
        /// </summary>
        private async void AfterValueChange(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<string> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }
        
        private async void AfterValueChange(object sender, PRIRONOR.WPF.MVVM.AfterValueChangeEventArgs<ChangeableOptionItem<string>> e)
        {
            await ValidateDataAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Validates the complete DTO rather than only the changed field, gives the same result to
        /// all three fields, and returns the overall success flag.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var result = await _validator.ValidateAsync(CreateDto(), cancellationToken).ConfigureAwait(false);
            RejectDevice.RegisterValidatedResult(result);
            RejectBin.RegisterValidatedResult(result);
            Comments.RegisterValidatedResult(result);
            return result.IsSuccess;
        }

        /// <summary>
        /// An unselected dropdown maps to null through the null-conditional access, so the
        /// validator sees a missing answer instead of a NullReferenceException.
        /// </summary>
        public SortingDeviceDto CreateDto()
        {
            return new SortingDeviceDto
            {
                RejectDevice = RejectDevice.Value?.Value,
                RejectBin = RejectBin.Value?.Value,
                Comments = Comments
            };
        }

        /// <summary>
        /// Handlers and validables are released only on the first call with disposing true. After
        /// that the flag is set whatever disposing was, and the base class is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    UnsubscribeAfterChange();
                    RemoveValidables(RejectDevice, RejectBin, Comments);
                }
            }
            _isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
