/*
 * Checks a token either as a boolean result or by throwing on failure.
 */
namespace NorreRo.AppFlows.Auth
{
  public interface IAuthTokenValidator
  {
    bool IsAuthTokenValid(string token);
    void ValidateAndThrow(string token);
  }
}
