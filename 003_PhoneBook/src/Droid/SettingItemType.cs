/*
 * Kinds of rows in a settings list, Title to Multiline.
 */
namespace PhoneBook.Droid;

public enum SettingItemType
{
	Title,
	Profile,
	Button,
	Spinner,
	Radio,
	Gap,
	SectionSeparator,
	Separator,
	SectionButton,
	Switch,
	Cert,
	Multiline,
}
