/*
 * Edits a customer's contact name, email, phone and service order number, keeping them validated
 * and saved. Init loads the stored contact through the courier, fills the four properties and only
 * then subscribes to their AfterChange events, so loading does not start a save. From then on,
 * each edit revalidates the whole contact and, if it is valid, sends a SetCustomerContactCommand
 * at once. Save sends the same command only when a field is dirty. Dispose unhooks the handlers
 * and validables that the constructor and Init attached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using NorreRo.Common.Application;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.Customer.ViewModel
{
    public class CustomerContactViewModel : HubValidableModel
    {
        /// <summary>
        /// Carries both the contact query in Init and the set command in SendCommand.
        /// </summary>
        private readonly IRequestCourier _courier;
        private IDataValidator<CustomerContactCandidate> _dataValidator;
        private bool _isDisposed;

        public ViewModelPropertyEx<string> Name { get; }

        public ViewModelPropertyEx<string> Email { get; }

        public ViewModelPropertyEx<string> Phone { get; }

        public ViewModelPropertyEx<string> ServiceOrderNo { get; }

        public CustomerContactViewModel(ILogger logger, IRequestCourier courier, IDataValidator<CustomerContactCandidate> dataValidator, CustomerValidationTranslations translation)
            :base(logger, translation)
        {
            _courier = courier ?? throw new ArgumentNullException(nameof(courier));
            _dataValidator = dataValidator ?? throw new ArgumentNullException(nameof(dataValidator));
            Name = new ViewModelPropertyEx<string>(nameof(Name), translation);
            Email = new ViewModelPropertyEx<string>(nameof(Email), translation);
            Phone = new ViewModelPropertyEx<string>(nameof(Phone), translation);
            ServiceOrderNo = new ViewModelPropertyEx<string>(nameof(ServiceOrderNo), translation);
            // Registers the four fields with the base class, so base.ValidateDataAsync takes them
            // into account.
            AddValidables(Name, Email, Phone, ServiceOrderNo);
        }

        /// <summary>
        /// Fires after any of the four fields changes. It saves only when the whole contact
        /// validates, so one edit sends all four current values together. The default token means
        /// this save cannot be cancelled.
        /// </summary>
        private async void AfterContactChange(object sender, AfterChangeEventArgs e)
        {
            if (await ValidateDataAsync(default(CancellationToken)).ConfigureAwait(true))
            {   
                await SendCommand(default(CancellationToken)).ConfigureAwait(false);
            }
        }

        
        public async Task Init(CancellationToken cancellationToken)
        {
            var queryResult = await _courier.Send(new GetCustomerContactQuery(), cancellationToken).ConfigureAwait(true);

            // Each selector picks one field out of the query result and registers it on the
            // matching property.
            Name.RegisterValidatedResult(queryResult, q => q.Name);
            Email.RegisterValidatedResult(queryResult, q => q.Email);
            Phone.RegisterValidatedResult(queryResult, q => q.Phone);
            ServiceOrderNo.RegisterValidatedResult(queryResult, q => q.OrderNo);

            // Subscribed after the initial values are registered, so filling the fields from the
            // query cannot call AfterContactChange.
            Name.AfterChange += AfterContactChange;
            Email.AfterChange += AfterContactChange;
            Phone.AfterChange += AfterContactChange;
            ServiceOrderNo.AfterChange += AfterContactChange;

            RegisterNotifiedResult(queryResult);
            await ValidateDataAsync(cancellationToken).ConfigureAwait(true);
        }

        public async override Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            // The candidate holds the current values of all four properties, so every field is
            // validated together, not just the one that changed.
            var candidate = new CustomerContactCandidate
            {
                Email = Email,
                Phone = Phone,
                Name = Name,
                ServiceOrderNo = ServiceOrderNo
            };

            var validationResult = await _dataValidator.ValidateAsync(candidate, cancellationToken).ConfigureAwait(true);

            // CSharpFunctionalExtensions' Finally runs the lambda on success and on failure alike,
            // so each field's validation state is refreshed either way.
            var result = validationResult.Finally(res =>
            {
                Email.RegisterValidatedResult(res);
                Phone.RegisterValidatedResult(res);
                Name.RegisterValidatedResult(res);
                ServiceOrderNo.RegisterValidatedResult(res);
                return res;
            });
            // Base validation runs even when the contact validator failed, so both sets of errors
            // show. The method returns true only when both pass.
            var isBindedToModelsValidated = await base.ValidateDataAsync(cancellationToken).ConfigureAwait(true);
            return result.IsSuccess && isBindedToModelsValidated;
        }

        private async Task<bool> SendCommand(CancellationToken cancellationToken)
        {
            var result = await _courier.Send(new SetCustomerContactCommand
            {
                Contact = new CustomerContactCandidate
                {
                    Email = Email,
                    Phone = Phone,
                    Name = Name,
                    ServiceOrderNo = ServiceOrderNo
                }
            }, cancellationToken).ConfigureAwait(true);

            // Registering the command result on each field lets errors returned by the save appear
            // beside the fields, not only through RegisterNotifiedResult.
            Name.RegisterValidatedResult(result);
            Email.RegisterValidatedResult(result);
            Phone.RegisterValidatedResult(result);
            ServiceOrderNo.RegisterValidatedResult(result);
            RegisterNotifiedResult(result);
            return result.IsSuccess;
        }

        public async Task<bool> Save(CancellationToken cancellationToken)
        {
            // With no dirty field, nothing is sent and the save counts as a success.
            if (!Name.IsDirty && !Email.IsDirty && !Phone.IsDirty && !ServiceOrderNo.IsDirty)
                return true;
            return await SendCommand(cancellationToken).ConfigureAwait(true);
        }

        public void SetReadonly(bool readOnly=true)
        {
            // The chained assignment gives all four fields the same value. Calling it with no
            // argument locks them.
            Name.IsReadonly = Email.IsReadonly = Phone.IsReadonly = ServiceOrderNo.IsReadonly = readOnly;
        }
        
        protected override void Dispose(bool disposing)
        {
            // The flag stops the handlers and validables from being removed twice, but
            // base.Dispose is still called on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveValidables(Name, Email, Phone, ServiceOrderNo);
                    Name.AfterChange -= AfterContactChange;
                    Email.AfterChange -= AfterContactChange;
                    Phone.AfterChange -= AfterContactChange;
                    ServiceOrderNo.AfterChange -= AfterContactChange;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
