/*
 * Checks auth tokens against the ARM service under ServiceTools.NorreRo, and ValidateAndThrow
 * turns a failed check into InvalidAuthTokenException.
 */
using System;
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.AppFlows.Auth
{
  public class ArmTokenValidator : IAuthTokenValidator
  {
    private readonly IArmService _armService;
    public ArmTokenValidator(IArmService armService)
    {
      _armService = armService ?? throw new ArgumentNullException(nameof(armService));
    }

    public bool IsAuthTokenValid(string token)
    {
      // Null or empty tokens are rejected here without calling the service.
      if (string.IsNullOrEmpty(token)) return false;
      return _armService.IsTokenValid(ServiceTools.NorreRo, token);
    }

    public void ValidateAndThrow(string token)
    {
      if (!IsAuthTokenValid(token))
        throw new InvalidAuthTokenException();
    }
  }

  [Serializable]
  public class InvalidAuthTokenException : Exception
  {
    public InvalidAuthTokenException() { }
  }
}
