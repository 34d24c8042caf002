using System;
using System.Collections.Generic;
using System.Linq;

using NorreRo.Barcode.Model;
using NorreRo.Barcode.Model.Test;
using PRIRONOR.Certificates.Common.ArmService;
using Classic.Tests;
using Xunit;

namespace Models.Tests
{
    public class BarcodeCertificateTests
    {
        /// <summary>
        /// The barcode inspection as its certificates.xml item starts it: the readers' code positions
        /// give the reading merging points (each position at left, center and right), each reader
        /// marked available where it reads that position; the points are read back from the
        /// saved certificate.
        /// </summary>
        [Fact]
        public void Reading_merging_points_follow_the_readers_positions_and_are_read_back()
        {
            var item = ClassicHost.Item("BARCODE");
            Assert.Equal(new[] { "SystemDetails", "ReaderDetails", "TestEquipmentSelection", "SystemCondition", "Tests", "Final" }, item.Screens.Items.Select(x => x.Name));
            var certificate = ClassicHost.Certificate<BarcodeCertificate>(item);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.RegisterStartCode("BARCODE", false);
            certificate.LoadDsmDevice(new Device
            {
                Id = 7, SerialNumber = "BC-7", ModelName = "BCR", ModelType = "Vision",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Depot" },
            }, true);
            var top = BarcodeReader.CreateBarcodeReader(Guid.NewGuid(), 65, "M", "R1", "S1", null, null, Position.Top,
                new List<BarcodePosition> { BarcodePosition.Top, BarcodePosition.Front }, false);
            var side = BarcodeReader.CreateBarcodeReader(Guid.NewGuid(), 66, "M", "R2", "S2", null, null, Position.Left,
                new List<BarcodePosition> { BarcodePosition.Front }, false);
            certificate.Device.Readers = new List<BarcodeReader> { top, side };

            certificate.TestProcedures.ConfigureTestProcedures(certificate.Device, new List<BarcodeBoxEquipment>(), certificate.Specification);

            var points = certificate.TestProcedures.ReadingMergingTestsInfo.ReadingMergingTests.Single().TestPoints;
            Assert.Equal(6, points.Count);
            var topPoints = points.Where(x => x.TestPointName.Value == BarcodePosition.Top).ToList();
            Assert.Equal(new[] { LocationOption.Left, LocationOption.Center, LocationOption.Right }, topPoints.Select(x => x.LocationName.Value));
            Assert.All(topPoints, x => Assert.Equal(new[] { true, false }, x.ReadersInfo.Select(r => r.Available)));
            Assert.All(points.Where(x => x.TestPointName.Value == BarcodePosition.Front), x => Assert.Equal(new[] { true, true }, x.ReadersInfo.Select(r => r.Available)));

            certificate.Complete = true;
            var reloaded = ClassicHost.Reloaded<BarcodeCertificate>(certificate);
            Assert.True(reloaded.Complete);
            Assert.Equal(points.Select(x => x.TestPointName.Value), reloaded.TestProcedures.ReadingMergingTestsInfo.ReadingMergingTests.Single().TestPoints.Select(x => x.TestPointName.Value));
        }

        /// <summary> A certificate read back with no reading merging test has no overall test status yet. </summary>
        [Fact]
        public void Tests_without_a_reading_merging_test_have_no_overall_status() =>
            Assert.Equal(PassAdjustedFailNaOption.Na, new BarcodeTestProcedureContainer { ReadingMergingTestsInfo = new ReadingMergingTestsInfo() }.OverallTestStatus);

        /// <summary>
        /// The program stores the spec data on leaving each screen: leaving the first (system details), before the
        /// reader details screen builds the readers' conditions, stores the system's data; once built, a reader's
        /// condition once the condition screen has rated it.
        /// </summary>
        [Fact]
        public void Leaving_the_first_screen_stores_the_spec_data_before_the_conditions_are_built()
        {
            var item = ClassicHost.Item("BARCODE");
            var certificate = ClassicHost.Certificate<BarcodeCertificate>(item);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.RegisterStartCode("BARCODE", false);
            certificate.LoadDsmDevice(new Device
            {
                Id = 8, SerialNumber = "BC-8", ModelName = "BCR", ModelType = "Vision",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Depot" },
            }, true);
            Assert.Null(certificate.TestProcedures.SystemConditions);

            certificate.SaveSpecification();
            Assert.NotNull(certificate.Specification.SystemSpecification);
            Assert.NotNull(certificate.Specification.CustomerSpecification);

            certificate.Device.Readers = new List<BarcodeReader>
            {
                BarcodeReader.CreateBarcodeReader(Guid.NewGuid(), 65, "M", "R1", "S1", null, null, Position.Top, new List<BarcodePosition> { BarcodePosition.Top }, false),
            };
            certificate.TestProcedures.ConfigureTestProcedures(certificate.Device, new List<BarcodeBoxEquipment>(), certificate.Specification);
            certificate.SaveSpecification();
            Assert.Empty(certificate.Specification.SystemCondictionSpecifications);

            var condition = certificate.TestProcedures.SystemConditions.Single();
            condition.BarcodeReadersDevice = condition.BarcodeReadersCables = condition.BarcodeReadersWindowGlass = GoodAcceptablePoorNaOption.Good;
            condition.BarcodeReadersMirror = condition.BarcodeReadersCameraLighting = condition.BarcodeReadersSupportStructure = GoodAcceptablePoorNaOption.Poor;
            certificate.SaveSpecification();
            Assert.Equal(GoodAcceptablePoorNaOption.Poor, certificate.Specification.SystemCondictionSpecifications.Single().BarcodeReadersMirror);
        }
    }
}
