/*
 * Load states of a document page, with NotLoaded at zero as default.
 */
namespace PhoneBook.Core.BusinessLayer.Model.Documents;

public enum DocumentPageLoadState
{
	NotLoaded,
	Loading,
	Loaded,
	Failed,
}
