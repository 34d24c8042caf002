/*
 * Record key pairing a customer id with a types hash; equality compares both.
 */
namespace NorreRo.CommonUi.Services.Screens.SelectWeighingDevices;

internal record WeighingDevicesCacheKey(string CustomerId, int TypesHashCode);
