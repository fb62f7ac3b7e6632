/*
 * Models a text template read from JSON with id, category, parent id, title and text;
 * TextTemplateCategory resolves through the static import of IOrganizationTree.
 */
using Newtonsoft.Json;
using static PhoneBook.Domain.Requests.QueryService.Models.Input.IOrganizationTree;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;
public class TextTemplate
{
   
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("category")]
    public TextTemplateCategory Category { get; set; }
    [JsonProperty("parentId")]
    public string ParentId { get; set; }
    [JsonProperty("title")]
    public string Title { get; set; }
    [JsonProperty("text")]
    public string Text { get; set; }
}
