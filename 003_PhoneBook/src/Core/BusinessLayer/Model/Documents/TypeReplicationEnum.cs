using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// Unknown is first so unexpected replication types do not read as Primary.
/// </summary>
[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum TypeReplicationEnum
{
	Unknown,
	[EnumMember(Value = "PRIMARY")] Primary, // Первичная
	[EnumMember(Value = "REPEATED")] Repeated, // Повторная
	[EnumMember(Value = "MULTIPLE")] Multiple, // Многоадресная
}
