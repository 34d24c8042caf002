/*
 * Stored specification data for XrPv certificates. It implements both the device and the customer
 * contracts, so the certificate's Translate methods copy straight into and out of it. It also
 * keeps the product count and the test samples.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace PRIRONOR.Certificates.XrPv.XrPvSpecification
{
    [Serializable]
    public class XrPvSpecificationData : SpecificationData, IXrPvDevice, IXrPvCustomer
    {
        public override string Version => "1.0.0.0";

        #region IXrPvCustomer

        public string ContactPerson { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }

        #endregion

        #region IXrPvDevice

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

        #endregion

        public int NumberOfProducts { get; set; }
        /// <summary>
        /// This has no initializer, so it stays null until StoreSpecificationData assigns a list.
        /// </summary>
        public List<TestSampleSpecificationData> TestSamples { get; set; }

        /// <summary>
        /// This override runs no checks on the view model.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
    }
}
