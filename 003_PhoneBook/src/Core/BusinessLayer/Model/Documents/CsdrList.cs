/*
 * Models a list read from JSON through Newtonsoft property names: a CsdrList holds versions and
 * groups, each Group holds Members, and a Member carries its user, deadlines, status and decision
 * data. Member also has Parent and Children links that JSON does not fill, and two converters that
 * map a member to the NewCsdrMember and MemberModel shapes.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
  public class CsdrList
  {
    [JsonProperty("isActive")]
    public bool IsActive { get; set; }

    [JsonProperty("initiatorUser")]
    public DocumentUser InitiatorUser { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("startDate")]
    public DateTime? StartDate { get; set; }

    [JsonProperty("memberIdInPreview")]
    public string MemberIdInPreview { get; set; }

    [JsonProperty("versions")]
    public List<Version> Versions { get; set; }

    [JsonProperty("groups")]
    public List<Group> Groups { get; set; }

    [JsonProperty("forwardRestricted")]
    public bool ForwardRestricted { get; set; }
  }

  public class Version
  {
    [JsonProperty("number")]
    public int Number { get; set; }

    [JsonProperty("documentId")]
    public string DocumentId { get; set; }

    [JsonProperty("isLast")]
    public bool IsLast { get; set; }
  }

  public class Group
  {
    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("type")]
    public string Type { get; set; }

    [JsonProperty("isInterdepartmental")]
    public bool IsInterdepartmental { get; set; }

    [JsonProperty("members")]
    public List<Member> Members { get; set; }
  }

  public class Member
  {
    [JsonProperty("id")]
    public string Id { get; set; }

    [JsonProperty("parentId")]
    public string ParentId { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("user")]
    public DocumentUser User { get; set; }

    [JsonProperty("replacementUser")]
    public DocumentUser ReplacementUser { get; set; }

    [JsonProperty("deadlineDay")]
    public int? DeadlineDay { get; set; }

    [JsonProperty("deadlineDate")]
    public DateTime? DeadlineDate { get; set; }

    [JsonProperty("autoExclusion")]
    public bool AutoExclusion { get; set; }

    [JsonProperty("stopControlDate")]
    public DateTime? StopControlDate { get; set; }

    [JsonProperty("status")]
    public CsdrMemberStatus Status { get; set; }

    [JsonProperty("startDate")]
    public DateTime? StartDate { get; set; }

    [JsonProperty("decisionDate")]
    public DateTime? DecisionDate { get; set; }

    [JsonProperty("decisionComment")]
    public string DecisionComment { get; set; }

    [JsonProperty("decisionFileList")]
    public List<DocumentFile> DecisionFiles { get; set; }

    [JsonProperty("decisionRequirement")]
    public CsdrDecisionRequirementEnum DecisionRequirement { get; set; }

    [JsonProperty("isInternal")]
    public bool IsInternal { get; set; }

    [JsonProperty("hasDigitalSign")]
    public bool HasDigitalSign { get; set; }

    [JsonProperty("mandatorySign")]
    public bool MandatorySign { get; set; }

    [JsonProperty("hasOwnSignature")]
    public bool HasOwnSignature { get; set; }

    [JsonProperty("isCompactPresentation")]
    public bool? IsCompactPresentation { get; set; }

    [JsonProperty("actions")]
    public List<DocumentAction> Actions { get; set; }

    /// <summary>
    /// Excluded from JSON, so it stays null after deserialization; only the serialized ParentId
    /// arrives from the server.
    /// </summary>
    [JsonIgnore]
    public Member Parent { get; set; }

    /// <summary>
    /// Starts as an empty list rather than null, so code can add to it or iterate it without a null
    /// check; JSON never fills it.
    /// </summary>
    [JsonIgnore]
    public List<Member> Children { get; set; } = new List<Member>();

    /// <summary>
    /// Builds an input that is always typed as a user member. Id and MemberName come from User and
    /// are null when User is null. DeadlineDate becomes text with a four-digit year, two-digit
    /// month and day, and a 24-hour time to the second, or null when unset. Status, decision data
    /// and flags are not carried over.
    /// </summary>
    public NewCsdrMember ToCsdrMember() => new NewCsdrMember
    {
      Id = User?.Identifier,
      Type = CsdrMemberTypeEnum.User,
      DeadlineDay = DeadlineDay,
      DeadlineDate = DeadlineDate?.ToString("yyyy-MM-dd HH:mm:ss"),
      MemberName = User?.Name
    };

    /// <summary>
    /// Carries only the user and the two deadline fields; User is assigned as is, not copied.
    /// </summary>
    public MemberModel ToMemberModel() => new MemberModel
    {
      User = User,
      DeadlineDate = DeadlineDate,
      DeadlineDay = DeadlineDay,
    };
  }
}
