/*
 * Extension methods that add validation to a Windsor container's MediatR pipeline. One registers
 * it as an open-generic request pre-processor and the other as an open-generic pipeline behavior,
 * each as a singleton.
 */
using System;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using MediatR;
using MediatR.Pipeline;
using PRIRONOR.Certificates.DDD.Core.Application.Validation;

namespace PRIRONOR.Certificates.DDD.Core.Windsor
{
	public static class InstallationExtensions
	{
        public static IWindsorContainer InstallValidationPreprocessor(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // The preprocessor only runs through MediatR's RequestPreProcessorBehavior, which
            // MediatRInstaller registers.
            return container.Register(
                Component.For(typeof(IRequestPreProcessor<>))
                    .LifestyleSingleton()
                    .ImplementedBy(typeof(ValidationPreprocessor<>))
                );
        }

        public static IWindsorContainer InstallValidationBehavior(this IWindsorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // Returns the container so calls can be chained.
            return container.Register(
                Component.For(typeof(IPipelineBehavior<,>))
                    .LifestyleSingleton()
                    .ImplementedBy(typeof(ValidationBehavior<,>))
                );
        }
    }
}
