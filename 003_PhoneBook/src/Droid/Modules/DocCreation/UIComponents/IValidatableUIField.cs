/*
 * A field that can show or clear a validation error.
 */
namespace PhoneBook.Droid.Modules.DocCreation.UIComponents;

public interface IValidatableUIField
{
	void ShowError(string error);
	void ClearError();
}
