/*
 * Stores flags enums and ordered string lists as Property rows grouped by a type name in an
 * AWICCRootContainer. Saving first removes every row of that type name and then adds the new rows,
 * so each type name holds only the latest set. Reading filters by type name and orders by No. The
 * overloads without a container use the resolver's shared container, and no method saves changes
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters.Impl
{
  public class PropertyService : IPropertyService
  {
    private readonly IAWICCContextResolver _ctxResolver;

    public PropertyService(IAWICCContextResolver ctxResolver)
    {
      _ctxResolver = ctxResolver?? throw new ArgumentNullException(nameof(ctxResolver));
    }

    public void SaveFlag<TEnum>(TEnum enumValue, string propertyTypeName, int indexStart = 0,
      bool includeZero = false) where TEnum : Enum
    {
      // Resolves the shared container on each call and delegates, so both overloads follow the
      // same replace rules.
      SaveFlag(enumValue, propertyTypeName, _ctxResolver.Get(), indexStart, includeZero);
    }

    public void SaveFlag<TEnum>(TEnum enumValue, string propertyTypeName, AWICCRootContainer context, int indexStart = 0,
      bool includeZero = false) where TEnum : Enum
    {
      // An empty type name is rejected as well as null, with ArgumentNullException in both cases.
      if (string.IsNullOrEmpty(propertyTypeName)) throw new ArgumentNullException(nameof(propertyTypeName));
      if (context == null) throw new ArgumentNullException(nameof(context));

      // Removing the old rows first means flags cleared since the last save do not survive. For
      // example, saving A after A|C leaves only the A row once saved.
      DeleteProperties(context, propertyTypeName);

      context.PropertySet.AddRange(
        FlagsEnumPropertyComposer.DecomposeEnum(enumValue, propertyTypeName, indexStart, includeZero));
    }

    public TEnum ReadFlag<TEnum>(string propertyTypeName) where TEnum : Enum
    {
      return ReadFlag<TEnum>(propertyTypeName, _ctxResolver.Get());
    }

    public TEnum ReadFlag<TEnum>(string propertyTypeName, AWICCRootContainer context) where TEnum : Enum
    {
      if (string.IsNullOrEmpty(propertyTypeName)) throw new ArgumentNullException(nameof(propertyTypeName));
      if (context == null) throw new ArgumentNullException(nameof(context));

      // Rows are ordered by No, although OR-combining makes their order irrelevant for flags. A
      // type name with no rows yields the enum's default value, and a stored name that matches no
      // member throws.
      return FlagsEnumPropertyComposer.ComposeEnum<TEnum>(
        context.PropertySet
          .Where(property => property.Type == propertyTypeName)
          .OrderBy(property => property.No)
          .Select(property => property.Value)
      );
    }

    public void SaveCollection(IEnumerable<string> collection, string propertyTypeName, int indexStart = 0)
    {
      SaveCollection(collection, propertyTypeName, _ctxResolver.Get(), indexStart);
    }

    public void SaveCollection(IEnumerable<string> collection, string propertyTypeName, AWICCRootContainer context,
      int indexStart = 0)
    {
      if (string.IsNullOrEmpty(propertyTypeName)) throw new ArgumentNullException(nameof(propertyTypeName));
      if (context == null) throw new ArgumentNullException(nameof(context));
      if (collection == null) throw new ArgumentNullException(nameof(collection));

      // Same replace rule as SaveFlag: the previous collection for this type name is removed in
      // full.
      DeleteProperties(context, propertyTypeName);

      // Rows are numbered consecutively from indexStart in enumeration order. For example, two
      // items with indexStart 1 get No 1 and No 2, which GetCollection uses to restore their
      // order.
      var i = indexStart;
      foreach (var accreditingBody in collection)
      {
        context.PropertySet.Add(new Property
        {
          No = i++,
          Type = propertyTypeName,
          Value = accreditingBody
        });
      }
    }

    public IEnumerable<string> GetCollection(string propertyTypeName)
    {
      return GetCollection(propertyTypeName, _ctxResolver.Get());
    }

    public IEnumerable<string> GetCollection(string propertyTypeName, AWICCRootContainer context)
    {
      if (string.IsNullOrEmpty(propertyTypeName)) throw new ArgumentNullException(nameof(propertyTypeName));
      if (context == null) throw new ArgumentNullException(nameof(context));

      // Returns a deferred query, so it runs against the container each time it is enumerated. It
      // must therefore be enumerated while the container is still usable.
      return context.PropertySet
        .Where(property => property.Type == propertyTypeName)
        .OrderBy(property => property.No)
        .Select(property => property.Value);
    }

    private static void DeleteProperties(AWICCRootContainer ctx, string propertyTypeName)
    {
      // The matching rows are found by a query on the set and all are marked for removal; they
      // leave the file at the next SaveChanges.
      ctx.PropertySet.RemoveRange(ctx.PropertySet.Where(x => x.Type == propertyTypeName));
    }
  }
}
