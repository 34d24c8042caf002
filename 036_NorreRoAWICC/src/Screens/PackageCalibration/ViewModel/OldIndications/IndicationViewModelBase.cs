/*
 * Base for indication view models that adds an overridable asynchronous Save step to
 * HubValidableModel.
 */
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Castle.Core.Logging;
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.PackageCalibration.ViewModel.OldIndications
{
    public abstract class IndicationViewModelBase : HubValidableModel {

        protected IndicationViewModelBase(ILogger logger, Translation translations) : base(logger, translations)
        {
        }

        public virtual Task<bool> Save(CancellationToken cancellationToken)
        {
            // By default, saving does nothing and reports success at once.
            return Task.FromResult(true);
        }
    }
}
