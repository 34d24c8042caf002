using JetBrains.Annotations;

namespace NorreRo.Engine.Workflow.Screen
{
    public interface IScreenElementFactory
    {
        /// <summary>
        /// Never returns null; elements made here should be handed back through ReleaseElement.
        /// </summary>
        [NotNull]
        TElementType CreateElement<TElementType>([NotNull] string name)
            where TElementType : IScreenElement;

        void ReleaseElement([NotNull] IScreenElement model);
    }
}
