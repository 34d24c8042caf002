/*
 * Pairs a Key with OrigValue; both are plain strings that may be null.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

using System;

[Serializable]
public class TranslatableString {

    public string Key { get; set; }

    public string OrigValue { get; set; }

}
