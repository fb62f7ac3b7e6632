/*
 * Indexed file list for document creation with remove and reorder by index, each returning a bool.
 */
using PhoneBook.Droid.Modules.DocCreation.Models;

namespace PhoneBook.Droid.Modules.DocCreation.Content.Files;

public interface IFilesSource
{
	bool ShowHeaders { get; }
	int NumberOfFiles { get; }
	FileModel GetFile(int index);
	bool RemoveFile(int index);
	bool MoveFile(int from, int to);
	void MakeFirstFileSelected();
}
