/*
 * Shows the customer's master data as read-only fields. Init sends a GetCustomerDataQuery through
 * MediatR and copies the id, up to four name lines, up to five address lines, city, state or
 * province, postal code and country into the properties. If the query fails, the fields are locked
 * and keep the values they already had.
 */
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using NorreRo.Engine.Extensions;
using NorreRo.CommonUi.Extensions;
using NorreRo.Engine.ViewModels;
using MediatR;
using PRIRONOR.WPF.MVVM.ModelProperty;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;

namespace NorreRo.CommonUi.Screens.Customer.ViewModel
{
    public class CustomerInfoViewModel : Engine.ViewModels.ViewModel
    {
        /// <summary>
        /// Used only by Init to send the customer data query.
        /// </summary>
        private readonly IMediator _mediator;

        /// <summary>
        /// Every property is created when the object is built, so bindings to it exist before Init
        /// has loaded anything.
        /// </summary>
        public ViewModelProperty<string> Id { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Name1 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Name2 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Name3 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Name4 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Address1 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Address2 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Address3 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Address4 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Address5 { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> City { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> StateProvince { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> PostalCode { get; } = new ViewModelProperty<string>();
        public ViewModelProperty<string> Country { get; } = new ViewModelProperty<string>();

        public CustomerInfoViewModel(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task Init(CancellationToken cancellationToken)
        {
            var customer = await _mediator.Send(new GetCustomerDataQuery(), cancellationToken).ConfigureAwait(true);
            // A failed query leaves the earlier values in place and reports nothing from here. It
            // only makes sure the fields are locked.
            if (!customer.IsSuccess)
            {
                SetReadonly();
                return;
            }
            // The fields are unlocked while the values are written and locked again at the end, so
            // after Init they are read-only on both paths.
            SetReadonly(false);
            // The result value is only read once the query has succeeded.
            Id.Value = customer.Value.CustomerId;
            // Name entries at positions 0 to 3 fill Name1 to Name4. Any name past position 3 is
            // not shown.
            Name1.Value = customer.Value.Names.SafeAt(0);
            Name2.Value = customer.Value.Names.SafeAt(1);
            Name3.Value = customer.Value.Names.SafeAt(2);
            Name4.Value = customer.Value.Names.SafeAt(3);
            // Address entries at positions 0 to 4 fill Address1 to Address5. Any address past
            // position 4 is not shown.
            Address1.Value = customer.Value.Addresses.SafeAt(0);
            Address2.Value = customer.Value.Addresses.SafeAt(1);
            Address3.Value = customer.Value.Addresses.SafeAt(2);
            Address4.Value = customer.Value.Addresses.SafeAt(3);
            Address5.Value = customer.Value.Addresses.SafeAt(4);
            City.Value = customer.Value.City;
            StateProvince.Value = customer.Value.StateProvince;
            PostalCode.Value = customer.Value.PostalCode;
            Country.Value = customer.Value.Country;
            SetReadonly();
        }

        /// <summary>
        /// Both the failure path and the end of Init call this with the default true.
        /// </summary>
        public void SetReadonly(bool readOnly = true)
        {
            Id.IsReadonly =
            Name1.IsReadonly = 
            Name2.IsReadonly = 
            Name3.IsReadonly = 
            Name4.IsReadonly = 
            Address1.IsReadonly = 
            Address2.IsReadonly = 
            Address3.IsReadonly = 
            Address4.IsReadonly = 
            Address5.IsReadonly = 
            City.IsReadonly = 
            StateProvince.IsReadonly = 
            PostalCode.IsReadonly = Country.IsReadonly = readOnly;
        }
    }
}
