/*
 * Chains two filters into one: Invoke runs source on the input and passes its result to
 * destination. A pipe built with the parameterless constructor throws on every Invoke.
 */
using System;

namespace DesignPatterns.PipesAndFilters
{
    public class Pipe<TIn, TCommon, TOut> : IFilter<TIn, TOut>
    {
        private IFilter<TIn, TCommon> source;
        private IFilter<TCommon, TOut> destination;

        public Pipe(IFilter<TIn, TCommon> source, IFilter<TCommon, TOut> destination)
        {
            this.source = source;
            this.destination = destination;
        }

        public Pipe() : this(null, null) { }

        public virtual TOut Invoke(TIn data)
        {
            if (source == null || destination == null)
                throw new Exception("The pipe is not proper initialized, needs both source & destination.");

            // Source runs first; for example, a parse filter followed by a squaring filter turns
            // "3" into 9.
            return destination.Invoke(source.Invoke(data));
        }
    }
}
