/*
 * Binding surface of an accuracy-of-zero entry: an applied weight with bounds and step, the MPE,
 * an editable nullable indication and delta with intervals, formats and increment or decrement
 * steps, and the derived error and result. NaChecked is settable, and IsNaCheckVisible controls
 * whether that option is shown.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.FLV.Models;



namespace NorreRo.FLV.ViewModels.Tests
{
public interface IAccuracyOfZero
{
bool NaChecked { get; set; }
bool IsNaCheckVisible { get; }

string Title { get; }

PRIRONOR.Certificates.Common.Utils.TranslationDictionary Translations { get; }

double WeightAppliedAoz { get; set; }
double WeightAppliedAozInterval { get; }
bool IsEditingEnabled { get; }
double WeightAppliedAozMax { get; }
double WeightAppliedAozMin { get; }

string Unit { get; }

double MpeAoz { get; }
string MpeAozFormat { get; }
bool DeltaVisible { get; }

double? IndicationAoz { get; set; }
double IndicationAozMin { get; }
double IndicationAozInterval { get; }

string IndicationAozFormat { get; }

double IndicationAozIncrement { get; }
double IndicationAozDecrement { get; }

double? DeltaAoz { get; set; }
double DeltaAozInterval { get; }
string DeltaAozFormat { get; }
double DeltaAozMinimum { get; }

double? ErrorAoz { get; }
string ErrorAozFormat { get; }

IndicationResult? ResultAoz { get; }
}
}
