/*
 * Holds the example's branch data in memory, filled by binding configuration, and answers both the
 * repository and the default-branch queries from it. Absent data gets no fallback. An unknown
 * branch id in Versions raises KeyNotFoundException, and a device with no matching record makes
 * First raise InvalidOperationException. Only a missing user is soft, giving null.
 */
using Sellerix.Storage.Branching.Interfaces;

/// <summary>
/// The caller's part: branch data held in memory, bound from the settings file's Branches section.
/// </summary>
public class BranchStore : IStorageBranchRepositoryService, IDefaultBranchResolver
{
    public int DefaultBranchId { get; set; }
    public Dictionary<int, int> Versions { get; set; } = new();
    /// <summary>
    /// A user listed with a null value and a user not listed both make FindBranchIdAsync return
    /// null.
    /// </summary>
    public Dictionary<long, int?> Users { get; set; } = new();
    public List<DeviceRecord> Devices { get; set; } = new();

    public Task<int> ResolveAsync(CancellationToken cancellationToken) => Task.FromResult(DefaultBranchId);

    public Task<int> GetBranchVersionAsync(int branchId, CancellationToken cancellationToken) =>
        Task.FromResult(Versions[branchId]);

    public Task<int> GetUserDeviceBranchVersionAsync(int branchId, long userId, Guid deviceToken, CancellationToken cancellationToken) =>
        Task.FromResult(Devices.First(d => d.BranchId == branchId && d.UserId == userId && d.DeviceToken == deviceToken).Version);

    public Task<int?> FindBranchIdAsync(long userId, CancellationToken cancellationToken) =>
        Task.FromResult(Users.GetValueOrDefault(userId));
}

public class DeviceRecord
{
    public int BranchId { get; set; }
    public long UserId { get; set; }
    public Guid DeviceToken { get; set; }
    public int Version { get; set; }
}
