using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// Unknown, which is distinct from NONE, is what unrecognised server statuses become; None is a
/// real server value.
/// </summary>
[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum CsdrMemberStatus
{
	Unknown,
	[EnumMember(Value = "NONE")] None, // Неопределено
	[EnumMember(Value = "ON_SIGNING")] OnSigning, // На рассмотрении
	[EnumMember(Value = "AGREED")] Agreed, // Согласовано
	[EnumMember(Value = "DISAGREED")] Disagreed, // Отказано
	[EnumMember(Value = "REDIRECTED")] Redirected, // Перенаправлено
	[EnumMember(Value = "INTERRUPTED")] Interrupted, // Прервано
	[EnumMember(Value = "AWAITING_ACCEPTANCE_FOR_WORK")] AwaitingAcceptanceForWork, // Ожидается принятие в работу
	[EnumMember(Value = "EXCLUDED")]
	Excluded, // Исключено из маршрута
}
