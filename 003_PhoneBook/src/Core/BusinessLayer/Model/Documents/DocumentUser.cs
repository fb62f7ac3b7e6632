/*
 * A user as exchanged with the server, usable wherever IUser is expected. It carries two GraphQL
 * fragment texts for requesting users and maps the server fields by JsonProperty. It derives
 * Identifier, Name and OrgName from those fields, and offers a deep copy plus a JSON round trip
 * through ToString and FromString.
 */
using Utility.Logger;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class DocumentUser : IUser
    {
        /// <summary>
        /// Both fragment strings declare the name ShortUserFragment, so a query spreading
        /// ...ShortUserFragment can take either text; this one leaves out trustees.
        /// </summary>
        public static readonly string ShortUserFragment = @"
fragment ShortUserFragment on User {
    id
    shortName
    fullName
    organization {
        id
        name
    }
}";

        /// <summary>
        /// Adds each trustee's id, names and organization name to the fields selected by the plain
        /// fragment.
        /// </summary>
        public static readonly string ShortUserWithTrusteesFragment = @"
fragment ShortUserFragment on User {
    id
    shortName
    fullName
    organization {
        id
        name
    }
    trustees {
        id
        shortName
        fullName
        organization {
            name
        }
    }
}";

        [JsonProperty("id")]
        public string ServerId { get; set; }

        [JsonProperty("shortName")]
        public string ShortName { get; set; }

        [JsonProperty("fullName")]
        public string FullName { get; set; }
        
        [JsonProperty("post")]
        public string Post { get; set; }

        [JsonProperty("photoUrl")]
        public string PhotoUrl { get; set; }

        [JsonProperty("originalPhotoUrl")]
        public string OriginalPhotoUrl { get; set; }

        [JsonProperty("organization")]
        public Organization Organization { get; set; }

        [JsonProperty("department")]
        public DocumentOrgStructure Department { get; set; }

        [JsonProperty("trustees")]
        public List<DocumentUser> Trustees { get; set; }

        /// <summary>
        /// Local only, never written to or read from JSON; SearchUserListItem.Disabled writes
        /// through to it.
        /// </summary>
        [JsonIgnore]
        public bool Disabled { get; set; }

        [JsonIgnore]
        public string Identifier => ServerId;

        /// <summary>
        /// Falls back to ShortName only when FullName is null; an empty FullName is kept as is.
        /// </summary>
        [JsonIgnore]
        public string Name => FullName ?? ShortName;

        [JsonIgnore]
        public string OrgName => Organization?.Name;

        IUser IUser.DeepCopy()
        {
            return DeepCopy();
        }

        /// <summary>
        /// Organization and Department are copied through their own DeepCopy; Trustees and Disabled
        /// are not carried over and stay null and false in the copy.
        /// </summary>
        public DocumentUser DeepCopy()
        {
            DocumentUser copy = new DocumentUser
            {
                ServerId = ServerId,
                ShortName = ShortName,
                FullName = FullName,
                Post = Post,
                PhotoUrl = PhotoUrl,
                OriginalPhotoUrl = OriginalPhotoUrl,
                Organization = Organization?.DeepCopy(),
                Department = Department?.DeepCopy()
            };
            return copy;
        }
        
        /// <summary>
        /// Serializes every property not marked JsonIgnore, Trustees included, in the form
        /// FromString reads back.
        /// </summary>
        public string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
            
        /// <summary>
        /// Returns null for null or empty input and for JSON that fails to parse, logging the
        /// exception in the latter case.
        /// </summary>
        public static DocumentUser FromString(string str)
        {
            try
            {
                if (string.IsNullOrEmpty(str))
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<DocumentUser>(str);
            }
            catch (System.Exception e)
            {
                LogManager.LogError(nameof(DocumentUser), e.ToString());
                return null;
            }
        }
    }
}
