/*
 * Registers equipment providers and builds one closed MediatR query handler registration per
 * equipment type. Install registers the open IEquipmentProvider<> as a singleton. It then calls
 * RegisterGetEquipmentQueryHandler, which asks GetAllTypesImplementingOpenGenericType for the
 * concrete classes in the handler's assembly that fit the handler's type parameter. For each of
 * those classes it closes both the handler and its IRequestHandler service with reflection and
 * registers the pair as transient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.Equipment.Queries;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment;
using PRIRONOR.Certificates.Shared.Infrastructure.Equipment.Impl;

namespace PRIRONOR.Certificates.Shared.Windsor.Installers
{
    public class EquipmentInstaller : IWindsorInstaller
    {
        /// <inheritdoc />
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // For an open generic singleton, Windsor keeps one EquipmentProvider instance per
            // closed type argument.
            container.Register(
                Component.For(typeof(IEquipmentProvider<>))
                .ImplementedBy(typeof(EquipmentProvider<>))
                .LifestyleSingleton());

            RegisterGetEquipmentQueryHandler(container);
        }

        /// <summary>
        ///     Register concrete generic query handler for IRequestHandler<GetEquipmentQuery<T>, Result<IReadOnlyCollection<T>, IValidationState>> open generic type.
        /// </summary>
        /// <param name="container">
        ///     The container.
        /// </param>
        private static void RegisterGetEquipmentQueryHandler(IWindsorContainer container)
        {
            var requestType = typeof(IRequestHandler<,>);
            var concreteType = typeof(GetEquipmentQueryHandler<>);

            // ToList forces the iterator to run, so the open type check and the assembly scan
            // throw here, at install time, rather than later.
            foreach (var equipment in GetAllTypesImplementingOpenGenericType(concreteType).ToList())
            {
                var responseType = typeof(IReadOnlyCollection<>).MakeGenericType(equipment);
                var validationResultType = typeof(IValidationState);

                // For an equipment type E this builds IRequestHandler<GetEquipmentQuery<E>,
                // Result<IReadOnlyCollection<E>, IValidationState>>, and
                // GetEquipmentQueryHandler<E> is registered for it.
                var closedService = requestType.MakeGenericType(
                    typeof(GetEquipmentQuery<>).MakeGenericType(equipment),
                    typeof(CSharpFunctionalExtensions.Result<,>).MakeGenericType(responseType, validationResultType));

                var component = concreteType.MakeGenericType(equipment);

                container.Register(
                    Component.For(closedService)
                    .ImplementedBy(component)
                        .LifestyleTransient());
            }
        }

        private static IEnumerable<Type> GetAllTypesImplementingOpenGenericType(Type openGenericType)
        {
            if (!openGenericType.IsGenericTypeDefinition)
            {
                throw new InvalidOperationException($"Parameter {openGenericType} must be open (e.g. IRequestHandler<>)");
            }

            // For a generic parameter, BaseType is its class constraint, so a type qualifies when
            // it is a concrete class assignable to that constraint.
            var typeParameter = openGenericType.GetGenericArguments()[0].BaseType;
            var types = from t in openGenericType.Assembly.GetTypes()
                        where !t.IsInterface && !t.IsAbstract && typeParameter.IsAssignableFrom(t)
                        select t;

            foreach (var type in types)
            {
                yield return type;
            }
        }
    }
}
