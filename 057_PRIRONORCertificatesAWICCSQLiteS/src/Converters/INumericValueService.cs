/*
 * Stores Numeric values as separate rows referenced by string ids: create, replace, delete, and
 * load several values at once.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
  public interface INumericValueService
  {
    string CreateNumericValue(Numeric? value);

    string UpdateNumericValue(string id, Numeric? value);

    bool DeleteNumericValue(string id);

    IDictionary<string, Numeric> GetMany(params string[] ids);
  }
}
