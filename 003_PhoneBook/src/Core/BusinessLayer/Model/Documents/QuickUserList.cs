/*
 * Kinds of quick user list, resolution executors or CSDR members, read as JSON strings with
 * Unknown as the zero default.
 */
using System.Runtime.Serialization;
using System.Web;
using Newtonsoft.Json;
using PhoneBook.Core.BusinessLayer.Extensions;

namespace PhoneBook.Core.BusinessLayer.Model.Documents;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum QuickUserList
{
	Unknown,
	[EnumMember(Value = "RESOLUTION_EXECUTOR")]
	ResolutionExecutor,
	[EnumMember(Value = "CSDR_MEMBER")] CsdrMember,
}
