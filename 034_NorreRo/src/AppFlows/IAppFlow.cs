/*
 * Startup flow: Run asynchronously yields a Window, and subscribers can listen for
 * RegisterSingletons.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace NorreRo.AppFlows
{
  public interface IAppFlow
  {
    event EventHandler<EventArgs> RegisterSingletons;
    Task<Window> Run(CancellationToken cancellationToken);
  }
}
