/*
 * Stores flags enums and string collections as ordered, typed property rows and reads them back.
 * Each operation has one overload that uses the resolver's container and one that takes an
 * explicit AWICCRootContainer.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
  public interface IPropertyService
  {
    /// <summary>
    /// In PropertyService, saving replaces all existing properties of the same type name, and
    /// indexStart sets the No value given to the first new row.
    /// </summary>
    void SaveFlag<TEnum>(TEnum enumValue, string propertyTypeName, int indexStart = 0,
      bool includeZero = false) where TEnum : Enum;

    void SaveFlag<TEnum>(TEnum enumValue, string propertyTypeName, AWICCRootContainer context, int indexStart = 0,
      bool includeZero = false) where TEnum : Enum;

    TEnum ReadFlag<TEnum>(string propertyTypeName) where TEnum : Enum;
    TEnum ReadFlag<TEnum>(string propertyTypeName, AWICCRootContainer context) where TEnum : Enum;
    void SaveCollection(IEnumerable<string> collection, string propertyTypeName, int indexStart = 0);
    void SaveCollection(IEnumerable<string> collection, string propertyTypeName, AWICCRootContainer context, int indexStart = 0);
    IEnumerable<string> GetCollection(string propertyTypeName);
    IEnumerable<string> GetCollection(string propertyTypeName, AWICCRootContainer context);
  }
}
