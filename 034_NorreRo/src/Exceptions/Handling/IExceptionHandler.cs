/*
 * Handles an exception and closes the application only when asked; Register and Unregister form a
 * pair.
 */
using System;

namespace NorreRo.Exceptions.Handling
{
  public interface IExceptionHandler
  {
    void HandleException(Exception exception, bool closeApplication = false);

    void Register();

    void Unregister();
  }
}
