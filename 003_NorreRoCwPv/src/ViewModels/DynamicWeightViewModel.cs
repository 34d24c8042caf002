/*
 * Builds the dynamic weight test screen for a certificate. The constructor attaches a header and
 * footer. InitializeViewModel clears any existing tests and keeps the translations refreshed. It
 * then asks the lazily resolved calculations service for the certificate's default loads and test
 * count, and adds a single test seeded with them.
 */
using NorreRo.Core;
using NorreRo.Core.Models;
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Models;
using NorreRo.CwPv.ViewModels.Tests;
using PRIRONOR.Certificates.Common.Calculations;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using MiraCal = PRIRONOR.Certificates.Common;

namespace NorreRo.CwPv.ViewModels
{
	public sealed class DynamicWeightViewModel : CwPvBaseTestRunViewModel
	{
		public DynamicWeightViewModel(ICwPvCertificate certificate, string screenName)
			: base(certificate, screenName)
		{
			Header = new CwPvCertificateHeaderViewModel(this, screenName);
			Footer = new CwPvGenericFooterViewModel(this);
		}

		private IDynamicWeightCalculations _calculations;
		public IDynamicWeightCalculations Calculations { 
			get 
			{
				// Resolved from the proxy on first access and cached for the lifetime of this view
				// model.
				return _calculations ?? (_calculations = Proxy.Current.Get<IDynamicWeightCalculations>());
			}
		}

		public override void InitializeViewModel()
		{
			base.InitializeViewModel();

			ClearTests();

			UpdateTranslations();
			Translations.CollectionChanged += (sender, e) => UpdateTranslations();

			var defaultTestParams = Calculations.GetDefaultTestLoads(CurrentCertificate);
			int defaultTestNumbers = Calculations.GetDefaultTestNumber(CurrentCertificate);

			// The one starting test is numbered 1 and receives the defaults computed just above.
			AddTest(new DynamicWeightTestViewModel(this, 1, defaultTestNumbers, defaultTestParams));
		}
	}
}
