using System;

namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// The certificate's free-form settings bag, serialized with it (AccSettings); nothing reads
    /// or writes entries of it, so it holds none.
    /// </summary>
    [Serializable]
    public class PropertyBag
    {
    }
}
