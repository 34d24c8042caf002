/*
 * Event data that asks handlers whether ArticleId is unique; a handler sets IsUnique to false, and
 * otherwise it stays true.
 */
namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadDefinition.ViewModel
{
    using System;

    using NorreRo.Engine.ViewModels;

    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    public class QueryArticleIdUniqueEventArgs : EventArgs
    {
        public QueryArticleIdUniqueEventArgs(string articleId)
        {
            ArticleId = articleId;
        }

        public bool IsUnique { get; set; } = true;

        public string ArticleId { get; }
    }
}
