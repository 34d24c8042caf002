using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// A Titrator test screen (board, burette, measured value, oven temperature, carrier gas flow):
    /// the screen order names the procedure (or board slot) it shows, its option the pass.
    /// </summary>
    public abstract class TitratorBaseTestRunViewModel : BaseTestRunViewModel<ITitratorCertificate>
    {
        protected TitratorBaseTestRunViewModel(ITitratorCertificate certificate, string screenName, int screenOrder, IEnumerable<Options> availableOptions)
            : base(certificate, screenName)
        {
            ScreenOrder = screenOrder;
            AvailableForOptions.AddRange((availableOptions ?? Enumerable.Empty<Options>()).Except(AvailableForOptions));
        }

        /// <summary> The test's name as the performed test options record it. </summary>
        public abstract string TestName { get; }

        /// <summary> The as-left screen of the pair. </summary>
        public bool IsAsLeftTest => AvailableForOptions.Contains(Options.AsLeft);

        /// <summary> Whether the test has an as-left pass at all (a device setting for some tests). </summary>
        protected virtual bool IsAsLeftEnabled()
        {
            return true;
        }

        /// <summary>
        /// The as-found pass runs unless only the as-left pass is performed; the as-left pass runs
        /// when the test has one and the certificate performs it.
        /// </summary>
        protected bool PerformForOption()
        {
            var performed = CurrentCertificate.OptionsPerformed;
            return IsAsLeftTest
                ? IsAsLeftEnabled() && (performed == UniqueOption.AsLeftOnly || performed == UniqueOption.AsFoundAndAsLeft)
                : performed != UniqueOption.AsLeftOnly;
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations(false);
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
