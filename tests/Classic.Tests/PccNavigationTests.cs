using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using Castle.MicroKernel.Registration;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using NorreRo.PCC.ViewModels;
using NorreRo.PCC.ViewModels.Customer;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using ClassicScreens.Tests;
using Xunit;

namespace Classic.Tests
{
    public class PccNavigationTests
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly string Reports = Directory.CreateTempSubdirectory("pcc-reports").FullName;

        /// <summary> The program's one navigation (its constructor loads the WPF view map): its screen log and queue entry run as written. </summary>
        private static CertificateNavigation Navigation(PCCCertificate certificate)
        {
            CertificateNavigation.Current ??= (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var navigation = (CertificateNavigation)CertificateNavigation.Current;
            var item = typeof(CertificateNavigation).GetNestedType("ScreenItem", Members);
            typeof(CertificateNavigation).GetField("<Screens>k__BackingField", Members).SetValue(navigation, Activator.CreateInstance(typeof(LinkedList<>).MakeGenericType(item)));
            typeof(CertificateNavigation).GetField("_certificate", Members).SetValue(navigation, certificate);
            return navigation;
        }

        /// <summary> As CertificateNavigation's constructor starts the item's certificate: new, or read back from its saved file. </summary>
        internal static PCCCertificate Start(Device device, XmlDocument saved = null)
        {
            var item = ClassicHost.Item("PCC");
            var certificate = ClassicHost.Certificate<PCCCertificate>(item);
            // What the core installer registers that the screens take (its translation manager reads the program's files).
            ClassicHost.Bootstrap.WindsorContainer.Register(Component.For<ITranslationManager>().Instance(new WpfNames.English()),
                Component.For<NorreRo.Core.Common.ICertificateCounterAccess>().ImplementedBy<NorreRo.Core.Common.CertificateCounterAccess>());
            if (saved != null)
                certificate = (PCCCertificate)ClassicHost.Bootstrap.Resolve<ICertificateFactory>().Deserialize(saved, typeof(PCCCertificate));
            else
            {
                certificate.Name = item.Name;
                certificate.Code = item.Code;
                certificate.StartCode = "PCC";
            }
            certificate.IsResumed = saved != null;
            certificate.RegisterStartCode("PCC", saved != null);
            certificate.LoadDsmDevice(device, saved == null);
            certificate.RestoredFrom = saved;
            certificate.CertificateSettings = item.Settings;
            Navigation(certificate);
            if (saved != null)
                certificate.Resume();
            return certificate;
        }

        /// <summary> A screen as the screen factory hands it (built without its WPF constructor). </summary>
        internal static T Screen<T>(PCCCertificate certificate, string options = null) where T : MiraCalBaseViewModel
        {
            var screen = ClassicScreen.Of<T>(certificate).With("Navigation", CertificateNavigation.Current).With("_reportStorageLocationPath", Reports);
            screen.Language = new WpfNames.English();
            // What the screen factory hands the constructor from the container (mapper, data factories, counter, technician).
            foreach (var field in typeof(T).GetFields(Members | BindingFlags.DeclaredOnly).Where(f => f.FieldType.IsInterface && f.FieldType.Assembly != typeof(T).Assembly && ClassicHost.Bootstrap.WindsorContainer.Kernel.HasComponent(f.FieldType)))
                field.SetValue(screen, ClassicHost.Bootstrap.Resolve(field.FieldType));
            if (options != null)
                screen.AvailableForOptions.Add(Enum.Parse<Options>(options));
            return screen;
        }

        /// <summary> The M300 calibration screen: two channels of the same nine points (six resistance, three temperature). </summary>
        internal static CalibrationVM Calibration(PCCCertificate certificate, string options)
        {
            var screen = Screen<CalibrationVM>(certificate, options);
            var model = Screen<M300CalibrationVM>(certificate).With("_parentVm", screen);
            var limits = new[] { 0.5m, 0.5m, 0.5m, 0.5m, 0.5m, 0.5m, 0.1m, 1.3m, 1.3m };
            foreach (var channel in new[] { model.ChannelA, model.ChannelB })
                channel.AddRange(limits.Select((limit, i) => Screen<M300ChannelEntryVM>(certificate).With("_parentVm", model).With("_limit", limit)
                    .With("_calibrationPointValue", "P" + i).With("EntryType", i < 6 ? M300ChannelEntryVM.ChannelEntryType.Res : M300ChannelEntryVM.ChannelEntryType.Temp)
                    .With("_limitFormat", "0.0")));
            return screen.With("DisplayModel", model);
        }

        /// <summary> Entering a screen: the navigation initialises it. </summary>
        internal static T Enter<T>(T screen) where T : MiraCalBaseViewModel
        {
            screen.InitializeViewModel();
            return screen;
        }

        /// <summary> Leaving a screen forward: its own save, then the navigation logs it. </summary>
        internal static void Leave(MiraCalBaseViewModel screen)
        {
            screen.GetType().GetMethod("Save", Members, Type.EmptyTypes).Invoke(screen, null);
            Log(screen);
        }

        private static void Log(MiraCalBaseViewModel screen)
        {
            var navigation = CertificateNavigation.Current;
            var definition = ClassicHost.Item("PCC").Screens.Items.First(s => s.ViewModel == screen.GetType().FullName && (s.Options == null || screen.AvailableForOptions.Contains(Enum.Parse<Options>(s.Options))));
            var type = typeof(CertificateNavigation).GetNestedType("ScreenItem", Members);
            var item = Activator.CreateInstance(type, definition, 0);
            type.GetProperty("Entity").SetValue(item, screen);
            typeof(CertificateNavigation).GetField("_currentScreen", Members).SetValue(navigation, Activator.CreateInstance(typeof(LinkedListNode<>).MakeGenericType(type), item));
            navigation.SaveCurrentScreen(null);
        }

        /// <summary> The decision chosen and moved on from (the navigation's current screen, logged, as a suspend logs it). </summary>
        internal static void Decide(DecisionVM decision, DecisionVM.DecisionType choice)
        {
            Log(decision);
            decision.Decision = decision.AllDecisionTypes.Single(x => x.Value == choice);
            decision.GetType().GetMethod("Save", Members, new[] { typeof(bool) }).Invoke(decision, new object[] { true });
        }

        internal static ServiceDocumentQueue Queued(PCCCertificate certificate) =>
            PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder.FromSettings().ReadList<ServiceDocumentQueue>("queue.xml", "ServiceDocumentQueues").Single(q => q.DocumentId == certificate.CertificateId);

        /// <summary> A new M300 of customer 602 (no certificate yet) and its 18 readings, a channel's points alternately below and above nominal. </summary>
        internal static Device NewAnalyser() => new Device
        {
            Id = (int)(DateTime.UtcNow.Ticks % 1000000000) + 3, ModelName = "M300", ModelType = "Analyzer", SerialNumber = "9301",
            Customer = new Customer { Id = 602, LocationNumber = "602", Name = "Plant" },
        };

        private static IEnumerable<M300ChannelEntryVM> Entries(CalibrationVM screen) =>
            ((M300CalibrationVM)screen.DisplayModel).ChannelA.Concat(((M300CalibrationVM)screen.DisplayModel).ChannelB);

        internal static void Read(CalibrationVM screen, params decimal[] measured)
        {
            foreach (var (entry, i) in Entries(screen).Select((e, i) => (e, i)))
            {
                entry.LabelVal = 100m;
                entry.MeasVal = measured[i % measured.Length];
            }
        }

        /// <summary> The customer and the as-found calibration screens of a new certificate, entered and left. </summary>
        private static PCCCertificate AsFound(Device device, string contact)
        {
            var certificate = Start(device);
            var customer = Enter(Screen<CustomerVM>(certificate));
            customer.CustomerContactName = contact;
            Leave(customer);
            var calibration = Enter(Calibration(certificate, "AsFound"));
            Read(calibration, 99.2m, 100.3m);
            Leave(calibration);
            return certificate;
        }

        internal static void Complete(PCCCertificate certificate)
        {
            var confirmation = Enter(Screen<ConfirmationVM>(certificate));
            confirmation.CalibrationResult = confirmation.AllResultTypes.First();
            // SaveAndClose: the screen's save, then the queue.
            confirmation.GetType().GetMethod("Save", Members, Type.EmptyTypes).Invoke(confirmation, null);
            confirmation.SaveToQueue(certificate.Complete);
        }

        /// <summary>
        /// A new M300 analyser's calibration as its certificates.xml item runs it: customer, the as-found channels
        /// (out below nominal, in above), the decision to complete, the confirmation saved and closed into the
        /// queue; the device's next certificate then starts from the specification the completed one stored.
        /// </summary>
        [Fact]
        public void A_completed_calibration_is_queued_and_the_devices_next_certificate_starts_from_it()
        {
            _ = WpfNames.Given.Value;
            var device = NewAnalyser();
            var certificate = AsFound(device, "Ann");
            Decide(Enter(Screen<DecisionVM>(certificate)), DecisionVM.DecisionType.Complete);
            Complete(certificate);

            var queued = Queued(certificate);
            Assert.Equal(("Completed", "PCC", (long)device.Id), (queued.Status, queued.ServiceDocumentType.SystemName, queued.DeviceId));
            var saved = ClassicHost.Reloaded<PCCCertificate>(certificate);
            Assert.Equal(UniqueOption.AsFoundOnly, saved.OptionsPerformed);
            Assert.Equal(new[] { IndicationResult.Fail, IndicationResult.Pass }, ((PCCCalibration_M300)saved.CalibrationAsFound).ChannelA.Take(2).Select(x => x.PassFail));

            var next = Start(device);
            Assert.Equal("Ann", Enter(Screen<CustomerVM>(next)).CustomerContactName);
        }

        /// <summary>
        /// Suspended at its decision, the certificate is queued as suspended; resumed from its file as a new process
        /// resumes it, it keeps its own customer contact (not the one the device's earlier certificate stored), the
        /// as-found screen shows its 18 readings again, and the as-left pass chosen then completes it.
        /// </summary>
        [Fact]
        public void A_calibration_suspended_at_its_decision_resumes_with_its_readings_and_completes_as_left()
        {
            _ = WpfNames.Given.Value;
            var device = NewAnalyser();
            var earlier = AsFound(device, "Ann");
            Decide(Enter(Screen<DecisionVM>(earlier)), DecisionVM.DecisionType.Complete);
            Complete(earlier);
            var certificate = AsFound(device, "Bob");
            Decide(Enter(Screen<DecisionVM>(certificate)), DecisionVM.DecisionType.Suspend);
            Assert.Equal("Suspended", Queued(certificate).Status);

            var file = new XmlDocument();
            file.Load(Queued(certificate).FilePath);
            var resumed = Start(device, file);
            Assert.Equal("Bob", resumed.Customer.CustomerContactName);
            // The navigation restores a logged screen through the definition whose options hold the logged option.
            var items = ClassicHost.Item("PCC").Screens.Items;
            var logged = resumed.Screens.Single(s => s.Name == "Calibration");
            Assert.Contains(logged.Option, items.First(s => s.Name == "Calibration").GetOptions());
            var asFound = Calibration(resumed, "AsFound");
            asFound.Restore(logged.Option);
            Assert.Equal(Enumerable.Range(0, 18).Select(i => (decimal?)(i % 2 == 0 ? 99.2m : 100.3m)), Entries(asFound).Select(e => e.MeasVal));
            Leave(asFound);
            Decide(Enter(Screen<DecisionVM>(resumed)), DecisionVM.DecisionType.AsLeft);
            Assert.True(items.Last(s => s.Name == "Calibration").ShouldDisplay(resumed.GetCurrentMappedOptions(), resumed.OptionsPerformed));
            var asLeft = Enter(Calibration(resumed, "AsLeft"));
            Read(asLeft, 99.95m, 100.05m);
            Leave(asLeft);
            Complete(resumed);

            Assert.Equal("Completed", Queued(resumed).Status);
            Assert.Equal(18, ((PCCCalibration_M300)resumed.CalibrationAsFound).ChannelA.Concat(((PCCCalibration_M300)resumed.CalibrationAsFound).ChannelB).Count(x => x.MeasVal.Actual != null));
            Assert.All(((PCCCalibration_M300)resumed.CalibrationAsLeft).ChannelA, x => Assert.Equal(IndicationResult.Pass, x.PassFail));
        }
    }
}
