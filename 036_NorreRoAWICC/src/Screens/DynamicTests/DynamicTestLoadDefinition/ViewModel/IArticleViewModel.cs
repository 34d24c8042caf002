/*
 * Declares an article view model that raises an event asking whether its article id is unique. It
 * also exposes a Guid and state, and saves asynchronously.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.ViewModels;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    public interface IArticleViewModel : IValidable, IChangeableElement, IDisposable
    {
        event EventHandler<QueryArticleIdUniqueEventArgs> QueryArticleIdUnique;

        string ArticleId { get; }

        ViewModelState ModelState { get; }

        Guid Id { get; }

        Task Save(CancellationToken cancellationToken);
    }
}
