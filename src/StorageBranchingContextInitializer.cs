/*
 * Holds the branch id and version that make up the storage context. They are set either directly
 * through Init or through InitAsync, which first fetches the version for a given branch from the
 * repository service.
 */
using System.Runtime.CompilerServices;
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Branching.Implementation;

public class StorageBranchingContextInitializer : IStorageBranchingContextInitializer, IStorageContext
{
    private readonly IStorageBranchRepositoryService _storageRepositoryService;
    /// <summary>
    /// Both properties stay 0 until Init runs, whether called directly or from InitAsync.
    /// </summary>
    public int BranchId { get; private set; }
    public int BranchVersion { get; private set; }

    public StorageBranchingContextInitializer(IStorageBranchRepositoryService storageRepositoryService)
    {
        _storageRepositoryService = storageRepositoryService;
    }

    /// <summary>
    /// Sets the id and version together so they always come from the same call.
    /// </summary>
    public void Init(int branchId, int branchVersion)
    {
        BranchId = branchId;
        BranchVersion = branchVersion;
    }
    
    public async Task InitAsync(int branchId, CancellationToken cancellationToken)
    {
        var branchVersion = await _storageRepositoryService.GetBranchVersionAsync(branchId, cancellationToken);
        Init(branchId, branchVersion);
    }
}
