/*
 * Joins two filters into a Pipe that feeds the first filter's output into the second.
 */
namespace DesignPatterns.PipesAndFilters
{
    public static class FilterExtensions
    {
        public static IFilter<TIn, TOut> Join<TIn, TCommon, TOut>(this IFilter<TIn, TCommon> source, IFilter<TCommon, TOut> filter)
        {
            return new Pipe<TIn, TCommon, TOut>(source, filter);
        }
    }
}
