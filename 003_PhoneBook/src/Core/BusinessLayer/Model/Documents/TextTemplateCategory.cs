/*
 * Template categories with no EnumMember strings; UNKNOWN is zero.
 */
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum TextTemplateCategory
{
	UNKNOWN,
	COMMON,
	PERSONAL
}
