/*
 * Urgency levels regular, urgent and immediate sit at ordinals one to three after Unknown, each
 * paired with its JSON string.
 */
using System.Runtime.Serialization;
using System.Web;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Extensions;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrListUrgencyEnum
{
	Unknown,
	[EnumMember(Value = "REGULAR")] Regular,
	[EnumMember(Value = "URGENT")] Urgent,
	[EnumMember(Value = "IMMEDIATE")] Immediate, // Особо срочно
}
