/*
 * Runs a command-line demo of the branching initializers against the JSON settings file named by
 * the first argument. It first binds and validates the cache-key options, printing each failure
 * and exiting with 1 if any fail. It then binds the Branches section into a BranchStore. The
 * second argument picks which pair of initializers runs, and each result is printed as a branch id
 * and version. Any exception inside the command, including one from a missing or unparsable
 * argument, is printed by its message and also gives exit code 1.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Configuration;
using Sellerix.Storage.Branching.Implementation;
using Sellerix.Storage.Interfaces;

var configuration = new ConfigurationBuilder().AddJsonFile(Path.GetFullPath(args[0])).Build();

var keys = new StorageBranchCacheKeyConfigs();
configuration.GetSection(keys.SectionName).Bind(keys);
var errors = new List<ValidationResult>();
// Passing true checks every validation attribute on the properties, not only the Required ones.
if (!Validator.TryValidateObject(keys, new ValidationContext(keys), errors, true))
{
    errors.ForEach(error => Console.WriteLine(error.ErrorMessage));
    return 1;
}
Console.WriteLine($"StorageBranchKey={keys.StorageBranchKey}");
Console.WriteLine($"StorageBranchVersionKey={keys.StorageBranchVersionKey}");
Console.WriteLine($"StorageUserDeviceTokenKey={keys.StorageUserDeviceTokenKey}");

var store = configuration.GetSection("Branches").Get<BranchStore>();
var ct = CancellationToken.None;
var storageContext = new StorageContext();
// The one BranchStore instance fills both store positions because it implements both the
// repository and the default-resolver interfaces.
var contextInitializer = new StorageContextInitializer(store, storageContext, store);
var userInitializer = new StorageBranchingContextUserInitializer(store);

// The branching initializers are themselves IStorageContext, so they print directly, while
// StorageContextInitializer's result is read from storageContext.
void Print(string name, IStorageContext context) =>
    Console.WriteLine($"{name}: BranchId={context.BranchId} BranchVersion={context.BranchVersion}");

try
{
    switch (args[1])
    {
        case "default":
            await contextInitializer.InitAsync(ct);
            Print(nameof(StorageContextInitializer), storageContext);
            var defaultInitializer = new StorageBranchingContextDefaultInitializer(store, store);
            await defaultInitializer.InitAsync(ct);
            Print(nameof(StorageBranchingContextDefaultInitializer), defaultInitializer);
            break;
        case "branch":
            await contextInitializer.InitAsync(int.Parse(args[2]), ct);
            Print(nameof(StorageContextInitializer), storageContext);
            var branchInitializer = new StorageBranchingContextInitializer(store);
            await branchInitializer.InitAsync(int.Parse(args[2]), ct);
            Print(nameof(StorageBranchingContextInitializer), branchInitializer);
            break;
        case "user":
            // long.Parse selects the user overload; an int argument would resolve to the branch
            // overload instead.
            await contextInitializer.InitAsync(long.Parse(args[2]), ct);
            Print(nameof(StorageContextInitializer), storageContext);
            await userInitializer.InitAsync(long.Parse(args[2]), ct);
            Print(nameof(StorageBranchingContextUserInitializer), userInitializer);
            break;
        case "device":
            // Only the branching user initializer takes a device token, so this case never touches
            // the shared storageContext.
            await userInitializer.InitAsync(int.Parse(args[2]), long.Parse(args[3]), Guid.Parse(args[4]), ct);
            Print(nameof(StorageBranchingContextUserInitializer), userInitializer);
            break;
        default:
            Console.WriteLine("Commands: default | branch <branchId> | user <userId> | device <branchId> <userId> <deviceToken>");
            return 1;
    }
}
catch (Exception exception)
{
    Console.WriteLine(exception.Message);
    return 1;
}
return 0;
