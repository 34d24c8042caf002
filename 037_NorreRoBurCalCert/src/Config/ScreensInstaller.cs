/*
 * Installs the program's screens by chaining the container extension methods, from the busy dialog
 * and start screen through customer, device, import, equipment and burette calibration to the
 * final screen.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using NorreRo.BurCalCert.Screens.BuretteCalibration.ViewModels;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.Titrators.Config;
using NorreRo.Engine.Extensions;

namespace NorreRo.BurCalCert.Config
{
    /// <summary>
    /// Installer for program main screens
    /// </summary>
    public class ScreensInstaller : IWindsorInstaller
    {
        /// <summary>
        /// Installer for program screens
        /// </summary>
        /// <param name="container"></param>
        /// <param name="store"></param>
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // InstallStartScreens throws if INIT-SCREEN is already registered, so running this
            // installer twice on one container fails at that step.
            container
                .InstallBusyDialog()
                .InstallStartScreens()
                .InstallCustomerScreenNamed("CUSTOMER")
                .InstallDeviceScreen()
                .InstallImportScreen()
                .InstallTitratorsEquipmentScreen()
                .InstallBuretteCalibrationScreen()
                .InstallFinalScreen();
        }
    }
}
