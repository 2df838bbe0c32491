/*
 * Takes a branch with a known version, or reads the version.
 */
namespace Sellerix.Storage.Branching.Interfaces;

public interface IStorageBranchingContextInitializer
{
    void Init(int branchId, int branchVersion);

    Task InitAsync(int branchId, CancellationToken cancellationToken);
}
