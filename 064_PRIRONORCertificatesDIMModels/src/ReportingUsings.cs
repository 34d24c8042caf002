// The models' report fields carry the attribute that 046's ReportingHandler collects (the DIM final screen names it).
global using CollectDataAttribute = NorreRo.Core.Reporting.CollectDataAttribute;
