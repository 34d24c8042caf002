using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.DynamicProxy;
using MT.CastleWindsor.Extensions;
using NorreRo.Core;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using NorreRo.Core.Processes;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.VSC.Models;
using PRIRONOR.Certificates.XrSc.Models;
using PRIRONOR.TypeMapping.Windsor;
using PRIRONOR.ValueMap.Windsor;
using Xunit;
using Vsc = NorreRo.Vsc.ViewModels;
using XrSc = NorreRo.XrSc.ViewModels;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// A new X-ray inspection and a new vehicle scale calibration from their shipped certificates.xml items to the
    /// queue: each screen of the item built (without its WPF constructor), answered and saved in the item's order,
    /// the final screen's save and its save to the queue, with the certificate navigation's queue step (the
    /// navigation itself needs WPF: built without its constructor, over the certificate).
    /// </summary>
    [Collection("XR")]
    public class XrScVscNavigationTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary> The module's certificate as the navigation starts a new one: type mapping installed as the core installs it. </summary>
        internal static T Start<T>(string code, Castle.MicroKernel.Registration.IWindsorInstaller installer, Device device) where T : class, ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            _ = XrScResumeTests.Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            ModuleHost.Container.EnableTypeMapping().Install(FromAssemblyOrdered.Containing<TypeMappingWindsorInstaller>());
            var item = ModuleHost.Item(code);
            ModuleHost.Container.Install(installer);
            var module = ModuleHost.Container.Resolve(Assembly.Load(item.CertificateClassAssembly).GetType(item.CertificateClass));
            // The container keeps one certificate: a new one is its copy.
            var certificate = ModuleHost.Reloaded<T>((ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>)module);
            certificate.Name = item.Name;
            certificate.Code = certificate.StartCode = code;
            certificate.LoadDsmDevice(device, true);
            return certificate;
        }

        /// <summary> A screen of the item, joined to the navigation (its queue step) and the report folder. </summary>
        internal static MiraCalBaseViewModel Screen<TCertificate>(CertificateItem item, string name, TCertificate certificate, string reports)
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            var definition = item.Screens.Items.Single(s => s.Name == name);
            var type = Assembly.Load(definition.ViewModelAssembly).GetType(definition.ViewModel);
            var screen = (MiraCalBaseViewModel)typeof(XrScResumeTests).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                .Single(m => m.Name == nameof(XrScResumeTests.Screen) && m.GetGenericArguments().Length == 2)
                .MakeGenericMethod(type, typeof(TCertificate)).Invoke(null, new object[] { certificate });
            var navigation = RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            typeof(CertificateNavigation).GetField("_certificate", Members).SetValue(navigation, certificate);
            typeof(MiraCalBaseViewModel).GetField("<Navigation>k__BackingField", Members).SetValue(screen, navigation);
            typeof(MiraCalBaseViewModel<TCertificate>).GetField("_reportStorageLocationPath", Members).SetValue(screen, reports);
            screen.GetType().GetField("_utilitiesWrapper", Members)?.SetValue(screen, new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new ModuleHost.Technician()));
            return screen;
        }

        /// <summary> The final screen's save and close: its save, then the certificate written and queued. </summary>
        internal static ServiceDocumentQueue SaveAndClose<TCertificate>(MiraCalBaseViewModel<TCertificate> final)
            where TCertificate : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
        {
            XrScResumeTests.Save(final);
            final.SaveToQueue(final.CurrentCertificate.Complete);
            var arm = ModuleHost.Container.Resolve<IArmService>();
            ServiceDocumentQueue entry;
            for (var id = 1; (entry = arm.GetServiceDocumentQueue(id)) != null; id++)
                if (entry.DocumentId == final.CurrentCertificate.CertificateId)
                    return entry;
            return null;
        }

        internal static string Reports() => System.IO.Directory.CreateTempSubdirectory("queue-reports").FullName;

        [Fact]
        public void A_new_xray_inspection_is_filed_completed()
        {
            var item = ModuleHost.Item("XRSC");
            var certificate = Start<XrScCertificate>("XRSC", new NorreRo.XrSc.Installers.CertificateInstaller(), ModuleHost.Device(15, 0.01m));
            var reports = Reports();
            var screens = item.Screens.Items.Select(s => Screen(item, s.Name, (IXrScCertificate)certificate, reports)).ToArray();
            foreach (var screen in screens)
                screen.InitializeViewModel();
            ((XrSc.InitialTestsViewModel)screens[0]).CabinetInitialCondition = PassFailOptions.Fail;
            var readings = (XrSc.Tests.RadiationMeasurementsTestViewModel)((XrSc.RadiationMeasurementsViewModel)screens[3]).GetTests().Single();
            readings.SelectedDiagram = "Cabinet";
            readings.Measurements[0].Reading = 0.3;
            var final = (XrSc.FinalViewModel)screens[4];
            final.LocalRegulation = "21 CFR 1020.40";
            foreach (var screen in screens.Take(4))
                XrScResumeTests.Save(screen);

            var entry = SaveAndClose<IXrScCertificate>(final);

            Assert.Equal("Completed", entry?.Status);
            Assert.Equal(7, entry.DeviceId);
            var filed = ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(Load(entry.FilePath), typeof(XrScCertificate)) as XrScCertificate;
            Assert.True(filed.Complete);
            Assert.Equal(PassFailOptions.Fail, filed.InitialTests.CabinetInitialCondition);
            Assert.Equal(0.3, filed.RadiationMeasurements.Measurements[0].Reading);
        }

        /// <summary>
        /// A 60 t scale (d = 20 kg) with eccentricity (each position 20 kg off the load, below and above) and error of
        /// indication (each point 20 kg below or above): both stored and summed up as found, and filed completed.
        /// </summary>
        [Fact]
        public void A_new_vehicle_scale_calibration_is_filed_completed_with_its_as_found_readings()
        {
            var item = ModuleHost.Item("VSC");
            var certificate = Start<VsCertificate>("VSC", new NorreRo.Vsc.Installers.CertificateInstaller(), ModuleHost.Device(60000, 20));
            // As the method screen stores them.
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Maintenance;
            certificate.VehicleScaleApplicableToleranceType = VehicleScaleApplicableToleranceTypes.InService;
            var reports = Reports();
            var selection = (Vsc.TestSelectionViewModel)Screen(item, "TestSelection", (IVsCertificate)certificate, reports);
            selection.InitializeViewModel();
            XrScResumeTests.Save(selection);

            var eccentricity = (Vsc.EccentricityViewModel)Screen(item, "Eccentricity", (IVsCertificate)certificate, reports);
            eccentricity.InitializeViewModel();
            var test = (Vsc.Tests.EccentricityTestViewModel)eccentricity.GetTests().Single();
            test.TestLoad = 20000;
            foreach (var (position, i) in test.Readings.Select((x, i) => (x, i)))
                foreach (var reading in new[] { position.NearReading, position.MidReading, position.FarReading }.Where(x => x != null))
                    reading.Reading = 20000 + (i % 2 == 0 ? -20 : 20);
            XrScResumeTests.Save(eccentricity);

            var errorOfIndication = (Vsc.ErrorOfIndicationViewModel)Screen(item, "ErrorOfIndication", (IVsCertificate)certificate, reports);
            errorOfIndication.InitializeViewModel();
            var points = ((Vsc.Tests.ErrorOfIndicationTestViewModel)errorOfIndication.GetTests().Single()).IncreasingReadings;
            foreach (var point in points)
            {
                point.TestLoad = 10000 * point.TestPoint;
                point.Reading = point.TestLoad + (point.TestPoint % 2 == 0 ? 20 : -20);
            }
            XrScResumeTests.Save(errorOfIndication);

            var final = (Vsc.FinalViewModel)Screen(item, "Final", (IVsCertificate)certificate, reports);
            final.InitializeViewModel();
            var entry = SaveAndClose<IVsCertificate>(final);

            Assert.Equal("Completed", entry?.Status);
            var filed = ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(Load(entry.FilePath), typeof(VsCertificate)) as VsCertificate;
            Assert.True(filed.Complete);
            Assert.Equal(points.Select(x => x.Reading), filed.ErrorOfIndication.Test.TestPoints.Select(x => x.AsFound.Reading.ActualValue));
            Assert.All(filed.ErrorOfIndication.Test.TestPoints, x => Assert.Null(x.AsLeft));
            Assert.Equal(UniqueOption.Test, filed.OptionsPerformed);
            Assert.Equal(40 / Math.Sqrt(12), filed.UncertaintyAsFound.EccentricityComponent, 9);
        }

        private static XmlDocument Load(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document;
        }
    }
}
