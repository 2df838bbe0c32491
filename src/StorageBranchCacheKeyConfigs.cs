/*
 * Holds three required key names read from the configuration section named by SectionKey; the
 * Required attributes make validation fail when any key is absent.
 */
using System.ComponentModel.DataAnnotations;
using Sellerix.Configuration.Interfaces;

namespace Sellerix.Storage.Branching.Implementation
{
    public class StorageBranchCacheKeyConfigs : IConfigurationModel
    {
        public const string SectionKey = "StorageBranchCacheKeyConfigs";

        /// <summary>
        /// Exposes the constant through the instance, so SectionName and SectionKey always match.
        /// </summary>
        public string SectionName => SectionKey;

        [Required(ErrorMessage = "The 'StorageBranchKey' is required.")]
        public string StorageBranchKey { get; set; }

        [Required(ErrorMessage = "The 'StorageBranchVersionKey' is required.")]
        public string StorageBranchVersionKey { get; set; }

        [Required(ErrorMessage = "The 'StorageUserDeviceTokenKey' is required.")]
        public string StorageUserDeviceTokenKey { get; set; }
    }
}
