namespace Sellerix.Storage.Interfaces;

/// <summary>
/// The branch and its version that storage reads and writes go to.
/// </summary>
public interface IStorageContext
{
    int BranchId { get; }
    int BranchVersion { get; }
}
