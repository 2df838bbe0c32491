/*
 * Sets a context to the default branch and that branch's version.
 */
namespace Sellerix.Storage.Branching.Interfaces;

public interface IStorageBranchingContextDefaultInitializer
{
    Task InitAsync(CancellationToken cancellationToken);
}
