/*
 * Scanned image list with selection mode, per-index selection and moving.
 */
namespace PhoneBook.Droid.Modules.DocumentScanner;

public interface IDataSource
{
	int ImagesCount { get; }

	bool IsSelectionMode { get; }

	ImageModel GetImage(int index);

	bool IsSelected(int index);

	bool Move(int from, int to);
}
