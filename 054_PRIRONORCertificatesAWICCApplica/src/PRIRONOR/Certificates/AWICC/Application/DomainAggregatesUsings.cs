// The handlers name the dynamic test aggregates beside their repositories' namespaces only;
// the aggregates stand in their Aggregates namespaces, as the infrastructure and screens name them.
global using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicEccentricity.Aggregates;
global using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicReproducibility.Aggregates;
