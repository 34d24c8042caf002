/*
 * A disposable wizard header that holds content and a content title and initializes that content
 * asynchronously with cancellation.
 */
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IHeaderModel : IDisposable
    {
        void SetContent(IInitializable content);
        void SetContentTitle(IChangeableString title);
        Task InitializeContent(CancellationToken cancellationToken);
    }
}
