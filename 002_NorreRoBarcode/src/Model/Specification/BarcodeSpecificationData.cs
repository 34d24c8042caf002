/*
 * Top-level specification record for a barcode device, gathering customer, system and per-barcode
 * condition data on top of the SpecificationData base.
 */
using PRIRONOR.Certificates.Common.Models;
using System.ComponentModel;

namespace NorreRo.Barcode.Model.Specification
{
    public class BarcodeSpecificationData : SpecificationData
    {
        #region Properties

        public CustomerSpecificationData CustomerSpecification { get; set; }
        public SystemSpecificationData SystemSpecification { get; set; }
        public System.Collections.Generic.List<SystemConditionSpecificationData> SystemCondictionSpecifications { get; set; }

        #endregion

        #region SpecificationData

        public override string Version => "1.0.0.0";

        /// <summary>
        /// Left empty, so no change checks run against the view model.
        /// </summary>
        public override void VerifyChanges(INotifyPropertyChanged viewModel)
        {
        }
        #endregion
    }
}
