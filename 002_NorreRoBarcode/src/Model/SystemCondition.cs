/*
 * Records the state of six components of one barcode reader: device, cables, window glass, mirror,
 * camera lighting and support structure. Each is a nullable GoodAcceptablePoorNaOption tagged with
 * CollectData, and the record is tied to the reader by BarcodeId. InitializeSystemCondition builds
 * one record per reader of a device. It copies ratings from the specification whose BarcodeId
 * matches, and if none matches it leaves all ratings null. The public constructor takes every
 * field and is how BarcodeTestProcedureContainer builds its combined worst-case record. The
 * private constructor is only reachable from this class's factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Barcode.Model.Specification;
using PRIRONOR.Certificates.Common.DataModels;
using PRIRONOR.Certificates.Common.Models.Reporting;
using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;

namespace NorreRo.Barcode.Model
{
    public class SystemCondition
    {
        [CollectData("SystemCondition", "System Condition", "BarcodeReaders", "Barcode Reader(s)/Camera(s)", "Device",
            "Device")]
        public GoodAcceptablePoorNaOption? BarcodeReadersDevice { get; set; }

        [CollectData("SystemCondition", "System Condition", "BarcodeReaders", "Barcode Reader(s)/Camera(s)", "Cables",
            "Cables")]
        public GoodAcceptablePoorNaOption? BarcodeReadersCables { get; set; }

        [CollectData("SystemCondition", "System Condition", "BarcodeReaders", "Barcode Reader(s)/Camera(s)", "WindowGlass",
            "Window Glass")]
        public GoodAcceptablePoorNaOption? BarcodeReadersWindowGlass { get; set; }

        [CollectData("SystemCondition", "System Condition", "BarcodeReaders", "Barcode Reader(s)/Camera(s)", "Mirror",
            "Mirror")]
        public GoodAcceptablePoorNaOption? BarcodeReadersMirror { get; set; }

        [CollectData("SystemCondition", "System Condition", "BarcodeReaders", "Barcode Reader(s)/Camera(s)", "CameraLighting",
            "Camera Lighting")]
        public GoodAcceptablePoorNaOption? BarcodeReadersCameraLighting { get; set; }

        [CollectData("SystemCondition", "System Condition", "BarcodeReaders", "Barcode Reader(s)/Camera(s)", "SupportStructure",
            "Support Structure")]
        public GoodAcceptablePoorNaOption? BarcodeReadersSupportStructure { get; set; }

        /// <summary>
        /// Matches a BarcodeReader.Id, which is how specifications are paired with readers.
        /// </summary>
        public Guid BarcodeId { get; set; }

        private SystemCondition()
        {
        }

        /// <summary>
        /// The output follows the order of device.Readers, and device and its Readers must not be
        /// null. A null specifications list means no reader matches, and when two specifications
        /// share a BarcodeId the first one in the list is used.
        /// </summary>
        public static List<SystemCondition> InitializeSystemCondition(BarcodeDevice device, List<SystemConditionSpecificationData> specifications)
        {
            var conditions = new List<SystemCondition>();
            device.Readers.ForEach(x =>
            {
                SystemCondition condition = new SystemCondition();
                SystemConditionSpecificationData specification = specifications?.FirstOrDefault(s => s.BarcodeId == x.Id);
                if (specification != null)
                {
                    // The specification also supplies BarcodeId, which equals x.Id because that is
                    // what it matched on.
                    condition.ApplySpecification(specification);
                }
                else
                {
                    // Unmatched readers keep only their id, with every rating null; these must be
                    // rated before the container's OveralSystemCondition is read, since that reads
                    // each rating with .Value.
                    condition.BarcodeId = x.Id;
                }
                conditions.Add(condition);
            });

            return conditions;
        }

        public SystemCondition(GoodAcceptablePoorNaOption? barcodeReadersDevice,
            GoodAcceptablePoorNaOption? barcodeReadersCables,
            GoodAcceptablePoorNaOption? barcodeReadersWindowGlass,
            GoodAcceptablePoorNaOption? barcodeReadersMirror,
            GoodAcceptablePoorNaOption? barcodeReadersCameraLighting, GoodAcceptablePoorNaOption? barcodeReadersSupportStructure, Guid barcodeId)
        {
            this.BarcodeId = barcodeId;
            this.BarcodeReadersDevice = barcodeReadersDevice;
            this.BarcodeReadersCables = barcodeReadersCables;
            this.BarcodeReadersWindowGlass = barcodeReadersWindowGlass;
            this.BarcodeReadersMirror = barcodeReadersMirror;
            this.BarcodeReadersCameraLighting = barcodeReadersCameraLighting;
            this.BarcodeReadersSupportStructure = barcodeReadersSupportStructure;
        }

        public void ApplySpecification(SystemConditionSpecificationData specification)
        {
            // A null specification leaves every field, including BarcodeId, as it was.
            if (specification == null)
            {
                return;
            }

            // Overwrites the id as well, so applying a specification for another reader moves this
            // record to that reader.
            BarcodeId = specification.BarcodeId;    
            BarcodeReadersDevice = specification.BarcodeReadersDevice;
            BarcodeReadersCables = specification.BarcodeReadersCables;
            // The specification names this field BarcodeReadersWindow; it maps onto
            // BarcodeReadersWindowGlass.
            BarcodeReadersWindowGlass = specification.BarcodeReadersWindow;
            BarcodeReadersMirror = specification.BarcodeReadersMirror;
            BarcodeReadersCameraLighting = specification.BarcodeReadersCameraLighting;
            BarcodeReadersSupportStructure = specification.BarcodeReadersSupportStructure;
        }
    }
}
