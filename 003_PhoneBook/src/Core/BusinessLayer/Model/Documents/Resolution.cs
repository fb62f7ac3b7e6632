/*
 * Models a resolution with its orders. It can be deep-copied, turned into a ResolutionInput, and
 * linked into a parent and child tree through Parent and Childs, which sit outside JSON. ToInput
 * converts the orders and also regroups them by order group through GetResolutionOrderGroups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
  public class Resolution
  {
    [JsonProperty("id")]
    public string ServerId { get; set; }

    [JsonProperty("number")]
    public string Number { get; set; }

    [JsonProperty("date")]
    public DateTime? Date { get; set; }

    [JsonProperty("type")]
    public ResolutionType Type { get; set; }

    [JsonProperty("authorUser")]
    public DocumentUser Author { get; set; }

    [JsonProperty("behalfUser")]
    public DocumentUser BehalfUser { get; set; }

    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("parentId")]
    public string ParentId { get; set; }

    /// <summary>
    /// Kept nullable as received; IsForMyConsideration reads a missing value as false.
    /// </summary>
    [JsonProperty("isForMyConsideration")]
    public bool? IsForMyConsiderationFromServer { get; set; }

    [JsonIgnore]
    public bool IsForMyConsideration => IsForMyConsiderationFromServer.GetValueOrDefault(false);

    [JsonProperty("hasDigitalSign")]
    public bool HasDigitalSign { get; set; }

    [JsonProperty("orders")]
    public List<ResolutionOrder> Orders { get; set; }

    [JsonProperty("actions")]
    public List<DocumentAction> Actions { get; set; }

    [JsonProperty("permissions")]
    public PermissionsWrapper Permissions { get; set; }

    [JsonProperty("displaySettings")]
    public List<DisplaySetting> DisplaySettings { get; set; }

    /// <summary>
    /// Private, yet still filled from JSON because of its JsonProperty attribute; it is read only
    /// through NumbersOfExecutiveDocuments.
    /// </summary>
    [JsonProperty("executionDocuments")]
    private List<LinkedDocument> ExecutionDocuments { get; set; }

    [JsonIgnore]
    public string NumbersOfExecutiveDocuments
    {
      get
      {
        // Joins numbers with a comma and a space, so "12" and "15" give "12, 15"; a null or empty
        // list gives an empty string.
        if (ExecutionDocuments != null && ExecutionDocuments.Any())
        {
          return string.Join(", ", ExecutionDocuments.Select(x => x.Number));
        }

        return string.Empty;
      }
    }

    public IEnumerable<ResolutionOrderInput> GetResolutionOrderInputs()
    {
      // Lazy: orders are converted only as the sequence is enumerated, and a null Orders yields
      // nothing.
      foreach (var order in Orders ?? Enumerable.Empty<ResolutionOrder>())
      {
        yield return order.ToInput();
      }
    }

    [JsonIgnore]
    public Resolution Parent { get; set; }

    [JsonIgnore]
    public List<Resolution> Childs { get; set; } = new List<Resolution>();

    public Resolution DeepCopy()
    {
      // Users and orders get fresh copies, but Actions, Permissions and DisplaySettings are
      // assigned as is, so the Actions and DisplaySettings lists are shared with the source.
      // ExecutionDocuments, Parent and Childs are not copied, and the copy starts with an empty
      // Childs list.
      var newResolution = new Resolution
      {
        ServerId = this.ServerId,
        Number = this.Number,
        Date = this.Date,
        Type = this.Type,
        Author = this.Author?.DeepCopy(),
        BehalfUser = this.BehalfUser?.DeepCopy(),
        Description = this.Description,
        ParentId = this.ParentId,
        IsForMyConsiderationFromServer = this.IsForMyConsiderationFromServer,
        HasDigitalSign = this.HasDigitalSign,
        Actions = this.Actions,
        Permissions = this.Permissions,
        DisplaySettings = this.DisplaySettings,
      };

      // A null Orders stays null in the copy instead of becoming an empty list.
      if (this.Orders != null)
      {
        newResolution.Orders = new List<ResolutionOrder>();

        foreach (var order in this.Orders)
        {
          newResolution.Orders.Add(order.DeepCopy());
        }
      }

      return newResolution;
    }

    /// <summary>
    /// Enumerates Orders with no null check, here and in GetResolutionOrderGroups, so Orders must
    /// be set. Each grouped order has ToInput called twice: once for Orders and once for its group.
    /// </summary>
    public ResolutionInput ToInput() => new ResolutionInput
    {
      Id = this.ServerId,
      ParentId = this.ParentId,
      Orders = this.Orders.Select(x => x.ToInput()).ToList(),
      OrderGroups = this.GetResolutionOrderGroups(),
      Type = this.Type,
      Number = this.Number,
      AuthorId = this.Author?.Identifier,
      BehalfId = this.BehalfUser?.Identifier
    };

    public List<ResolutionOrderGroupInput> GetResolutionOrderGroups()
    {
      var result = new List<ResolutionOrderGroupInput>();
      // Keeps groups in order of first appearance and skips orders without a group; orders A(g1),
      // B(none), C(g2), D(g1) give g1 holding A and D, then g2 holding C.
      foreach (var order in this.Orders)
      {
        if (order.Group != null)
        {
          var group = result.FirstOrDefault(x => x.ServerId == order.Group.ServerId);
          if (group == null)
          {
            // The group's Number comes from the first order met in that group.
            group = new ResolutionOrderGroupInput
            {
              Number = order.Group.Number,
              ServerId = order.Group.ServerId,
              Orders = new List<ResolutionOrderInput>()
            };
            result.Add(group);
          }

          group.Orders.Add(order.ToInput());
        }
      }
      return result;
    }
  }
}
