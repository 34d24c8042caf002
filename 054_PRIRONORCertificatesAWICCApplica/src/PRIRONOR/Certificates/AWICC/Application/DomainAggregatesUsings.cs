// The handlers name these domain types without importing their namespaces (the dynamic test
// aggregates, the summary repositories, the MID candidates); the types stand in the namespaces
// that the infrastructure and the screens import.
global using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
global using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
global using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Contracts;
global using PRIRONOR.Certificates.AWICC.Domain.Context.MID.Candidates;
