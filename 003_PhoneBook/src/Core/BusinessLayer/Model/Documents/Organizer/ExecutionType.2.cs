/*
 * Execution stages, each paired with a Russian Description label and an upper-case JSON string;
 * Unknown is zero.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum ExecutionType
{
	Unknown,
	[Description("Регистрация")] [EnumMember(Value = "REGISTRATION")] Registration, // Регистрация
	[Description("Согласование проекта поручения")] [EnumMember(Value = "CSDR")] CSDR, // Согласование проекта поручения
	[Description("Направление")] [EnumMember(Value = "FORWARD")] Forward, // Направлен
	[Description("Резолюция")] [EnumMember(Value = "RESOLUTION")] Resolution, // Резолюция
	/// <summary>
	/// The Description here is given as null rather than a label, so reading it returns null.
	/// </summary>
	[Description(null)] [EnumMember(Value = "EXECUTION")] Execution, // Исполнение
}
