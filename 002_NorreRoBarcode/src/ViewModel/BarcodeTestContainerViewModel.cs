/*
 * Builds the main test screen after the base initialization. It adds one ReadingMergingViewModel
 * for each reading-merging test, in the certificate's stored order, then a single service
 * recommendations view model.
 */
using System.Collections.Generic;
using NorreRo.Barcode.Model;
using NorreRo.Barcode.Model.Test;
using NorreRo.Barcode.ViewModel.ReadingMerging;
using NorreRo.Barcode.ViewModel.ServiceRecommendations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Barcode.ViewModel
{
    public class BarcodeTestContainerViewModel : BarcodeBaseTestContainerViewModel
    {
        public BarcodeTestContainerViewModel(BarcodeCertificate certificate, string screenName, int screenOrder,
                                             IEnumerable<Options> availableOptions)
            : base(certificate, screenName, screenOrder, availableOptions)
        {
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            foreach (var readingMerginTest in CurrentCertificate.TestProcedures.ReadingMergingTestsInfo.ReadingMergingTests)
                AddTest(ReadingMergingViewModel.InitializeReadingMergingViewModelViewModel(this, readingMerginTest));
            // This is added after the loop, so service recommendations always come last among the
            // tests this method adds, even when there are no reading-merging tests.
            AddTest(ServiceRecommendationsViewModel.InitializeServiceRecommendationsViewModel(this, CurrentCertificate.TestProcedures.ServiceRecommendations));
        }
    }
}
