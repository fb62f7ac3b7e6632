/*
 * Document categories, each pairing a Russian display Description with an upper-case EnumMember
 * string, so one member links the label shown to users with the value exchanged as JSON through
 * DefaultUnknownStringEnumConverter. Unknown comes first and has neither attribute, so it is the
 * zero default and has no display text.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum DocumentCategory
{
	Unknown,
	[Description("Входящий")] [EnumMember(Value = "INCOMING")] Incoming,
	[Description("Исходящий")] [EnumMember(Value = "OUTGOING")] Outgoing,
	[Description("Входящий ОГ")] [EnumMember(Value = "INCOMING_LETTER")] IncomingLetter,
	[Description("Исходящий ОГ")] [EnumMember(Value = "OUTGOING_LETTER")] OutgoingLetter,
	[Description("Внутренний")] [EnumMember(Value = "INTERNAL")] Internal,
	[Description("ОРД")] [EnumMember(Value = "ORG_ADMINISTRATIVE")] OrgAdministrative,
	[Description("Согласование")] [EnumMember(Value = "CONSIDERATION")] Consideration,
	/// <summary>
	/// From here member names take an underscore form such as Category_PRD, while the JSON strings
	/// keep the same upper-case style as above.
	/// </summary>
	[Description("Проекты РД")] [EnumMember(Value = "CATEGORY_PRD")] Category_PRD,
	[Description("Входящие судебные дела")] [EnumMember(Value = "INCOMING_SD")] Incoming_SD,
	[Description("Исходящие судебные дела")] [EnumMember(Value = "OUTGOING_SD")] Outgoing_SD,

	/// <summary>
	/// Attributes stacked over several lines act the same as the one-line form the other members
	/// use.
	/// </summary>
	[Description("Организационно-распорядительные документы")]
	[EnumMember(Value = "CATEGORY_ORD")]
	Category_ORD,

	[Description("Договоры")] [EnumMember(Value = "CONTRACTS")] Contracts,
	[Description("Входящие обращения ПОС")] [EnumMember(Value = "INCOMING_POS")] Incoming_POS,
	[Description("Исходящие обращения ПОС")] [EnumMember(Value = "OUTGOING_POS")] Outgoing_POS,
	/// <summary>
	/// SEC_INCOMING_LETTER shares its prefix with SEC below, yet the two are separate categories
	/// with separate strings.
	/// </summary>
	[Description("Вх. обр. ГЭН")] [EnumMember(Value = "SEC_INCOMING_LETTER")] SecIncomingLetter,
	[Description("ГЭН")] [EnumMember(Value = "SEC")] SEC,
	[Description("Протокол")] [EnumMember(Value = "PROTOCOL")] Protocol,
	[Description("Доступная среда")] [EnumMember(Value = "ACCESSIBLE_ENVIRONMENT")] AccessibleEnvironment,
	[Description("Входящий законопроект")] [EnumMember(Value = "INCOMING_BILL")] IncomingBill,
	[Description("Исходящий законопроект")] [EnumMember(Value = "OUTGOING_BILL")] OutgoingBill,
	[Description("ЦСИАК")] [EnumMember(Value = "CSIAC")] CSIAC,
	[Description("Недропользование")] [EnumMember(Value = "SUBSOIL_USE")] SubsoilUse,
	[Description("МФЦ")] [EnumMember(Value = "MFC")] MFC,
}
