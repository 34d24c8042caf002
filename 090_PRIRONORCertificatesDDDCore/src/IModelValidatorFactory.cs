/*
 * Declares creation of validators for one type or a type pair, either all of them as a list or one
 * by context name. Each arity has a Release method.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.DDD.Core
{
    public interface IModelValidatorFactory
    {
        IList<IModelValidator<T1>> CreateAllValidators<T1>();

        IModelValidator<T1> CreateValidator<T1>(string contextName);

        void ReleaseValidator<T1>(IModelValidator<T1> validator);


        IList<IModelValidator<T1, T2>> CreateAllValidators<T1, T2>();

        IModelValidator<T1, T2> CreateValidator<T1, T2>(string contextName);

        void ReleaseValidator<T1, T2>(IModelValidator<T1, T2> validator);
    }
}
