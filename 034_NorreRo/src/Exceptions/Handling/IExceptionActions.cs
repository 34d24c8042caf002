/*
 * Side effects for error handling: show a titled message, or close the process.
 */
namespace NorreRo.Exceptions.Handling
{
  public interface IExceptionActions
  {
    void Show(string message, string title);
    void CloseProcess();
  }
}
