/*
 * Shared view-model base for one dimensioning test procedure. The constructor fills IsAsLeft, then
 * the tolerance, then the equipment list and selected box, then the test value taken from that
 * box's dimensions in the device unit. Children gathers the test value, tolerance and readings for
 * validation. Changing the selected box goes through a confirmation, and on acceptance pushes the
 * new box dimensions into TestValue and out through the TestValueUpdated event.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using PRIRONOR.Certificates.Common.Utils;

using ISFS.WPF.Core;

using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;

using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DIM.Models;
using PRIRONOR.Certificates.DIM.Models.Test;

namespace NorreRo.Dimensioning.ViewModel
{
    public abstract class BaseTestProcedureViewModel : DimensioningBaseTestViewModel
    {
        public delegate void TestValueUpdatedHandler(Dimension testValue);

        private string imageUri;
        private string beltOrientationImageUri;
        private DimensioningBoxEquipment selectedBox;

        public abstract string TestName { get; }
        public abstract string TestType { get; }

        /// <summary>
        /// Order matters: InitializeEquipment sets SelectedBox while selectedBox is still null, so
        /// the setter takes its direct branch without prompting or touching TestValue, which is
        /// built only afterwards.
        /// </summary>
        protected BaseTestProcedureViewModel(BaseTestRunViewModel<DimensioningCertificate> baseViewModel, int position, string screenName, bool isAsLeft, FormatableDimension tolerance, DimensioningBoxEquipment selectedEquipment, bool validateTestValue)
            : base(baseViewModel, position, screenName)
        {
            IsAsLeft = isAsLeft;
            Tolerance = InitializeTolerance(tolerance);
            InitializeEquipment(selectedEquipment);
            TestValue = InitializeTestValue(selectedEquipment, validateTestValue);
        }

        public ObservableCollection<DimensioningBoxEquipment> AvailableEquipment { get; set; }

        /// <summary>
        /// Builds a new list on each read: TestValue, then Tolerance, then all Readings, skipping
        /// any that are null.
        /// </summary>
        public override List<BaseValidatingViewModel> Children
        {
            get
            {
                var retval = new List<BaseValidatingViewModel>();

                if (TestValue != null)
                {
                    retval.Add(TestValue);
                }

                if (Tolerance != null)
                {
                    retval.Add(Tolerance);
                }

                if (Readings != null)
                {
                    retval.AddRange(Readings.ToList());
                }

                return retval;
            }
        }

        public bool EnableForEditing
        {
            get
            {
                // True only while the certificate is on the as-left option and editing is enabled.
                return CurrentCertificate.CurrentOption == Options.AsLeft && IsEditingEnabled;
            }
        }

        public virtual string ImageResourcePath
        {
            get
            {
                // Composite format string with three placeholders: {2} picks the folder and {0}{1}
                // the file name.
                return
                    "/NorreRo.Core;component/Resources/Images/Dimensioning/{2}/{0}{1}.png";
            }
        }

        public string ImageUri
        {
            get { return imageUri; }
            set
            {
                imageUri = value;
                RaisePropertyChanged("ImageUri");
            }
        }

        public virtual string BeltOrientationResourcePath
        {
            get
            {
                // Composite format string: {1} picks the folder and {0} the file name.
                return
                    "/NorreRo.Core;component/Resources/Images/Dimensioning/{1}/{0}.png";
            }
        }

        public string BeltOrientationImageUri
        {
            get { return beltOrientationImageUri; }
            set
            {
                beltOrientationImageUri = value;
                RaisePropertyChanged("BeltOrientationImageUri");
            }
        }

        public bool IsAsLeft { get; private set; }

        public ObservableCollection<BaseTestReadingItemViewModel> Readings { get; set; }

        public DimensioningBoxEquipment SelectedBox
        {
            get
            {
                return selectedBox;
            }
            set
            {
                // A prompt is needed only when replacing one non-null box with a different
                // non-null box; first assignment, clearing to null or reselecting the same box
                // take the direct branch.
                if (SelectedBox != null && !SelectedBox.Equals(value) && value != null)
                {
                    // The new box is stored, and the test value updated to its dimensions in the
                    // device unit, only inside the confirmation callback.
                    ScreenEventManager.RaiseVerifyChange(BaseViewModel.Translations["VerifyBoxChange"], () =>
                    {
                        selectedBox = value;
                        OnTestValueUpdated(value.GetDimension(CurrentCertificate.Device.Configuration.UnitOfMeasure));
                    });

                    // Notification is deferred to ContextIdle so bindings re-read whatever
                    // selectedBox holds after the verification, not the value the control tried to
                    // set.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                        () => RaisePropertyChanged("SelectedBox"));
                }
                else
                {
                    selectedBox = value;
                    RaisePropertyChanged("SelectedBox");
                }
            }
        }

        public virtual string OrientationSymbol
        {
            get
            {
                // Null by default; derived procedures override it to supply a symbol.
                return null;
            }
        }

        public ExtendedDimensionViewModel TestValue { get; private set; }

        public ExtendedDimensionViewModel Tolerance { get; private set; }

        public event TestValueUpdatedHandler TestValueUpdated;

        protected abstract void FocusedPointChanged(BaseTestReadingItemViewModel reading);

        /// <summary>
        /// Does nothing when no equipment was given at construction, since TestValue is then null.
        /// Otherwise focus is reset before the value changes, then views are notified, then event
        /// subscribers receive the new dimension.
        /// </summary>
        protected void OnTestValueUpdated(Dimension testValue)
        {
            if (TestValue == null)
            {
                return;
            }

            ResetFocus();
            TestValue.Update(testValue);
            RaisePropertyChanged("TestValue");

            if (TestValueUpdated != null)
            {
                TestValueUpdated(testValue);
            }
        }

        /// <summary>
        /// With no equipment, AvailableEquipment stays null and no box is selected.
        /// </summary>
        void InitializeEquipment(DimensioningBoxEquipment selectedEquipment)
        {
            if (selectedEquipment == null)
            {
                return;
            }

            AvailableEquipment =
                new ObservableCollection<DimensioningBoxEquipment>(CurrentCertificate.Equipment.OrderBy(x => x.EquipmentNumber));

            // Picks the certificate's own instance whose equipment number matches
            // case-insensitively, so the selection is an item of the list; falls back to the
            // passed object when none matches.
            SelectedBox = AvailableEquipment
                .FirstOrDefault(x => x.EquipmentNumber.Equals(selectedEquipment?.EquipmentNumber,
                    StringComparison.InvariantCultureIgnoreCase)) ?? selectedEquipment;
        }

        /// <summary>
        /// Returns null when no equipment is given. Each axis uses the device's readability format,
        /// and min and max object sizes are applied only when validateTestValue is true.
        /// </summary>
        ExtendedDimensionViewModel InitializeTestValue(DimensioningBoxEquipment selectedEquipment, bool validateTestValue)
        {
            if (selectedEquipment == null)
            {
                return null;
            }

            var config = CurrentCertificate.Device.Configuration;
            var box = selectedEquipment.GetDimension(config.UnitOfMeasure);

            return ExtendedDimensionViewModel.CreateDimensionViewModel(this,
                box.Height, config.Readability.Height.GetFullFormatString(),
                box.Length, config.Readability.Length.GetFullFormatString(),
                box.Width, config.Readability.Width.GetFullFormatString(),
                validateTestValue ? config.MinObjectSize : null,
                validateTestValue ? config.MaxObjectSize : null);
        }

        ExtendedDimensionViewModel InitializeTolerance(FormatableDimension tolerance)
        {
            // A null tolerance yields a null Tolerance, which Children then leaves out.
            return tolerance == null ? null : ExtendedDimensionViewModel.CreateDimensionViewModel(this, tolerance);
        }
    }
}
