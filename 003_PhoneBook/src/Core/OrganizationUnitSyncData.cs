/*
 * One batch of organization unit sync data from JSON: a sync key, server ids of removed units, the
 * units to store, and a More flag.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PhoneBook.Core
{
    public class OrganizationUnitSyncData
    {
        [JsonProperty("sync_key")]
        public string SyncKey { get; set; }

        [JsonProperty("deleted_ids")]
        public List<string> DeletedIds { get; set; }

        [JsonProperty(PropertyName= "units")]
        public List<OrganizationUnit> Units { get; set; }

        [JsonProperty(PropertyName = "more")]
        public bool More { get; set; }
    }
}
