/*
 * A test load: its Load and Cmv values, fixed once set through init, and the IDs of the weights
 * used.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common; 

using System;
using System.Collections.ObjectModel;

[Serializable]
public class TestLoad {

    #region Collections

    public Collection<WeightId> UsedWeightIds { get; init; } = new();

    #endregion

    #region Complex Properties

    public DecimalDisplay Load { get; init; }
    public DecimalDisplay Cmv { get; init; }

    #endregion

}
