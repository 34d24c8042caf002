/*
 * Shows a certificate's customer record as bindable string properties and writes them back.
 * InitializeViewModel copies each field of CurrentCertificate.Customer into a property, each
 * setter raises a change notification, and Save copies the properties back onto the same customer
 * object. Edits therefore reach the certificate only when Save runs. Building, Room and Floor also
 * trigger validation of PlaceOfCalibrationValid, which CustomerViewModelValidator requires to be
 * true, so at least one of those three must hold text.
 */
using FluentValidation;
using VALTEMEX.WPF.Core.DataModels;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// Holds one backing field per customer property, and the edited values stay here between
    /// InitializeViewModel and Save.
    /// </summary>
    public sealed class CustomerViewModel : DkdBaseViewModel
    {
        #region =====[ Private Fields ]=====

        /// <summary>
        /// Backs CustomerId, which is loaded from and saved to Customer.LocationNumber, not a
        /// member with a matching name.
        /// </summary>
        private string _customerId;

        private string _customerName;

        /// <summary>
        /// Backs Address, which is paired with Customer.Address1.
        /// </summary>
        private string _address;

        private string _address2;

        private string _city;

        private string _state;

        private string _country;

        private string _postalCode;

        /// <summary>
        /// Building, Room and Floor are the three values that PlaceOfCalibrationValid checks.
        /// </summary>
        private string _building;

        private string _room;

        private string _floor;

        private string _orderNumber;

        #endregion =================================================

        #region =====[ Constructor ]=====

        /// <summary>
        /// Both constructors end in InitializeConstructor, so a view model from either overload has
        /// Header and Footer set.
        /// </summary>
        public CustomerViewModel(IDkdCertificate certificate, string screenName) : base(certificate, screenName)
        {
            InitializeConstructor(screenName);
        }

        public CustomerViewModel(IDkdCertificate certificate, IProxy proxy, ICertificateNavigation navigation,
            ILanguageInstance language, string screenName) : base(certificate, proxy, navigation, language, screenName)
        {
            InitializeConstructor(screenName);
        }

        /// <summary>
        /// Passes this instance to both the header and the footer, and passes the screen name to
        /// the header only.
        /// </summary>
        private void InitializeConstructor(string screenName)
        {
            Header = new DkdGenericHeaderViewModel(this, screenName);
            Footer = new DkdGenericFooterViewModel(this);
        }

        #endregion ============================================

        #region =====[ Public Initialize ]=====

        /// <summary>
        /// Base initialization runs before any customer field is read. Values go through the
        /// properties, not the fields, so each one raises its notification. Building, Room and
        /// Floor are set in that order, so for a record with only Floor filled,
        /// PlaceOfCalibrationValid is validated as false twice and then as true.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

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

        #endregion =========================================

        #region =====[ Validation Fields ]====

        /// <summary>
        /// Null and empty strings both count as missing, but whitespace does not: Building " " with
        /// Floor and Room null gives true. The value is computed on each read and has no backing
        /// field.
        /// </summary>
        public bool PlaceOfCalibrationValid =>
            !string.IsNullOrEmpty(Building) || !string.IsNullOrEmpty(Floor) || !string.IsNullOrEmpty(Room);

        #endregion =========================================

        #region =====[ Public Fields ]=====

        public string CustomerId
        {
            get => _customerId;
            // The setter stores the value and notifies even when the new value equals the old one.
            set
            {
                _customerId = value;
                RaisePropertyChanged(() => CustomerId);
            }
        }

        public string CustomerName
        {
            get => _customerName;
            set
            {
                _customerName = value;
                RaisePropertyChanged(() => CustomerName);
            }
        }

        public string Address
        {
            get => _address;
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        public string Address2
        {
            get => _address2;
            set
            {
                _address2 = value;
                RaisePropertyChanged(() => Address2);
            }
        }

        public string City
        {
            get => _city;
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public string State
        {
            get => _state;
            set
            {
                _state = value;
                RaisePropertyChanged(() => State);
            }
        }

        public string Country
        {
            get => _country;
            set
            {
                _country = value;
                RaisePropertyChanged(() => Country);
            }
        }

        public string PostalCode
        {
            get => _postalCode;
            set
            {
                _postalCode = value;
                RaisePropertyChanged(() => PostalCode);
            }
        }

        public string Building
        {
            get => _building;
            set
            {
                _building = value;
                RaisePropertyChanged(() => Building);
                // Rechecks the combined rule, because a change here can flip
                // PlaceOfCalibrationValid, for example when it clears the last non-empty one of
                // Building, Floor and Room.
                ValidateProperty(() => PlaceOfCalibrationValid);
            }
        }

        public string Room
        {
            get => _room;
            set
            {
                _room = value;
                RaisePropertyChanged(() => Room);
                ValidateProperty(() => PlaceOfCalibrationValid);
            }
        }

        public string Floor
        {
            get => _floor;
            set
            {
                _floor = value;
                RaisePropertyChanged(() => Floor);
                ValidateProperty(() => PlaceOfCalibrationValid);
            }
        }

        public string OrderNumber
        {
            get => _orderNumber;
            set
            {
                _orderNumber = value;
                RaisePropertyChanged(() => OrderNumber);
            }
        }

        #endregion =========================================

        #region =====[ Save ]=====

        /// <summary>
        /// Reverses the mapping used in InitializeViewModel, so CustomerId goes back to
        /// LocationNumber and Address goes back to Address1.
        /// </summary>
        protected override void Save()
        {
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

        #endregion
    }

    public class CustomerViewModelValidator : MiraCalBaseValidator<CustomerViewModel>
    {
        public CustomerViewModelValidator()
        {
            // Fails when none of Building, Floor and Room has text, and reports the string
            // PlaceOfCalibrationRequired as the message.
            RuleFor(x => x.PlaceOfCalibrationValid).Equal(true).WithMessage("PlaceOfCalibrationRequired");
        }
    }
}
