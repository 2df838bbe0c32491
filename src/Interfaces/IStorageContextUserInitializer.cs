/*
 * Returns a context filled from the branch found for a player.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Branching.Interfaces;

public interface IStorageContextUserInitializer
{
    Task<IStorageContext> InitAsync(long userId, CancellationToken cancellationToken);
}
