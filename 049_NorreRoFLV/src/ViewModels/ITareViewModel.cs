/*
 * Describes what a tare-entry screen binds to: an editable applied weight and indication, each
 * with bounds, step interval and display format, plus a nullable delta, a derived nullable tare
 * error and result, and a not-applicable toggle. TareType says whether the tare is entered
 * manually or is preset.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels
{
public interface ITareViewModel
{
string Title { get; }

PRIRONOR.Certificates.Common.Utils.TranslationDictionary Translations { get; }

double WeightApplied { get; set; }

double WeightAppliedInterval { get; }

bool IsEditingEnabled { get; }

double WeightAppliedMax { get; }

double WeightAppliedMin { get; }

string Unit { get; }

double Mpe { get; }

string MpeFormat { get; }

bool DeltaVisible { get; }

double Indication { get; set; }

double IndicationMin { get; }

double IndicationInterval { get; }

string IndicationFormat { get; }

double IndicationIncrement { get; }
double IndicationDecrement { get; }

double? Delta { get; set; }

double DeltaInterval { get; }

string DeltaFormat { get; }

double DeltaMinimum { get; }

double? TareError { get; }

string TareErrorFormat { get; }

IndicationResult? Result { get; }

bool NaChecked { get; set; }

TareType TareType { get; }
}

public enum TareType
{
Manual,

Preset
}
}
