/*
 * File kinds with fixed values 0 to 8; Other is 0.
 */
namespace PhoneBook.Core.Utility;

public enum FileType
{
	Other = 0,
	Audio = 1,
	Image = 2,
	Pdf = 3,
	Presentation = 4,
	Table = 5,
	Text = 6,
	Word = 7,
	Archive = 8
}
