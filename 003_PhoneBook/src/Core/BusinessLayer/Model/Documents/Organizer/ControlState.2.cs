/*
 * On or off control state as ON and OFF strings; zero means Unknown.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;

[JsonConverter(typeof(DefaultUnknownStringEnumConverter))]
public enum ControlState
{
	Unknown,
	[EnumMember(Value = "OFF")] Off,
	[EnumMember(Value = "ON")] On,
}
