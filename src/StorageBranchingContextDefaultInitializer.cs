/*
 * Sets up the storage branching context for the default branch: a resolver supplies the branch id,
 * and the inherited initializer looks up that branch's version and stores both values.
 */
using Sellerix.Storage.Branching.Interfaces;

namespace Sellerix.Storage.Branching.Implementation;

public class StorageBranchingContextDefaultInitializer : StorageBranchingContextInitializer, IStorageBranchingContextDefaultInitializer
{
    private readonly IDefaultBranchResolver _defaultBranchResolver;

    public StorageBranchingContextDefaultInitializer(
        IDefaultBranchResolver defaultBranchResolver,
        IStorageBranchRepositoryService storageRepositoryService
        ) : base(storageRepositoryService)
    {
        _defaultBranchResolver = defaultBranchResolver;
    }

    public async Task InitAsync(CancellationToken cancellationToken)
    {
        // The resolved id goes to the base InitAsync(int, ...), which fetches the version and
        // calls Init.
        var defaultBranchId = await _defaultBranchResolver.ResolveAsync(cancellationToken);
        await InitAsync(defaultBranchId, cancellationToken);
    }
}
