/*
 * User search sort order as JSON strings; zero and so the default is Default.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum SearchUserSortType
{
	[EnumMember(Value = "DEFAULT")] Default,
	[EnumMember(Value = "NAME")] Name,
}
