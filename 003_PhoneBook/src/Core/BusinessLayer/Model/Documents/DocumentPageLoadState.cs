namespace PhoneBook.Core.BusinessLayer.Model.Documents;

/// <summary>
/// Local UI state only; it has no JSON converter, so it is not read from server data.
/// </summary>
public enum DocumentPageLoadState
{
	None,
	Loading,
	Loaded,
	Failed,
}
