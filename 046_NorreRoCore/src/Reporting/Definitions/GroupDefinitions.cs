using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Core.Reporting.Definitions
{
    /// <summary>
    /// <see cref="ReportingDefinition"/> constant values placeholder for group
    /// </summary>
    public static class GroupDefinitions
    {
        /// <summary>
        ///     Dimensioner \n
        /// </summary>
        public const string DimensionerCode = "Dimensioner";

        /// <summary>
        ///     Dimensioner
        /// </summary>
        public const string DimensionerName = "Dimensioner";

        /// <summary>
        ///     Dimensioner Indicator\n
        /// </summary>
        public const string DimensionerIndicatorCode = "DimensionerIndicator";

        /// <summary>
        ///     Dimensioner Indicator
        /// </summary>
        public const string DimensionerIndicatorName = "Dimensioner Indicator";

        /// <summary>
        ///     Measuring Surface \n
        /// </summary>
        public const string MeasuringSurfaceCode = "MeasuringSurface";

        /// <summary>
        ///     Measuring Surface
        /// </summary>
        public const string MeasuringSurfaceName = "Measuring Surface";

        /// <summary>
        ///     Support Structure \n
        /// </summary>
        public const string SupportStructureCode = "SupportStructure";

        /// <summary>
        ///     SupportStructure
        /// </summary>
        public const string SupportStructureName = "SupportStructure";

        /// <summary>
        ///     BarcodeReaders\n
        /// </summary>
        public const string BarcodeReadersCode = "BarcodeReaders";

        /// <summary>
        ///     Barcode Reader(s)/Camera(s)
        /// </summary>
        public const string BarcodeReadersName = "Barcode Reader(s)/Camera(s)";

        /// <summary>
        ///     InboundConveyor\n
        /// </summary>
        public const string InboundConveyorCode = "InboundConveyor";

        /// <summary>
        ///     Inbound Conveyor(s)
        /// </summary>
        public const string InboundConveyorName = "Inbound Conveyor(s)";

        /// <summary>
        ///     OutboundConveyor\n
        /// </summary>
        public const string OutboundConveyorCode = "OutboundConveyor";

        /// <summary>
        ///     Outbound Conveyor(s)
        /// </summary>
        public const string OutboundConveyorName = "Outbound Conveyor(s)";

        /// <summary>
        ///     AuxiliaryOutputs\n
        /// </summary>
        public const string AuxiliaryOutputsCode = "AuxiliaryOutputs";

        /// <summary>
        ///     Auxiliary Outputs
        /// </summary>
        public const string AuxiliaryOutputsName = "Auxiliary Outputs";

        /// <summary>
        ///     HandheldBarcodeReader \n
        /// </summary>
        public const string HandheldBarcodeReaderCode = "HandheldBarcodeReader";

        /// <summary>
        ///     Handheld Barcode Reader
        /// </summary>
        public const string HandheldBarcodeReaderName = "Handheld Barcode Reader";

        /// <summary>
        ///     Mechanical\n
        /// </summary>
        public const string MechanicalCode = "Mechanical";

        /// <summary>
        ///     Mechanical
        /// </summary>
        public const string MechanicalName = "Mechanical";

        /// <summary>
        ///     General\n
        /// </summary>
        public const string GeneralCode = "General";

        /// <summary>
        ///     General
        /// </summary>
        public const string GeneralName = "General";

        /// <summary>
        ///     Electrical\n
        /// </summary>
        public const string ElectricalCode = "Electrical";

        /// <summary>
        ///     Electrical
        /// </summary>
        public const string ElectricalName = "Electrical";
    }
}
