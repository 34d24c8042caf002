/*
 * A view-model row for one temperature calibration point, holding nominal, conventional, deviation
 * and uncertainty values that raise change notifications when set. Rows are built only through the
 * static factories: empty, from a nominal that also seeds the conventional value, or from a stored
 * Detail. GetSaveableDetail converts a row back and asks the parent for its order. The parent
 * TemperatureCalibrationKitViewModel owns the row list: Delete asks it to remove and reorder, and
 * CanDelete reads its count. AttachToParent passes the parent to AddIsValidListener, so it needs
 * the row's parent to be set first.
 */
using ISFS.WPF.Core;
using ISFS.WPF.Core.ViewModels;
using static PRIRONOR.Certificates.Common.Models.ThermometerEquipment;
using PRIRONOR.Certificates.Common.Utils;
using System.Linq.Expressions;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels.TemperatureCalibrationKit
{
    public class TemperatureCalibrationKitDetail : BaseDetailViewModel
    {
        private double? _conventional;
        private DelegateCommand _deleteCommand;
        private double? _deviation;
        private bool _isPrimary;
        private double? _nominal;
        private double? _uncertainty;

        private TemperatureCalibrationKitDetail(TemperatureCalibrationKitViewModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Conventional is still null here, so setting Nominal already copies the value into it;
        /// with nominal 100, both end up 100.
        /// </summary>
        private TemperatureCalibrationKitDetail(TemperatureCalibrationKitViewModel viewModel, double nominal)
            : this(viewModel)
        {
            Nominal = nominal;
            Conventional = nominal;
        }

        public double? Conventional
        {
            get { return _conventional; }
            set
            {
                _conventional = value;
                RaisePropertyChanged(() => Conventional);
            }
        }

        /// <summary>
        ///     Gets the delete command.
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            // Built on first access and reused afterwards; CanDelete decides whether the command
            // is enabled.
            get { return _deleteCommand ?? (_deleteCommand = new DelegateCommand(Delete, CanDelete)); }
        }

        public double? Deviation
        {
            get { return _deviation; }
            set
            {
                _deviation = value;
                RaisePropertyChanged(() => Deviation);
            }
        }

        public bool IsPrimary
        {
            get { return _isPrimary; }
            set
            {
                _isPrimary = value;
                RaisePropertyChanged(() => IsPrimary);
            }
        }

        public double? Nominal
        {
            get { return _nominal; }
            set
            {
                _nominal = value;
                // Conventional follows Nominal only while it is unset. Setting Nominal to 20 and
                // then 25 leaves Conventional at 20.
                if (!Conventional.HasValue)
                {
                    Conventional = value;
                }
                RaisePropertyChanged(() => Nominal);
            }
        }

        /// <summary>
        /// These bounds feed IsValueInRange through the validator. The maximum of 300 applies to
        /// every checked value, and only the minimum varies.
        /// </summary>
        public double RangeMaxValue
        {
            get { return 300; }
        }

        public double RangeMinValue
        {
            get { return -300; }
        }

        /// <summary>
        /// Uncertainty uses this lower bound of 0 in place of RangeMinValue.
        /// </summary>
        public double UncertaintyMinValue
        {
            get { return 0; }
        }

        public double? Uncertainty
        {
            get { return _uncertainty; }
            set
            {
                _uncertainty = value;
                RaisePropertyChanged(() => Uncertainty);
            }
        }

        public static TemperatureCalibrationKitDetail CreateNewThermometerDetail
            (TemperatureCalibrationKitViewModel viewModel)
        {
            var tckDetail
                = new TemperatureCalibrationKitDetail(viewModel);

            return tckDetail;
        }

        /// <summary>
        ///     Initialize default detail
        /// </summary>
        public static TemperatureCalibrationKitDetail InitializeDefaultDetail
            (TemperatureCalibrationKitViewModel viewModel, double nominal)
        {
            return new TemperatureCalibrationKitDetail(viewModel, nominal);
        }

        public static TemperatureCalibrationKitDetail InitializeThermometerDetail(
            TemperatureCalibrationKitViewModel viewModel,
            Detail detail)
        {
            // The initializer runs after the constructor, so the stored Conventional replaces the
            // nominal-seeded one, even when the stored value is null.
            var tckDetail
                = new TemperatureCalibrationKitDetail(viewModel, (double)detail.Nominal)
                {
                    Conventional = (double?)detail.Conventional,
                    Deviation = (double?)detail.Deviation,
                    Uncertainty = (double?)detail.Uncertainty,
                };

            return tckDetail;
        }

        public void AttachToParent()
        {
            AddIsValidListener(ParentViewModel);
        }

        public void Delete()
        {
            ((TemperatureCalibrationKitViewModel)ParentViewModel).RemoveNominal(this);
            ((TemperatureCalibrationKitViewModel)ParentViewModel).OrderDetails();
            // Runs after the parent has removed and reordered the rows, so validation sees the
            // updated list.
            Validate();
        }

        /// <summary>
        ///     Gets saveable detail.
        /// </summary>
        public Detail GetSaveableDetail()
        {
            // Order is not kept on the row; the parent computes it from the row's position.
            var detail = new Detail
            {
                Nominal = (NumberDisplay)_nominal,
                Conventional = (NumberDisplay)Conventional,
                Deviation = (NumberDisplay)Deviation,
                Uncertainty = (NumberDisplay)Uncertainty,
                Order = ((TemperatureCalibrationKitViewModel)ParentViewModel).GetOrder(this)
            };

            return detail;
        }

        public bool IsValueInRange(double? value, double minValue)
        {
            // A null value counts as 0, so it passes whenever minValue is 0 or less. For example,
            // null uncertainty gives 0 ≤ 0 ≤ 300, which is in range, while 350 fails against
            // either minimum.
            return minValue <= value.GetValueOrDefault() && RangeMaxValue >= value.GetValueOrDefault();
        }

        private bool CanDelete()
        {
            // The last remaining row cannot be deleted.
            return ((TemperatureCalibrationKitViewModel)ParentViewModel).Details.Count > 1;
        }
    }
}
