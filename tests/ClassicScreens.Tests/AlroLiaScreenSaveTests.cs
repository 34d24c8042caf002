using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using NorreRo.AlroLia.ViewModels;
using Xunit;

namespace ClassicScreens.Tests
{
    /// <summary>
    /// ALROLIA's device details, service recommendations and final screens opened on a started certificate (as
    /// AlroLiaSubstitutionResumeTests starts one) and saved: what they show and what the certificate keeps.
    /// </summary>
    [Collection("XR")]
    public class AlroLiaScreenSaveTests
    {
        /// <summary>
        /// A class II two-range scale (30000 kg by 1 kg, 60000 kg by 2 kg): range 1 changes its error at 5000 e and
        /// 20000 e and then at its own capacity, range 2 at 20000 e (40000 kg).
        /// </summary>
        [Fact]
        public void A_class_II_multi_range_scale_shows_every_change_point_of_its_first_range()
        {
            var device = ModuleHost.Device(30000, 1);
            device.Id = 15;
            var weighing = device.DeviceConfigurationWeighingData;
            (weighing.Capacity2, weighing.D2, weighing.E2, weighing.Ranges, weighing.Class, weighing.InstrumentType) = (60000, 2, 2, 2, "II", "MR");
            var (certificate, navigation) = AlroLiaSubstitutionResumeTests.Started("TECH-015-ALROLIA", device);
            var details = AlroLiaSubstitutionResumeTests.Screen<DeviceDetailsViewModel>(certificate, navigation);
            // The factors of each class, as its field initializers set them (they run before its base constructor, which needs WPF).
            var built = RuntimeHelpers.GetUninitializedObject(typeof(DeviceDetailsViewModel));
            try { typeof(DeviceDetailsViewModel).GetConstructors().Single().Invoke(built, new object[] { certificate, "DeviceDetails" }); }
            catch (TargetInvocationException) { }
            var factors = typeof(DeviceDetailsViewModel).GetField("classToMPEFactorMapping", XrScResumeTests.Members);
            factors.SetValue(details, factors.GetValue(built));
            details.InitializeViewModel();

            Assert.Equal(new[] { 5000d, 20000, 30000, 40000 }, details.MPEChangePoints.Select(x => x.PointValue));
        }

        /// <summary>
        /// A certificate that holds a free-text recommendation and the customer's contact: saved on its service
        /// recommendations and final screens without retyping them, it keeps both.
        /// </summary>
        [Fact]
        public void Stored_recommendation_and_contact_survive_their_screens_saves()
        {
            var device = ModuleHost.Device(60000, 20);
            device.Id = 16;
            var (certificate, navigation) = AlroLiaSubstitutionResumeTests.Started("TECH-016-ALROLIA", device);
            certificate.PerformServiceRecommendations = true;
            certificate.ServiceRecommendations.OtherRecommendation = "Replace the ramp bolts";
            (certificate.CustomerContact, certificate.CustomerContactEmail, certificate.CustomerContactPhone) = ("J. Doe", "j.doe@example.com", "555-0100");

            var recommendations = AlroLiaSubstitutionResumeTests.Screen<ServiceRecommendationsViewModel>(certificate, navigation);
            recommendations.InitializeViewModel();
            XrScResumeTests.Save(recommendations);
            var final = AlroLiaSubstitutionResumeTests.Screen<FinalViewModel>(certificate, navigation);
            final.InitializeViewModel();
            XrScResumeTests.Save(final);

            Assert.Equal("Replace the ramp bolts", certificate.ServiceRecommendations.OtherRecommendation);
            Assert.Equal(("J. Doe", "j.doe@example.com", "555-0100"), (certificate.CustomerContact, certificate.CustomerContactEmail, certificate.CustomerContactPhone));
        }
    }
}
