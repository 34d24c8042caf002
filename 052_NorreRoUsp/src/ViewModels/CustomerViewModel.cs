/*
 * Holds an editable copy of the certificate's customer details for one screen. InitializeViewModel
 * copies each field from CurrentCertificate.Customer into a property that raises change
 * notifications. Save writes those properties back to the same customer object, so edits reach the
 * certificate only when Save runs. FocusValid is neither loaded nor saved; it stays false until
 * set, and the validator rejects the model while it is false. The validator also requires a
 * customer name of at most 40 characters and an address of at most 60, and the model reports no
 * errors or messages to its parent.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using NorreRo.Core.Common;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models;

namespace NorreRo.Usp.ViewModels
{
    /// <summary>
    /// Customer associated with the certificate.
    /// </summary>
    public sealed class CustomerViewModel : UspBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts false and is never read from or written to the certificate;
        /// CustomerViewModelValidator fails with AllFieldsRequireVerification until it is set to
        /// true.
        /// </summary>
        private bool _focusValid;
        private string _customerId;
        private string _customerName;
        private string _address;
        private string _address2;
        private string _city;
        private string _state;
        private string _country;
        private string _postalCode;
        private string _building;
        private string _room;
        private string _floor;
        private string _orderNumber;

        #endregion

        /// <summary>
        /// Header and footer receive this instance so they act on this screen; the header also gets
        /// the screen name that is passed on to the base.
        /// </summary>
        public CustomerViewModel(IUspCertificate certificate, string screenName) : base(certificate, screenName)
        {
            Header = new UspGenericHeaderViewModel(this, screenName);
            Footer = new UspGenericFooterViewModel(this);
        }

        public override void InitializeViewModel()
        {
            // Base initialization runs first, then every customer field on the certificate is
            // copied in through the setters, so bound views are notified of each loaded value.
            base.InitializeViewModel();
            // The certificate's LocationNumber is shown and edited as CustomerId; Save maps it
            // back the same way.
            CustomerId = CurrentCertificate.Customer.LocationNumber;
            CustomerName = CurrentCertificate.Customer.Name;
            Address = CurrentCertificate.Customer.Address1;
            Address2 = CurrentCertificate.Customer.Address2;
            City = CurrentCertificate.Customer.City;
            State = CurrentCertificate.Customer.State;
            Country = CurrentCertificate.Customer.Country;
            PostalCode = CurrentCertificate.Customer.PostalCode;
            Building = CurrentCertificate.Customer.Building;
            Room = CurrentCertificate.Customer.Room;
            Floor = CurrentCertificate.Customer.Floor;
            OrderNumber = CurrentCertificate.Customer.OrderNumber;
        }

        /// <summary>
        /// Within this file only the validator reads this flag.
        /// </summary>
        public bool FocusValid
        {
            get { return _focusValid; }
            set
            {
                _focusValid = value;
                RaisePropertyChanged(() => FocusValid);
            }
        }

        public string CustomerId
        {
            get { return _customerId; }
            // Each setter stores the value and notifies even when the value is unchanged; nothing
            // is checked here, because the validator checks values separately.
            set
            {
                _customerId = value;
                RaisePropertyChanged(() => CustomerId);
            }
        }

        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                _customerName = value;
                RaisePropertyChanged(() => CustomerName);
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        public string Address2
        {
            get { return _address2; }
            set
            {
                _address2 = value;
                RaisePropertyChanged(() => Address2);
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                RaisePropertyChanged(() => State);
            }
        }

        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;
                RaisePropertyChanged(() => Country);
            }
        }

        public string PostalCode
        {
            get { return _postalCode; }
            set
            {
                _postalCode = value;
                RaisePropertyChanged(() => PostalCode);
            }
        }

        public string Building
        {
            get { return _building; }
            set
            {
                _building = value;
                RaisePropertyChanged(() => Building);
            }
        }

        public string Room
        {
            get { return _room; }
            set
            {
                _room = value;
                RaisePropertyChanged(() => Room);
            }
        }

        public string Floor
        {
            get { return _floor; }
            set
            {
                _floor = value;
                RaisePropertyChanged(() => Floor);
            }
        }

        public string OrderNumber
        {
            get { return _orderNumber; }
            set
            {
                _orderNumber = value;
                RaisePropertyChanged(() => OrderNumber);
            }
        }

        /// <inheritdoc/>
        public override void UpdateParentErrors()
        {
        }

        /// <inheritdoc/>
        public override void UpdateParentMessages()
        {
            //Empty implementation has there are no messages for Customer
        }

        /// <inheritdoc/>
        public override IEnumerable<Message> GetChildMessages()
        {
            // Customer has no child messages, so the enumeration is always empty.
            return Enumerable.Empty<Message>();
        }

        /// <inheritdoc/>
        protected override void Save()
        {
            // Writes every property back to CurrentCertificate.Customer, the reverse of
            // InitializeViewModel; until this runs, edits made in the view exist only in this
            // model.
            CurrentCertificate.Customer.LocationNumber = CustomerId;
            CurrentCertificate.Customer.Name = CustomerName;
            CurrentCertificate.Customer.Address1 = Address;
            CurrentCertificate.Customer.Address2 = Address2;
            CurrentCertificate.Customer.City = City;
            CurrentCertificate.Customer.State = State;
            CurrentCertificate.Customer.Country = Country;
            CurrentCertificate.Customer.PostalCode = PostalCode;
            CurrentCertificate.Customer.Building = Building;
            CurrentCertificate.Customer.Floor = Floor;
            CurrentCertificate.Customer.Room = Room;
            CurrentCertificate.Customer.OrderNumber = OrderNumber;
        }
    }

    /// <inheritdoc/>
    public class CustomerViewModelValidator : MiraCalBaseValidator<CustomerViewModel>
    {
        public CustomerViewModelValidator()
        {
            // Required and length are separate rules: an empty name fails only
            // CustomerNameRequired, because Length(0, 40) accepts it, while a 41-character name
            // fails only CustomerNameLength.
            RuleFor(x => x.CustomerName).NotNull().NotEmpty().WithMessage("CustomerNameRequired");
            RuleFor(x => x.CustomerName).Length(0, 40).WithMessage("CustomerNameLength");
            // Address follows the same pattern with a 60-character limit.
            RuleFor(x => x.Address).NotNull().NotEmpty().WithMessage("AddressRequired");
            RuleFor(x => x.Address).Length(0, 60).WithMessage("AddressLength");
            RuleFor(x => x.FocusValid).Equal(true).WithMessage("AllFieldsRequireVerification");
        }
    }
}
