/*
 * Template types, RESOLUTION at zero and EXEC at one.
 */
namespace PhoneBook.Core.BusinessLayer.Model.Documents;

public enum TextTemplateType
{
	RESOLUTION,
	EXEC
}
