/*
 * Resolves the default branch and returns the context it filled.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Branching.Interfaces;

public interface IStorageContextDefaultInitializer
{
    Task<IStorageContext> InitAsync(CancellationToken cancellationToken);
}
