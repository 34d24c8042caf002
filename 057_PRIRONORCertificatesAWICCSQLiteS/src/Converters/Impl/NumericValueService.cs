/*
 * Persists Numeric values as NumericValue rows in the resolver's container, each keyed by a fresh
 * NumRefId that callers keep as their reference. Rows are only added to or removed from the
 * container's set, and nothing is saved here. A later SaveChanges on the container is needed
 * before the changes reach the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters.Impl
{
  public class NumericValueService : INumericValueService
  {
    private readonly IAWICCContextResolver _ctxResolver;
    public NumericValueService(IAWICCContextResolver ctxResolver)
    {
      _ctxResolver = ctxResolver ?? throw new ArgumentNullException(nameof(ctxResolver));
    }

    public string CreateNumericValue(Numeric? value)
    {
      // A null Numeric creates no row and yields a null reference id.
      if (!value.HasValue)
        return null;

      // Precision is cast to byte, so it must lie within 0 to 255 to be stored as given.
      var entity = new NumericValue
      {
        NumRefId = GuidKeyHelper.NewKey(),
        DecimalPlaces = (byte) value.Value.Precision,
        Format = value.Value.Format,
        Formatted = value.Value.FormattedValue,
        Original = value.Value.OriginalValue,
        Rounded = value.Value.RoundedValue,
      };

      _ctxResolver.Get().NumericValueSet.Add(entity);

      return entity.NumRefId;
    }

    public string UpdateNumericValue(string id, Numeric? value)
    {
      // Update never keeps the old id. The old row is removed if present and a new row with a new
      // id is created, so callers must store the returned id; a null value leaves no row and
      // returns null.
      DeleteNumericValue(id);
      return CreateNumericValue(value);
    }

    public bool DeleteNumericValue(string id)
    {
      var ctx = _ctxResolver.Get();
      // A missing or unknown id returns false rather than throwing.
      var numVal = ctx.NumericValueSet.FirstOrDefault(x => x.NumRefId == id);

      if (numVal == null)
        return false;

      ctx.NumericValueSet.Remove(numVal);

      return true;
    }

    public IDictionary<string, Numeric> GetMany(params string[] ids)
    {
      if (ids == null) throw new ArgumentNullException(nameof(ids));

      // Null and empty ids are dropped and duplicates merged before the query. The result holds
      // one entry per id found, and ids with no row are simply absent.
      ids = ids.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToArray();

      // The Contains call inside the query is translated by Entity Framework into an IN list
      // evaluated by the database.
      var query = _ctxResolver.Get().NumericValueSet.Where(x => ids.Contains(x.NumRefId));

      var result = new Dictionary<string, Numeric>();

      foreach (var numericValue in query)
        result.Add(numericValue.NumRefId,
          new Numeric(numericValue.Original, numericValue.Rounded, numericValue.DecimalPlaces, numericValue.Format, numericValue.Formatted));

      return result;
    }
  }
}
