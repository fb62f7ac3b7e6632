/*
 * Recurrence periods from day to year in growing length at ordinals one to five, each with a
 * Russian label and an upper-case JSON string; Unknown is zero.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum RecurrentControlPeriodType
{
	Unknown,
	[Description("День")] [EnumMember(Value = "DAY")] Day,
	[Description("Неделя")] [EnumMember(Value = "WEEK")] Week,
	[Description("Месяц")] [EnumMember(Value = "MONTH")] Month,
	[Description("Квартал")] [EnumMember(Value = "QUARTER")] Quarter,
	[Description("Год")] [EnumMember(Value = "YEAR")] Year,
}
