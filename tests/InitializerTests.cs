/*
 * Checks the storage and branching initializers against a fixed in-memory store whose values make
 * each result traceable. Most tests run two initializers. The first writes into one shared
 * StorageContext, and the second is read as a context itself. The cache-key test binds options
 * from an in-memory collection and validates them.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Configuration;
using Sellerix.Storage.Branching.Implementation;
using Sellerix.Storage.Branching.Interfaces;
using Sellerix.Storage.Interfaces;
using Xunit;

namespace Sellerix.Storage.Branching.Tests;

public class InitializerTests
{
    /// <summary>
    /// The caller's part: branch 7 is the default, each branch's version is ten times its id,
    /// player 5 is on branch 8, and player 5's device on branch 8 is at version 81.
    /// </summary>
    private class BranchStore : IStorageBranchRepositoryService, IDefaultBranchResolver
    {
        /// <summary>
        /// A new token is made once per run, so only this exact value matches, and any other token
        /// gives version 0.
        /// </summary>
        public static readonly Guid Device = Guid.NewGuid();
        public Task<int> ResolveAsync(CancellationToken ct) => Task.FromResult(7);
        public Task<int> GetBranchVersionAsync(int branchId, CancellationToken ct) => Task.FromResult(branchId * 10);
        public Task<int> GetUserDeviceBranchVersionAsync(int branchId, long userId, Guid deviceToken, CancellationToken ct) =>
            Task.FromResult(branchId == 8 && userId == 5 && deviceToken == Device ? 81 : 0);
        /// <summary>
        /// Every user other than 5 gets null, which both user initializers are expected to report
        /// as an error naming the user.
        /// </summary>
        public Task<int?> FindBranchIdAsync(long userId, CancellationToken ct) => Task.FromResult(userId == 5 ? 8 : (int?)null);
    }

    private readonly BranchStore _store = new();
    private readonly StorageContext _context = new();
    private readonly CancellationToken _ct = CancellationToken.None;

    /// <summary>
    /// Within a test, every initializer built here writes into the same _context. xUnit creates a
    /// new class instance, and so a new context, for each test.
    /// </summary>
    private StorageContextInitializer ContextInitializer() => new(_store, _context, _store);

    private static void AssertBranch(IStorageContext context, int branchId, int branchVersion)
    {
        Assert.Equal(branchId, context.BranchId);
        Assert.Equal(branchVersion, context.BranchVersion);
    }

    [Fact]
    public void CacheKeyOptions_BindFromSectionName_AndRequireEachKey()
    {
        // The keys carry the section prefix, so they are found only if SectionName matches that
        // prefix.
        var keys = new Dictionary<string, string>
        {
            ["StorageBranchCacheKeyConfigs:StorageBranchKey"] = "branch",
            ["StorageBranchCacheKeyConfigs:StorageBranchVersionKey"] = "version",
            ["StorageBranchCacheKeyConfigs:StorageUserDeviceTokenKey"] = "device",
        };
        List<ValidationResult> Validate()
        {
            var options = new StorageBranchCacheKeyConfigs();
            new ConfigurationBuilder().AddInMemoryCollection(keys).Build().GetSection(options.SectionName).Bind(options);
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(options, new ValidationContext(options), results, true);
            return results;
        }

        Assert.Empty(Validate());
        keys.Remove("StorageBranchCacheKeyConfigs:StorageBranchVersionKey");
        // With one key removed, exactly that property must fail, with a Required message naming
        // it.
        Assert.Equal("The 'StorageBranchVersionKey' is required.", Assert.Single(Validate()).ErrorMessage);
    }

    [Fact]
    public async Task GivenBranch_ReadsItsVersion()
    {
        // Assert.Same demands that the injected instance is returned and filled. Branch 3 gives
        // version 30.
        Assert.Same(_context, await ContextInitializer().InitAsync(3, _ct));
        AssertBranch(_context, 3, 30);

        var branching = new StorageBranchingContextInitializer(_store);
        await branching.InitAsync(4, _ct);
        AssertBranch(branching, 4, 40);
    }

    [Fact]
    public async Task DefaultBranch_IsResolvedThenItsVersionRead()
    {
        await ContextInitializer().InitAsync(_ct);
        AssertBranch(_context, 7, 70);

        var branching = new StorageBranchingContextDefaultInitializer(_store, _store);
        await branching.InitAsync(_ct);
        AssertBranch(branching, 7, 70);
    }

    [Fact]
    public async Task PlayerBranch_IsFound_OrTheUserIdIsNamed()
    {
        // The L suffix picks the user overload. Without it, 5 would be read as branch 5 with
        // version 50.
        await ContextInitializer().InitAsync(5L, _ct);
        AssertBranch(_context, 8, 80);
        // ThrowsAsync<Exception> requires the exact Exception type, not a derived one, and its
        // message must contain User=6.
        var error = await Assert.ThrowsAsync<Exception>(() => ContextInitializer().InitAsync(6L, _ct));
        Assert.Contains("User=6", error.Message);

        var branching = new StorageBranchingContextUserInitializer(_store);
        await branching.InitAsync(5L, _ct);
        AssertBranch(branching, 8, 80);
        error = await Assert.ThrowsAsync<Exception>(() => branching.InitAsync(6L, _ct));
        Assert.Contains("User=6", error.Message);
    }

    [Fact]
    public async Task PlayerDevice_VersionComesFromTheDeviceRecord()
    {
        var branching = new StorageBranchingContextUserInitializer(_store);
        // The expected 81 differs from branch 8's own version of 80, which shows that the device
        // record supplies the version.
        await branching.InitAsync(8, 5L, BranchStore.Device, _ct);
        AssertBranch(branching, 8, 81);
    }
}
