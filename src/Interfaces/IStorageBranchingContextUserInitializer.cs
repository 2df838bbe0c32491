/*
 * Sets a context from a player's branch, or from a player device's version on a branch.
 */
namespace Sellerix.Storage.Branching.Interfaces;

public interface IStorageBranchingContextUserInitializer
{
    Task InitAsync(long userId, CancellationToken cancellationToken);

    Task InitAsync(int branchId, long userId, Guid deviceToken, CancellationToken cancellationToken);
}
