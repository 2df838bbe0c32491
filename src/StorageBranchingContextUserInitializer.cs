/*
 * Initializes the storage branching context for a user. One path uses the branch the repository
 * finds for that user and takes its version through the base class. The other takes a given branch
 * and looks up the version for that user's device.
 */
using Sellerix.Storage.Branching.Interfaces;

namespace Sellerix.Storage.Branching.Implementation;

public class StorageBranchingContextUserInitializer : StorageBranchingContextInitializer, IStorageBranchingContextUserInitializer
{
    /// <summary>
    /// Kept here because the base field is private; it is the same instance passed to the base
    /// constructor.
    /// </summary>
    private readonly IStorageBranchRepositoryService _storageRepositoryService;

    public StorageBranchingContextUserInitializer(IStorageBranchRepositoryService storageRepositoryService) 
        : base(storageRepositoryService)
    {
        _storageRepositoryService = storageRepositoryService;
    }
    
    public async Task InitAsync(long userId, CancellationToken cancellationToken)
    {
        var branchId = await GetUserBranchOrThrowException(userId, cancellationToken);
        await base.InitAsync(branchId, cancellationToken);
    }

    /// <summary>
    /// Unlike the other overload, the version is keyed by branch, user and device token rather than
    /// by branch alone.
    /// </summary>
    public async Task InitAsync(int branchId, long userId, Guid deviceToken, CancellationToken cancellationToken)
    {
        var branchVersion = await _storageRepositoryService.GetUserDeviceBranchVersionAsync(branchId, userId, deviceToken, cancellationToken);
        Init(branchId, branchVersion);
    }
    
    private async Task<int> GetUserBranchOrThrowException(long userId, CancellationToken cancellationToken)
    {
        var userBranchId = await _storageRepositoryService.FindBranchIdAsync(userId, cancellationToken);
        // A user with no branch raises a plain Exception naming the user id, and nothing is
        // stored.
        if (userBranchId == null)
            throw new Exception($"{nameof(StorageBranchingContextUserInitializer)} - Branch for User={userId} not found.");

        return userBranchId.Value;
    }
}
