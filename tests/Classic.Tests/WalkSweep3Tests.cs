using System;
using System.Reflection;
using Castle.MicroKernel.Registration;
using NorreRo.PSCR.ViewModels.CalibrationData;
using NorreRo.PSCR.ViewModels.TasksCompleted;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PSCR.Models;
using PRIRONOR.Certificates.PSCR.Models.Factories;
using PRIRONOR.TypeMapping;
using ClassicScreens.Tests;
using Xunit;

namespace Classic.Tests
{
    public class WalkSweep3Tests
    {
        /// <summary>
        /// The PSCR module's registrations (its installer's scan of its assembly for mapping profiles meets its WPF views,
        /// so its screens' profile is added by name) and the translations the screens take.
        /// </summary>
        private sealed class PscrInstaller : Castle.MicroKernel.Registration.IWindsorInstaller
        {
            public void Install(Castle.Windsor.IWindsorContainer container, Castle.MicroKernel.SubSystems.Configuration.IConfigurationStore store)
            {
                new PscrCertificateTests.PscrModelInstaller().Install(container, store);
                container.Register(Component.For<ITranslationManager>().Instance(new WpfNames.English()),
                    Component.For<AutoMapper.Profile>().ImplementedBy<NorreRo.PSCR.MappingProfiles.PSCRProfile>());
            }
        }

        /// <summary> The PSCR certificate in a new process. </summary>
        private static PSCRCertificate Start()
        {
            _ = WpfNames.Given.Value;
            return ClassicHost.Certificate<PSCRCertificate>(new PscrInstaller());
        }

        /// <summary> A screen (or a screen's part) as the screen factory hands it, its mapper and data factory from the container. </summary>
        private static T Screen<T>(PSCRCertificate certificate) where T : NorreRo.Core.ViewModels.MiraCalBaseViewModel
        {
            var screen = ClassicScreen.Of<T>(certificate).With("_mapper", ClassicHost.Bootstrap.Resolve<ITypeMapper>());
            if (typeof(T).GetField("_certificateDataFactory", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                screen.With("_certificateDataFactory", ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>());
            screen.Language = new WpfNames.English();
            return screen;
        }

        /// <summary>
        /// A new 2800SI's report with its tasks data: the calibration screen entered, the slope read past its upper limit
        /// (0.2905 over 0.290) and the 250 ppb standard below its lower one (224.9 under 225), saved as the screen's Next saves
        /// its part. Read back in a new process as a resumed report, its tasks and calibration screens are entered again (they
        /// threw), and the calibration screen shows its readings, verdicts and limits.
        /// </summary>
        [Fact]
        public void A_resumed_pscr_report_enters_its_tasks_and_calibration_screens_again()
        {
            var certificate = Start();
            certificate.RegisterStartCode("PSCR", false);
            certificate.Device = ClassicHost.Bootstrap.Resolve<PSCRDevice>();
            certificate.Device.StoredDevice = new Device { Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 11 };
            certificate.Device.Model = "2800SI";
            certificate.Customer = ClassicHost.Bootstrap.Resolve<PSCRCustomer>();
            var data = ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>();
            certificate.TasksCompletedData = data.CreateTasksCompletedDataFor_2800SI();

            var part = Screen<CalibrationData_2800SI_VM>(certificate);
            var calibration = Screen<CalibrationDataVM>(certificate).With("_calibrationData", part);
            calibration.InitializeViewModel();
            part.SlopeValue = 0.2905m;
            part.StandardSolutionConcentrationAnalyzerValueFor250ppb = 224.9m;
            // The screen's save raises its Saved event, on which its part stores the readings.
            part.GetType().GetMethod("ParentSaved", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(part, new object[] { calibration, null });
            var suspended = certificate.Serialize();

            _ = Start(); // a new process
            var resumed = (PSCRCertificate)ClassicHost.Bootstrap.Resolve<NorreRo.Core.Processes.ICertificateFactory>().Deserialize(suspended, typeof(PSCRCertificate));
            resumed.IsResumed = true;
            Screen<TasksCompletedVM>(resumed).InitializeViewModel();
            part = Screen<CalibrationData_2800SI_VM>(resumed);
            Screen<CalibrationDataVM>(resumed).With("_calibrationData", part).InitializeViewModel();
            Assert.Equal((0.2905m, 224.9m), (part.SlopeValue, part.StandardSolutionConcentrationAnalyzerValueFor250ppb));
            Assert.Equal((IndicationResult.Fail, IndicationResult.Fail), (part.SlopeToleranceResult, part.StandardSolutionConcentrationFor250ppbResult));
            Assert.Equal("0_160_To_0_290", part.SlopeLimitRange);
        }
    }
}
