/*
 * Gets a dialog context from the resolver and, when SuppressDialogs is set, marks it suppressed
 * with DefaultResult reset to default(TResult), such as false for bool or null for a reference
 * type; otherwise the resolver's context is returned untouched.
 */
using System;

namespace NorreRo.Engine.Services
{
    public class DialogContextFactory : IDialogContextFactory
    {
        private readonly IDialogContextResolver _contextResolver;

        public bool SuppressDialogs { get; set; }
        
        public DialogContextFactory(IDialogContextResolver contextResolver)
        {
            _contextResolver = contextResolver ?? throw new ArgumentNullException(nameof(contextResolver));
        }

        public IDialogContext<TResult> CreateOrGetContext<TResult>()
        {
            var res = _contextResolver.CreateContext<TResult>();
            if (SuppressDialogs)
            {
                res.SuppressDialog = SuppressDialogs;
                res.DefaultResult = default;
            }

            return res;
        }
    }
}
