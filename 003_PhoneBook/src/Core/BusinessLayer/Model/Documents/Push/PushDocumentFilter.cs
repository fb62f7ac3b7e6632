/*
 * Push filter choices ALL, NONE and URGENT as JSON strings; Unknown is zero.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Push;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum PushDocumentFilter
{
	Unknown,
	[EnumMember(Value = "ALL")] All,
	[EnumMember(Value = "NONE")] None,
	[EnumMember(Value = "URGENT")] Urgent,
}
