using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Castle.MicroKernel.Registration;
using ClassicScreens.Tests;
using NorreRo.Core;
using NorreRo.Core.Common;
using NorreRo.Core.Processes;
using NorreRo.Core.Processes.Implementations;
using NorreRo.Core.ViewModels;
using NorreRo.PPM.LookupFiles;
using NorreRo.PPM.ViewModels.Calibration;
using NorreRo.PPM.ViewModels.Factories;
using NorreRo.PPM.ViewModels.SystemDefinition.SystemParts;
using NorreRo.PPM.ViewModels.Calibration.CalibrationInfo;
using NorreRo.PPM.ViewModels.Customer;
using NorreRo.PPM.ViewModels.Final;
using NorreRo.PPM.ViewModels.SystemDefinition;
using NorreRo.PPM.ViewModels.TasksPerformed;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.Certificates.PPM.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationInfo;
using PRIRONOR.Certificates.PPM.Models.Factories;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.Certificates.PPM.Models.SystemPartInfo;
using PRIRONOR.TypeMapping;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using static Classic.Tests.PccM800Tests;

namespace Classic.Tests
{
    public class PpmNavigationTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary> The screen factory's rows and groups as it builds them (their constructors need WPF): a row of the part, task or test handed. </summary>
        private sealed class Rows : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                var parent = (BaseVM<IPPMCertificate>)invocation.Arguments[0];
                T Row<T>() where T : MiraCalBaseViewModel
                {
                    var row = ClassicScreen.Of<T>(parent.CurrentCertificate).With("_parentVm", parent);
                    row.Language = parent.Language;
                    foreach (var (name, value) in new (string, object)[] { ("_mapper", ClassicHost.Bootstrap.Resolve<ITypeMapper>()), ("_certificateDataFactory", ClassicHost.Bootstrap.Resolve<ICertificateDataFactory>()) })
                        try { row.With(name, value); } catch (MissingMemberException) { }
                    // The parent's Saved event, which the row's ParentVM joins through WPF's weak event manager.
                    parent.Saved += (EventHandler<SavedEventArgs<IPPMCertificate>>)Delegate.CreateDelegate(typeof(EventHandler<SavedEventArgs<IPPMCertificate>>), row, "ParentSaved");
                    return row;
                }
                CalibrationInfoVM Test(CalibrationTest t, string section)
                {
                    var row = Row<CalibrationInfoVM>();
                    (row.Section, row.Name, row.Limit, row.PassFunc, row.ResultFunc, row.IsActiveFunc, row.Parameters) = (section, t.Name, t.Limit, t.PassFunc, t.ResultFunc, t.IsActiveFunc, t.Parameters);
                    return row;
                }
                var a = invocation.Arguments;
                switch (invocation.Method.Name.EndsWith("Group") ? invocation.Method.Name : a[1])
                {
                    case SystemPart part:
                        var sut = Row<SystemPartInfoSensorUnderTestVM>();
                        (sut.Name, sut.Section) = (part.Name, part.Section);
                        invocation.ReturnValue = sut;
                        break;
                    case SystemPartInfoBase stored:
                        var back = Row<SystemPartInfoSensorUnderTestVM>();
                        back.Name = stored.Name;
                        invocation.ReturnValue = back;
                        break;
                    case ModelOption option:
                        var task = Row<OptionInfoVM>();
                        (task.Name, task.IsMandatory, task.IsCommentsVisible) = (option.Name, option.Mandatory, option.UseComments);
                        invocation.ReturnValue = task;
                        break;
                    case OptionInfo done:
                        var storedTask = Row<OptionInfoVM>();
                        storedTask.Name = done.Name;
                        invocation.ReturnValue = storedTask;
                        break;
                    case CalibrationTest test:
                        invocation.ReturnValue = Test(test, (string)a[2]);
                        break;
                    case nameof(IScreenChildFactory.CreateCalibrationInfoGroup):
                        var rows = Row<GroupedRowCalibrationInfoBaseVM>().With("CalibrationInfoData", new NamedList<CalibrationInfoBaseVM>());
                        rows.Section = (string)a[1];
                        rows.CalibrationInfoData.AddRange((IEnumerable<CalibrationInfoBaseVM>)a[2]);
                        invocation.ReturnValue = rows;
                        break;
                    case nameof(IScreenChildFactory.CreateSystemPartGroup):
                        var parts = Row<GroupedSystemPartInfoBaseVM>().With("SystemParts", new List<SystemPartInfoBaseVM>());
                        parts.Section = (string)a[1];
                        parts.SystemParts.AddRange((IEnumerable<SystemPartInfoBaseVM>)a[2]);
                        invocation.ReturnValue = parts;
                        break;
                }
            }
        }

        /// <summary> The program's screen factory builds the screens; the screens get their rows as above. </summary>
        private sealed class Screens : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation)
            {
                invocation.Proceed();
                invocation.ReturnValue.GetType().GetField("_screenChildFactory", BindingFlags.Instance | BindingFlags.NonPublic)
                    ?.SetValue(invocation.ReturnValue, new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IScreenChildFactory>(new Rows()));
            }
        }

        private static ServiceDocumentQueue Queued(PPMCertificate certificate) =>
            DataFolder.FromSettings().ReadList<ServiceDocumentQueue>("queue.xml", "ServiceDocumentQueues").Single(q => q.DocumentId == certificate.CertificateId);

        /// <summary> As CertificateNavigation's constructor starts the PPM item's certificate (new, or read back from its file), and the navigation it leaves. </summary>
        private static (PPMCertificate, CertificateNavigation) Start(Device device, XmlDocument saved = null)
        {
            var item = ClassicHost.Item("PPM");
            var certificate = ClassicHost.Certificate<PPMCertificate>(new PpmTests.PpmInstaller());
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<ITranslationManager>().Instance(new WpfNames.English()),
                Component.For<IProxy>().Instance(Proxy.Current), Component.For<ICertificateNavigation>().UsingFactoryMethod(() => CertificateNavigation.Current, false),
                Component.For<ILanguageInstance>().Instance(new WpfNames.English()).Named("language"),
                Component.For<IDateTimeFormatProvider>().ImplementedBy<FSMDateTimeFormatProvider>().Named("formats"),
                Component.For<IUtilitiesService>().Instance(new UtilitiesServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("ppm").FullName))));
            if (!ClassicHost.Bootstrap.WindsorContainer.Kernel.HasComponent(typeof(NorreRo.Core.Common.ICertificateCounterAccess)))
                ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<NorreRo.Core.Common.ICertificateCounterAccess>().ImplementedBy<NorreRo.Core.Common.CertificateCounterAccess>());
            if (saved != null)
                certificate = (PPMCertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(saved, typeof(PPMCertificate));
            else
                (certificate.Name, certificate.Code, certificate.StartCode) = (item.Name, item.Code, "PPM");
            certificate.IsResumed = saved != null;
            certificate.RegisterStartCode("PPM", saved != null);
            certificate.LoadDsmDevice(device, saved == null);
            certificate.RestoredFrom = saved;
            certificate.CertificateSettings = item.Settings;
            ClassicHost.Bootstrap.TryRegisterWithInterfaces(certificate);
            CertificateNavigation.Current ??= (CertificateNavigation)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var navigation = (CertificateNavigation)CertificateNavigation.Current;
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<IScreenFactory>().Instance(new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithTarget(ClassicHost.Bootstrap.Resolve<IScreenFactory>(), new Screens())).Named("screens").IsDefault());
            void Set(string field, object value) => typeof(CertificateNavigation).GetField(field, Members).SetValue(navigation, value);
            Set("_cert", item);
            Set("_certificate", certificate);
            Set("_screenEntities", new Dictionary<NorreRo.Core.Screen, MiraCalBaseViewModel>());
            Set("_assemblies", new Dictionary<string, Assembly>());
            Set("_currentScreen", null);
            var screens = typeof(CertificateNavigation).GetNestedType("ScreenItem", Members | BindingFlags.Public);
            typeof(CertificateNavigation).GetField("<Screens>k__BackingField", Members).SetValue(navigation, Activator.CreateInstance(typeof(LinkedList<>).MakeGenericType(screens)));
            typeof(CertificateNavigation).GetProperty("UpdateCurrentContext", Members).SetValue(navigation, (Action<MiraCalBaseViewModel>)(_ => { }));
            if (saved != null)
                certificate.Resume();
            return (certificate, navigation);
        }

        /// <summary>
        /// A new 450TOC analyser's calibration report as its certificates.xml item runs it through the navigation:
        /// customer (calibration maintenance, one factor), the system definition and its sensor under test, the task;
        /// suspended at the TOC calibration and resumed in a new container (the stored screens move on again); the
        /// 250 ppb and 500 ppb standards read below and above their ranges (both Fail), then one within, only the first
        /// factor's values entered (lamp hours left empty); the final screen completes it with its part and row verdicts,
        /// and the device's next report starts with the contact the first stored.
        /// </summary>
        [Fact]
        public void A_450TOC_report_runs_from_its_customer_through_its_TOC_calibration_to_its_final_screen()
        {
            _ = WpfNames.Given.Value;
            var device = NewDevice(21, "450TOC", "9821", "Pharma");
            device.ModelType = "TOC";
            var (certificate, navigation) = Start(device);
            navigation.StartCertificate();
            var customer = Current<CustomerVM>(navigation);
            customer.CustomerContactName = "Ola";
            customer.MaintenanceType = customer.MaintenanceTypes.Single(x => x.Value == MaintenanceType.Calibration);
            customer.CalibrationType = customer.CalibrationTypes.Single(x => x.Value == CalibrationType.OneFactor);
            Next(navigation);
            var information = Current<SystemDefinitionInformationVM>(navigation);
            (information.GraduatedCylinder, information.Other) = ("GC-100", "none");
            ((SystemPartInfoSensorUnderTestVM)information.SystemParts.Single().SystemParts.Single()).SerialNumber = "S-21";
            Next(navigation);
            var tasks = Current<TasksPerformedVM>(navigation);
            tasks.Tasks.Single().IsActionDone = YesNoOption.Yes;
            Next(navigation);
            Current<Calibration_TOC_BasicVM>(navigation).SuspendCertificate();
            Assert.Equal("Suspended", Queued(certificate).Status);
            var file = new XmlDocument();
            file.Load(Queued(certificate).FilePath);
            (certificate, navigation) = Start(device, file);
            navigation.ResumeCertificate();
            while (!(Current<MiraCalBaseViewModel>(navigation) is Calibration_TOC_BasicVM))
            {
                if (Current<MiraCalBaseViewModel>(navigation) is TasksPerformedVM resumedTasks)
                    Assert.Equal(YesNoOption.Yes, resumedTasks.Tasks.Single().IsActionDone);
                Next(navigation);
            }
            var calibration = Current<Calibration_TOC_BasicVM>(navigation);
            var rows = calibration.CalibrationInfoData.SelectMany(g => g.CalibrationInfoData).Cast<CalibrationInfoVM>().ToList();
            rows[0].CalibrationValue = 220m;
            rows[1].CalibrationValue = 531m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Fail, IndicationResult.Fail }, rows.Select(r => r.LimitsResult));
            rows[0].CalibrationValue = 276m;
            rows[1].CalibrationValue = 500m;
            Assert.Equal(new IndicationResult?[] { IndicationResult.Fail, IndicationResult.Ok }, rows.Select(r => r.LimitsResult));
            (calibration.TOCCalibrationSlopeS1Value, calibration.TOCCalibrationOffsetO1Value, calibration.TOCVerificationSlopeS1Value, calibration.TOCVerificationOffsetO1Value) = (1.02m, -0.3m, 0.98m, 0.2m);
            calibration.TestResult = IndicationResult.Fail;
            Next(navigation);
            var final = Current<FinalVM>(navigation);
            final.SaveAndClose(null);
            Assert.Equal("Completed", Queued(certificate).Status);
            var saved = ClassicHost.Reloaded<PPMCertificate>(certificate);
            Assert.True(saved.Complete);
            Assert.Equal("S-21", saved.SystemDefinition.Information.OfType<PRIRONOR.Certificates.PPM.Models.SystemPartInfo.SystemPartInfoSensorUnderTest.SystemPartInfoSensorUnderTest>().Single().SerialNumber);
            Assert.Equal(new[] { IndicationResult.Fail, IndicationResult.Ok }, ((PRIRONOR.Certificates.PPM.Models.CalibrationData.CalibrationData_TOC_Basic)saved.Calibration).CalibrationInfoData.Select(r => r.LimitsResult));
            (var next, navigation) = Start(device);
            navigation.StartCertificate();
            Assert.Equal("Ola", Current<CustomerVM>(navigation).CustomerContactName);
        }
    }
}
