namespace Sellerix.Storage.Branching.Interfaces;

/// <summary>
/// Gives the default branch id; the library's caller hands in its implementation.
/// </summary>
public interface IDefaultBranchResolver
{
    Task<int> ResolveAsync(CancellationToken cancellationToken);
}
