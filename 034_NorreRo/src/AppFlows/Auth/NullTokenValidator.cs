/*
 * Accepts every token: IsAuthTokenValid always returns true and ValidateAndThrow never throws.
 */
namespace NorreRo.AppFlows.Auth
{
  public class NullTokenValidator : IAuthTokenValidator
  {
    public bool IsAuthTokenValid(string token)
    {
      return true;
    }

    public void ValidateAndThrow(string token)
    {
    }
  }
}
