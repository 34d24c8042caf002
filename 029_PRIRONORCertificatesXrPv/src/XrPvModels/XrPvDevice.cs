/*
 * Device section of an XrPv certificate: the common device data plus X-ray counts and serial
 * numbers. The mapping constructor fills SoftwareVersion from the source device. The other XrPv
 * fields are either entered on the certificate or restored from stored specification data by
 * TranslateDeviceData.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace PRIRONOR.Certificates.XrPv.XrPvModels
{
    [Serializable]
    public class XrPvDevice : CertificateDevice, IXrPvDevice
    {
        /// <summary>
        /// This parameterless constructor is needed by XML deserialization.
        /// </summary>
        public XrPvDevice()
        {
        }

        public XrPvDevice(Device device) : base(device)
        {
            SoftwareVersion = device.SoftwareVersion;
        }

        public int? NumberOfBeams { get; set; }
        public string SoftwareVersion { get; set; }
        public string PCPODSerialNumber { get; set; }
        public int? NumberOfXRaySets { get; set; }
        public string XRaySetASerialNumber { get; set; }
        public string XRaySetBSerialNumber { get; set; }
        public string DetectorASerialNumber { get; set; }
        public string DetectorBSerialNumber { get; set; }
        public string DetectorCSerialNumber { get; set; }
        public string DetectorDSerialNumber { get; set; }

        /// <summary>
        /// Copies all ten IXrPvDevice fields, with no null check on either argument. The
        /// certificate calls it in both directions: specification to device when loading, and
        /// device to specification when storing.
        /// </summary>
        public static void TranslateDeviceData(IXrPvDevice copyFrom, IXrPvDevice copyTo)
        {
            copyTo.DetectorASerialNumber = copyFrom.DetectorASerialNumber;
            copyTo.DetectorBSerialNumber = copyFrom.DetectorBSerialNumber;
            copyTo.DetectorCSerialNumber = copyFrom.DetectorCSerialNumber;
            copyTo.DetectorDSerialNumber = copyFrom.DetectorDSerialNumber;
            copyTo.NumberOfBeams = copyFrom.NumberOfBeams;
            copyTo.NumberOfXRaySets = copyFrom.NumberOfXRaySets;
            copyTo.PCPODSerialNumber = copyFrom.PCPODSerialNumber;
            copyTo.SoftwareVersion = copyFrom.SoftwareVersion;
            copyTo.XRaySetASerialNumber = copyFrom.XRaySetASerialNumber;
            copyTo.XRaySetBSerialNumber = copyFrom.XRaySetBSerialNumber;
        }
    }
}
