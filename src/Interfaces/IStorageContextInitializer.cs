/*
 * Returns a context filled for the given branch and its version.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Branching.Interfaces;

public interface IStorageContextInitializer
{
    Task<IStorageContext> InitAsync(int branchId, CancellationToken cancellationToken);
}
