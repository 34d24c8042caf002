/*
 * Device wizard screen that composes four shared screen elements: device details, display mode,
 * test conditions and location. The constructor obtains each one from IScreenElementFactory by a
 * string key and registers all four as validables of this hub view model, so its validation covers
 * them. Init initializes them one after another and then turns off verifications on the details
 * element. Accept saves them in sequence, and Dispose unregisters them and returns them to the
 * factory.
 */
using Castle.Core.Logging;
using NorreRo.Engine.Integration;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Translations;
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.CommonUi.ScreenElements.DeviceLocation.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDetails.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions.ViewModel;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.EP.Screens.Device.ViewModel
{
   public class DeviceViewModel : HubValidableWizardViewModel
    {        
        #region Props

        public WeighingDeviceDetailsViewModel Details { get; }
        public WeighingDeviceDisplayModeViewModel DisplayMode { get;}
        public WeighingDeviceTestConditionsViewModel TestConditions { get; }
        public DeviceLocationViewModel DeviceLocation { get; }
        #endregion

        public DeviceViewModel(
            ILogger logger,
            IScreenElementFactory screenElementFactory,
            IWorkflowStateHook workflowStateHook):base(logger,null)
        {
            #region Validation

            
            // Both dependencies are checked before any element is created, so a null argument
            // throws without having taken any elements from the factory.
            if (screenElementFactory == null)
            {
                throw new ArgumentNullException(nameof(screenElementFactory));
            }

            _screenElementFactory = screenElementFactory;

            if (workflowStateHook == null)
            {
                throw new ArgumentNullException(nameof(workflowStateHook));
            }

            _workflowStateHook = workflowStateHook;
            #endregion

            #region Create

           
            // Each element created here is later handed back with ReleaseElement in Dispose, so a
            // new element needs a matching release and validable entry.
            Details = screenElementFactory.CreateElement<WeighingDeviceDetailsViewModel>("WEIGHING-DEVICE-DETAILS-ELEMENT");
            DisplayMode = screenElementFactory.CreateElement<WeighingDeviceDisplayModeViewModel>("WEIGHING-DEVICE-DISPLAY-MODE");
            TestConditions = screenElementFactory.CreateElement<WeighingDeviceTestConditionsViewModel>("WEIGHING-DEVICE-TEST-CONDITIONS");
            DeviceLocation = screenElementFactory.CreateElement<DeviceLocationViewModel>("DEVICE-LOCATION-ELEMENT");
            #endregion

            #region Add Validables

            AddValidables(new IValidable[]
            {
                Details,
                DisplayMode,
                TestConditions,
                DeviceLocation
            });

            #endregion
        }

        #region Data

        #region Overrides of DirtyTrackerViewModel

        protected override async Task Init(CancellationToken cancellationToken)
        {
            #region Initialize the screen elements

            // Elements are awaited one at a time in this order; an exception from one stops the
            // remaining ones from initializing.
            await Details.Initialize(cancellationToken).ConfigureAwait(true);
            await DisplayMode.Initialize(cancellationToken).ConfigureAwait(true);
            await TestConditions.Initialize(cancellationToken).ConfigureAwait(true);
            await DeviceLocation.Initialize(cancellationToken).ConfigureAwait(true);
          
            // Called only after all four elements are initialized, so it acts on the loaded
            // details element.
            Details.EnableVerifications(false);
            #endregion
        }

        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            #region Save changes in screen elements

            // Accept returns true whenever none of the saves throws; an exception from one save
            // leaves the elements after it unsaved.
            await DisplayMode.Save(cancellationToken).ConfigureAwait(true);
            await TestConditions.Save(cancellationToken).ConfigureAwait(true);
            await Details.Save(cancellationToken).ConfigureAwait(true);
            await DeviceLocation.Save(cancellationToken).ConfigureAwait(true);
             
            return true;
            #endregion
        }

        #endregion

        #endregion

        #region Dispose

        private bool _isDisposed;
        private readonly IScreenElementFactory _screenElementFactory;
        private readonly IWorkflowStateHook _workflowStateHook;

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls unregister and release the elements only once,
            // while base.Dispose is still called every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Validables are removed before the elements are released, so the hub no
                    // longer refers to elements the factory has taken back.
                    RemoveValidables(new IValidable[]
                    {
                        Details,
                        DisplayMode,
                        TestConditions,
                        DeviceLocation
                    });

                    _screenElementFactory.ReleaseElement(Details);
                    _screenElementFactory.ReleaseElement(DisplayMode);
                    _screenElementFactory.ReleaseElement(TestConditions);
                    _screenElementFactory.ReleaseElement(DeviceLocation);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion

    }
}
