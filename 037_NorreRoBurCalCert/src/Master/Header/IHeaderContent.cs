/*
 * Header content that is initializable and exposes its title holder.
 */
using NorreRo.Engine.Workflow.Screen;

namespace NorreRo.BurCalCert.Master.Header
{
    public interface IHeaderContent : IInitializable
    {
        IHeaderContentTitle ContentTitle { get; }
    }
}
