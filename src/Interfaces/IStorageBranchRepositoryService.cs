namespace Sellerix.Storage.Branching.Interfaces;

/// <summary>
/// Branch data store; the library's caller hands in its implementation.
/// </summary>
public interface IStorageBranchRepositoryService
{
    Task<int> GetBranchVersionAsync(int branchId, CancellationToken cancellationToken);

    Task<int> GetUserDeviceBranchVersionAsync(int branchId, long userId, Guid deviceToken, CancellationToken cancellationToken);

    /// <summary>
    /// Null when the player has no branch.
    /// </summary>
    Task<int?> FindBranchIdAsync(long userId, CancellationToken cancellationToken);
}
