using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using NorreRo.CLV.Installers;
using NorreRo.CLV.Models;
using NorreRo.CLV.ViewModels;
using NorreRo.CLV.ViewModels.Tests;
using NorreRo.Core;
using NorreRo.Core.Processes;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using static ClassicScreens.Tests.XrScResumeTests;
using Screen = NorreRo.Core.Screen;
using EquipmentViewModel = NorreRo.CLV.ViewModels.EquipmentViewModel;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// CLV as the navigation walks its shipped item (the navigation as its constructor leaves it, whose view map
    /// needs WPF; each screen built without its WPF constructor, as far as its display rules, save and close need):
    /// two weight sets chosen, the eccentricity read as found, suspended at the decision, resumed from the file the
    /// queue entry names, then completed at the decision, and saved and closed on the results screen.
    /// </summary>
    [Collection("CLV")]
    public class ClvNavigationTests
    {
        private static readonly string Reports = Directory.CreateTempSubdirectory("clv-reports").FullName;

        private static T Set<T>(T target, Type type, string field, object value)
        {
            type.GetField(field, Members).SetValue(target, value);
            return target;
        }

        /// <summary> The navigation over the item's screens, each screen as its constructor joins it. </summary>
        internal static (CertificateNavigation, Dictionary<Screen, MiraCalBaseViewModel>) Navigation(CertificateItem item, ICLVCertificate certificate)
        {
            var navigation = (CertificateNavigation)RuntimeHelpers.GetUninitializedObject(typeof(CertificateNavigation));
            var screen = typeof(XrScResumeTests).GetMethods(BindingFlags.Static | BindingFlags.NonPublic).Single(m => m.Name == "Screen" && m.GetGenericArguments().Length == 2);
            var entities = new Dictionary<Screen, MiraCalBaseViewModel>();
            foreach (var definition in item.Screens.Items)
            {
                var entity = (MiraCalBaseViewModel)screen.MakeGenericMethod(typeof(DecisionViewModel).Assembly.GetType(definition.ViewModel), typeof(ICLVCertificate)).Invoke(null, new object[] { certificate });
                entity.ScreenId = definition.GetHashCode();
                typeof(MiraCalBaseViewModel).GetProperty("Navigation", Members).SetValue(entity, navigation);
                Set(entity, typeof(MiraCalBaseViewModel), "OnMovingNext", (MiraCalBaseViewModel.VoidDelegate)(() => { }));
                Set(entity, typeof(ISFS.WPF.Core.ViewModels.BaseViewModel), "_failures", new List<FluentValidation.Results.ValidationFailure>());
                entities.Add(definition, Set(entity, typeof(MiraCalBaseViewModel<ICLVCertificate>), "_reportStorageLocationPath", Reports));
            }
            Set(navigation, typeof(CertificateNavigation), "_cert", item);
            Set(navigation, typeof(CertificateNavigation), "_certificate", certificate);
            Set(navigation, typeof(CertificateNavigation), "_screenEntities", entities);
            typeof(CertificateNavigation).GetProperty("Screens", Members).SetValue(navigation,
                Activator.CreateInstance(typeof(LinkedList<>).MakeGenericType(typeof(CertificateNavigation).GetNestedType("ScreenItem", BindingFlags.NonPublic))));
            // The decision's suspend locks the screens through the current navigation (set once a process).
            CertificateNavigation.Current = navigation;
            return (navigation, entities);
        }

        /// <summary> The screens the navigation moves on to, one after the other, from a definition index up to another. </summary>
        internal static List<Screen> Walk(CertificateNavigation navigation, int from, int to)
        {
            var shown = new List<Screen>();
            var next = typeof(CertificateNavigation).GetMethod("GetNextScreenToDisplay", Members);
            for (object item; (item = next.Invoke(navigation, new object[] { from, to })) != null; from = (int)item.GetType().GetProperty("Index").GetValue(item) + 1)
                shown.Add((Screen)item.GetType().GetProperty("Screen").GetValue(item));
            return shown;
        }

        internal static T Entity<T>(Dictionary<Screen, MiraCalBaseViewModel> entities) => entities.Values.OfType<T>().First();

        internal static ServiceDocumentQueue Queued(string certificateId) =>
            ((ServiceDocumentQueue[])typeof(ArmServiceStandIn).GetMethod("Queue", Members).Invoke(ModuleHost.Container.Resolve<IArmService>(), null)).Single(q => q.DocumentId == certificateId);

        internal static void Decide(Dictionary<Screen, MiraCalBaseViewModel> entities, DecisionViewModel.DecisionOption option)
        {
            var decision = Entity<DecisionViewModel>(entities);
            decision.SelectedOption = new DecisionViewModel.OptionItem { Option = option };
            typeof(DecisionViewModel).GetMethod("Save", Members, new[] { typeof(bool) }).Invoke(decision, new object[] { true });
        }

        [Fact]
        public void CLV_suspended_at_its_decision_resumes_with_two_weight_sets_and_completes_without_the_as_left_screens()
        {
            _ = Wpf.Value;
            RuntimeHelpers.RunClassConstructor(typeof(ClvCertificateTests).TypeHandle);
            var item = ModuleHost.Item("CLV");
            ModuleHost.Container.Install(new CertificateInstaller());
            var certificate = (ICLVCertificate)ModuleHost.Container.Resolve(typeof(DecisionViewModel).Assembly.GetType(item.CertificateClass));
            certificate.Code = certificate.StartCode = "CLV";
            certificate.LoadDsmDevice(ModuleHost.Device(60000, 20), true);
            // As the test selection leaves it: a new vehicle scale's initial inspection, its eccentricity only.
            certificate.Device.DeviceType = DeviceType.VehicleScales_9;
            certificate.Device.TypeOfInspection = TypeOfInspection.InitialField_A2;
            certificate.VehicleScaleCertificateType = VehicleScaleCertificateTypes.Canada;
            certificate.PerformEccentricity = true;
            certificate.Eccentricity.PlatformType = PlatformType.SinglePlatform;
            certificate.Eccentricity.NumberOfSections1 = 2;
            certificate.Eccentricity.UseIndividualLoadCells = true;
            certificate.CurrentOption = Options.AsFound;
            certificate.CertificateId = "TECH-007-CLV";
            var screens = item.Screens.Items.ToList();
            int equipmentAt = screens.FindIndex(x => x.Name == "Equipment"), decisionAt = screens.FindIndex(x => x.Name == "Decision");

            var (navigation, entities) = Navigation(item, certificate);
            var equipment = Entity<EquipmentViewModel>(entities);
            equipment.AvailableWeights = new();
            foreach (var id in new[] { 11, 12 })
                equipment.AvailableWeights.Add(new EquipmentViewModel.WeightSetViewModel(
                    new WeightEquipment { Id = id, EquipmentNumber = "W-" + id, WeightSetType = "OIML", Class = "M1", WeightSystem = "Metric", Details = new() }, equipment) { UseWeight = true });
            Save(equipment);
            Assert.Equal("Eccentricity", Walk(navigation, equipmentAt + 1, decisionAt + 1).First().Name);
            var run = Entity<EccentricityViewModel>(entities);
            run.StoredOption = Options.AsFound;
            run.Translations = new TranslationDictionary();
            var eccentricity = new EccentricityTestViewModel(run, 1) { TestLoad = 20000 };
            var readings = eccentricity.Readings.Where(x => x.NearEnabled).SelectMany(x => new[] { x.NearReading, x.FarReading }).ToArray();
            for (var i = 0; i < readings.Length; i++)
                readings[i].Reading = i % 2 == 0 ? 20020 : 19980;
            eccentricity.Save();
            Decide(entities, DecisionViewModel.DecisionOption.Suspend);
            Assert.Equal("Suspended", Queued(certificate.CertificateId).Status);

            // A new process: the certificate read from the file the queue names, the screens built again.
            var document = new XmlDocument();
            document.Load(Queued(certificate.CertificateId).FilePath);
            var resumed = (ICLVCertificate)ModuleHost.Container.Resolve<ICertificateFactory>().Deserialize(document, typeof(CLVCertificate));
            resumed.LoadDsmDevice(ModuleHost.Device(60000, 20), false);
            item = ModuleHost.Item("CLV");
            (navigation, entities) = Navigation(item, resumed);
            // The equipment screen restored (its list as its Restore builds it) and left with Next.
            equipment = Entity<EquipmentViewModel>(entities);
            equipment.AvailableWeights = new();
            foreach (var set in resumed.SelectedWeights)
                equipment.AvailableWeights.Add(new EquipmentViewModel.WeightSetViewModel(set, equipment) { UseWeight = true });
            Save(equipment);
            Assert.Equal(new long[] { 11, 12 }, resumed.SelectedWeights.Select(x => x.Id));
            Walk(navigation, equipmentAt + 1, decisionAt);
            Decide(entities, DecisionViewModel.DecisionOption.Complete);

            var after = Walk(navigation, decisionAt + 1, item.Screens.Items.Length);
            Assert.DoesNotContain(after, x => x.Options == "AsLeft");
            Assert.Equal("Results", after.Last().Name);
            // The results entered as the screen asks for them (its rules gate Save and close).
            var results = Entity<ResultsViewModel>(entities);
            (results.IsFocusValid, results.WF0002, results.ORATechId) = (true, 3, "ORA-7");
            results.AsFoundOption = new EnumListItem<AsFoundResults>(AsFoundResults.Compliant_C, "C");
            results.InspectionResult = new EnumListItem<InspectionResults>(InspectionResults.InspectionResultVerified_V, "V");
            results.SealStatus = new EnumListItem<SealStatusOption>(SealStatusOption.SealStatusInitial_1, "1");
            results.SaveAndClose(null);
            Assert.Equal("Completed", Queued(certificate.CertificateId).Status);
        }
    }
}
