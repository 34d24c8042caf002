using JetBrains.Annotations;

using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Workflow.Screen
{
    public interface IScreenElementFactory
    {
        /// <summary>
        /// Never returns null; elements made here should be handed back through ReleaseElement.
        /// Screens also make validable sections that are no IScreenElement (their parent initializes
        /// and completes them), so any validable model may be made here.
        /// </summary>
        [NotNull]
        TElementType CreateElement<TElementType>([NotNull] string name)
            where TElementType : IValidable;

        void ReleaseElement([NotNull] IScreenElement model);

        /// <summary>
        /// Hands back a validable section made by CreateElement that is no IScreenElement.
        /// </summary>
        void ReleaseElement([NotNull] IValidable model);
    }
}
