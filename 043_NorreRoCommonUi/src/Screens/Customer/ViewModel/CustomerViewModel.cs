/*
 * A wizard page that combines the editable contact, the read-only customer info and an internal
 * memo. Init runs the contact and info Init calls in that order, loads the memo without raising
 * change events, then hooks the memo handler and validates. A memo edit is validated and saved at
 * once. Accept saves the contact and then the memo, sending each only if it is dirty. Validation
 * combines the memo validator with the base class's validables, which include the whole contact
 * view model.
 */
using NorreRo.Common.Application;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;

namespace NorreRo.CommonUi.Screens.Customer.ViewModel
{
    public class CustomerViewModel : HubValidableWizardViewModel
    {
        /// <summary>
        /// Not registered as a validable, so it never affects whether the page validates. It is
        /// disposed together with this view model.
        /// </summary>
        public CustomerInfoViewModel CustomerInfo { get; }
        public CustomerContactViewModel CustomerContact { get; }
        public ViewModelPropertyEx<string> InternalMemo { get; }
        
        private bool _isDisposed;
        private readonly IMemoStoreService _memoStoreService;
        private readonly IRequestCourier _courier;
        private IDataValidator<MemoCandidate> _dataValidator;

        public CustomerViewModel(ILogger logger, CustomerContactViewModel contactViewModel, CustomerInfoViewModel infoViewModel, CustomerValidationTranslations translation, IMemoStoreService memoStoreService, IRequestCourier courier, IDataValidator<MemoCandidate> dataValidator)
            :base(logger, translation)
        {
            _memoStoreService = memoStoreService ?? throw new ArgumentNullException(nameof(memoStoreService));
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            CustomerContact = contactViewModel;
            CustomerInfo = infoViewModel;
            InternalMemo = new ViewModelPropertyEx<string>(nameof(InternalMemo), translation);
            // Registering CustomerContact makes base.ValidateDataAsync include the contact's
            // validation as well as the memo's.
            AddValidables(InternalMemo, CustomerContact);
        }

        /// <summary>
        /// Runs after the memo changes. It sends the memo only when the page validates, including
        /// the contact fields. It uses a default token, so this save cannot be cancelled.
        /// </summary>
        private async void InternalMemo_AfterChangeAsync(object sender, AfterChangeEventArgs e)
        {
            if (await ValidateDataAsync(default(CancellationToken)).ConfigureAwait(true))
            {
                await SendCommand(default(CancellationToken)).ConfigureAwait(true);   
            }
        }

        private async Task<bool> SendCommand(CancellationToken cancellationToken)
        {
            // The memo is handed to the memo store before the command is sent, so the store is
            // updated even if the command fails.
            _memoStoreService.SetMemo(InternalMemo);
            var result = await _courier.Send(new SetInternalMemoCommand
            {
                Memo = new MemoCandidate
                {
                    InternalMemo = InternalMemo   
                }
            }, cancellationToken).ConfigureAwait(true);

            // The return value of RegisterValidatedResult is passed on as this save's success.
            return InternalMemo.RegisterValidatedResult(result);
        }

        protected async override Task Init(CancellationToken cancellationToken)
        {
            // The children initialize one after the other. The contact must finish its Init first,
            // because this method validates it at the end.
            await CustomerContact.Init(cancellationToken).ConfigureAwait(true);
            await CustomerInfo.Init(cancellationToken).ConfigureAwait(true);

            var queryResult = await _courier.Send(new GetCustomerInternalMemoQuery(), cancellationToken).ConfigureAwait(true);

            // ValueChangeEvents.None loads the stored memo without raising change events. The
            // handler is also attached only afterwards, so the load cannot start a save.
            InternalMemo.RegisterValidatedResult(queryResult, ValueChangeEvents.None);
            InternalMemo.AfterChange += InternalMemo_AfterChangeAsync;

            await ValidateDataAsync(cancellationToken).ConfigureAwait(true);
        }

        public async override Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            var candidate = new MemoCandidate
            {
                InternalMemo = InternalMemo
            };

            var validationResult = await _dataValidator.ValidateAsync(candidate, cancellationToken).ConfigureAwait(true);

            // Finally registers the validator result on InternalMemo whether validation succeeded
            // or failed.
            var result = validationResult.Finally(res =>
            {
                InternalMemo.RegisterValidatedResult(res);
            });
            // Base validation covers the memo and the contact view model. The result is true only
            // if both the memo validator and the base validation pass.
            var isBindedToModelsValidated = await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
            return result.IsSuccess && isBindedToModelsValidated;
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            // The contact's Save always runs and returns true by itself when nothing is dirty. The
            // memo is still sent even if the contact save failed.
            var contactResult = await CustomerContact.Save(cancellationToken).ConfigureAwait(true);
            // The memo command is sent only for a dirty memo, otherwise that part counts as a
            // success.
            var memoResult = InternalMemo.IsDirty ? await SendCommand(cancellationToken).ConfigureAwait(true) : true ;
            return contactResult && memoResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(InternalMemo, CustomerContact);
                    InternalMemo.AfterChange -= InternalMemo_AfterChangeAsync;
                    // Both child view models are disposed along with this one, after the validable
                    // and handler links to them are removed.
                    CustomerContact?.Dispose();
                    CustomerInfo?.Dispose();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Locks or unlocks the memo and passes the same flag to both child view models.
        /// </summary>
        public void SetReadonly(bool readOnly=true)
        {
            InternalMemo.IsReadonly = readOnly;
            CustomerInfo.SetReadonly(readOnly);
            CustomerContact.SetReadonly(readOnly);
        }
    }
}
