/*
 * Builds the system-condition screen. After the base initialization, it adds one
 * SystemConditionViewModel for each reader on the certificate's device, in the order of the
 * readers' list. Each view model is paired with the stored system condition whose BarcodeId
 * matches the reader's Id.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.Model.Test;
using NorreRo.Barcode.ViewModel.SystemConditionReport;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.ViewModel
{
    public class BarcodeInitializeTestContainerViewModel : BarcodeBaseTestContainerViewModel
    {
        public BarcodeInitializeTestContainerViewModel(BarcodeCertificate certificate, string screenName,
                                                       int screenOrder, IEnumerable<Options> availableOptions)
            : base(certificate, screenName, screenOrder, availableOptions)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            var i = 0;
            CurrentCertificate.Device.Readers.ForEach(x =>
                {
                    // This is null when SystemConditions is null or no entry matches. The view
                    // model then starts with all ratings unset, and its Save adds a new entry.
                    var systemCondition = CurrentCertificate.TestProcedures.SystemConditions?.FirstOrDefault(sc => sc.BarcodeId == x.Id);
                    // The post-increment gives three readers the positions 0, 1 and 2.
                    var test = new SystemConditionViewModel(this, systemCondition, x.NumberAsciiValue, i++, BarcodeTest.SystemCondition.ToString());
                    AddTest(test);
                });
        }
    }
}
