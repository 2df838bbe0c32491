/*
 * Holds the current branch id and version; both stay zero until Init sets them, and only Init can
 * change them.
 */
using Sellerix.Storage.Interfaces;

namespace Sellerix.Storage.Branching.Implementation
{
    public class StorageContext : IStorageContext
    {
       public int BranchId { get; private set; }
       public int BranchVersion { get; private set; }

       public void Init(int branchId, int branchVersion)
       {
           BranchId = branchId;
           BranchVersion = branchVersion;
       }      
    }
}
