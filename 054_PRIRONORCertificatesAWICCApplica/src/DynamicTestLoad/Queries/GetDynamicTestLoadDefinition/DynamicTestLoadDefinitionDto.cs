/*
 * Holds the article rows of a dynamic test load definition and its edit flags, with its state kept
 * through StatefulObject<DynamicTestLoadState>.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition
{
    using NorreRo.Common.Domain.StateManager;
    using State;
    using System.Collections.Generic;

    public class DynamicTestLoadDefinitionDto : StatefulObject<DynamicTestLoadState>
	{
		public IReadOnlyCollection<ArticleListItemDto> Articles { get; set; }
		/// <summary>
		/// The spec data handler sets this to true on every definition it builds.
		/// </summary>
		public bool CanAddArticlesAndModifyConveyors { get; set; }
        public bool? RequiresDeccEnabled { get; set; }
    }
}
