/*
 * Fills one shared StorageContext with a branch id and that branch's version, choosing the branch
 * in one of three ways: given directly, resolved as a default, or looked up for a user. The
 * default and user overloads only find the branch id and then call the int overload, which fetches
 * the version and calls Init. Each call overwrites the same injected context and returns it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Branching.Implementation
{
    public class StorageContextInitializer : IStorageContextInitializer, IStorageContextDefaultInitializer, IStorageContextUserInitializer
    {
        protected readonly StorageContext StorageContext;
        private readonly IStorageBranchRepositoryService _storageRepositoryService;
        private readonly IDefaultBranchResolver _defaultBranchResolver;

        public StorageContextInitializer(IStorageBranchRepositoryService storageRepositoryService, StorageContext storageContext, IDefaultBranchResolver defaultBranchResolver)
        {
            _storageRepositoryService = storageRepositoryService;
            StorageContext = storageContext;
            _defaultBranchResolver = defaultBranchResolver;
        }

        /// <summary>
        /// Fetches the version before Init so both values are written in one step; the returned
        /// object is the injected context itself, not a new instance.
        /// </summary>
        public async Task<IStorageContext> InitAsync(int branchId, CancellationToken cancellationToken)
        {
            var branchVersion = await _storageRepositoryService.GetBranchVersionAsync(branchId, cancellationToken);

            StorageContext.Init(branchId, branchVersion);

            return StorageContext;
        }

        public async Task<IStorageContext> InitAsync(CancellationToken cancellationToken)
        {
            var branchId = await _defaultBranchResolver.ResolveAsync(cancellationToken);
            return await InitAsync(branchId, cancellationToken);
        }

        public async Task<IStorageContext> InitAsync(long userId, CancellationToken cancellationToken)
        {
            var branchId = await GetUserBranchOrThrowException(userId, cancellationToken);
            return await InitAsync(branchId, cancellationToken);
        }


        /// <summary>
        /// Turns a missing user branch into an exception, so the user overload never reaches Init
        /// without a branch id.
        /// </summary>
        private async Task<int> GetUserBranchOrThrowException(long userId, CancellationToken cancellationToken)
        {
            var userBranchId = await _storageRepositoryService.FindBranchIdAsync(userId, cancellationToken);

            if (userBranchId == null)
            {
                throw new Exception($"StorageContextUserInitializer - Branch for User={userId} not found.");
            }

            return userBranchId.Value;
        }
    }
}
