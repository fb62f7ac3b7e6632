/*
 * Field permissions EDIT or ENABLE as JSON strings, with Unknown as zero default.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum FieldPermissionEnum
{
	Unknown,
	[EnumMember(Value = "EDIT")] Edit,
	[EnumMember(Value = "ENABLE")] Enable,
}
