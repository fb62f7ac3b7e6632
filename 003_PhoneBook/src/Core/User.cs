/*
 * User row in the user table that also serves as IUser. JSON keys and columns differ for three
 * fields: group_name feeds org_name, original_photo_url feeds original_pic, and photo_url feeds
 * pic. The two picture sync states are local only, excluded from JSON and carrying a default of 0.
 */
using Newtonsoft.Json;
using SQLite;
using Utility;

namespace PhoneBook.Core
{
    [Table("user")]
    public class User : ServerObject, IUser
    {

        [JsonProperty("fio"), Column("fio")]
        public string Fio { get; set; }

        [Column("short_name")]
        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("group_name"), Column("org_name")]
        public string OrgName { get; set; }

        [JsonProperty("original_photo_url")]
        [Column("original_pic")]
        public string OriginalPic { get; set; }

        [JsonProperty("photo_url")]
        [Column("pic")]
        public string Pic { get; set; }

        [JsonProperty("group_id"), Column("group_id")]
        public string GroupId { get; set; }

        [JsonIgnore]
        [Column("pic_sync_state"), DefaultNumber(0)]
        public SyncState PicSyncState { get; set; }

        [JsonIgnore]
        [Column("original_pic_sync_state"), DefaultNumber(0)]
        public SyncState OriginalPicSyncState { get; set; }

        /// <summary>
        /// For IUser, identity is the server id.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string Identifier => ServerId;

        /// <summary>
        /// A null Fio falls back to ShortName, while an empty Fio is kept as is.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string Name => Fio ?? ShortName;

        /// <summary>
        /// Copies Id, ServerId and the properties declared here into a new User. All of them are
        /// strings, ints or enums, so the copy shares no mutable state.
        /// </summary>
        public IUser DeepCopy()
        {
            return new User
            {
                Id = Id,
                ServerId = ServerId,
                Fio = Fio,
                ShortName = ShortName,
                OrgName = OrgName,
                OriginalPic = OriginalPic,
                Pic = Pic,
                GroupId = GroupId,
                PicSyncState = PicSyncState,
                OriginalPicSyncState = OriginalPicSyncState,
            };
        }
    }
}
