/*
 * Maps one input to one output; the in/out variance widens which types a filter can substitute
 * for.
 */
namespace DesignPatterns.PipesAndFilters
{
    public interface IFilter<in TIn, out TOut>
    {
        TOut Invoke(TIn data);
    }
}
