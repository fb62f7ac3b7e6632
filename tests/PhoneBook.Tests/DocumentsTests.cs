using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// The documents tab's jobs through the app's screens: a folder, a document's card and page, a
/// decision on it, a search, its linked document.
/// </summary>
[Collection("Device")]
public class DocumentsTests
{
	/// <summary>From the main screen: folder "На рассмотрение", then its document Вх-125/24.</summary>
	static void OpenDocument(SignedInApp app)
	{
		app.Until(() => app.Device.Find("На рассмотрение") != null);
		app.Device.Tap("На рассмотрение");
		app.Until(() => app.Device.Find("Вх-125/24 от 05.11.2024") != null);
		app.Device.Tap("Вх-125/24 от 05.11.2024");
		app.Until(() => app.Device.Find("№Вх-125/24 от 05.11.2024") != null);
	}

	[StartFact]
	public void FolderOpensTheDocumentWithItsCardAndPage()
	{
		using var app = new SignedInApp("docs-card");
		OpenDocument(app);
		Assert.NotNull(app.Device.Find("№ Вх-125/24"));
		Assert.NotNull(app.Device.Find("Организовать инвентаризацию и доложить"));
		app.Until(() => app.Device.Find("pageView") != null);
		// The page's recognized text, its line as the page's layout places it.
		app.Device.Tap("Текст");
		app.Until(() => app.Device.Find("Прошу провести инвен") != null);

		// The card's chevron opens its data.
		var header = (ViewGroup)app.Device.Find("№Вх-125/24 от 05.11.2024").Parent;
		app.Device.Tap(header.GetChildAt(2));
		Assert.NotNull(app.Device.Find("О проведении инвентаризации основных средств"));
	}

	[StartFact]
	public void LinkedDocumentOpensFromTheCard()
	{
		using var app = new SignedInApp("docs-linked");
		OpenDocument(app);
		app.Device.Tap("ВН-12/24");
		app.Until(() => app.Device.Find("от 28.10.2024") != null);
		app.Device.Tap("ВН-12/24");
		app.Until(() => app.Device.Find("№ ВН-12/24") != null);
		Assert.NotNull(app.Device.Find("Связанные документы"));
	}

	[StartFact]
	public void ApprovalOnTheDocumentScreenIsOnTheServer()
	{
		using var app = new SignedInApp("docs-decision", "ivanov");
		app.Until(() => app.Device.Find("На согласование") != null);
		app.Device.Tap("На согласование");
		app.Until(() => app.Device.Find("Исх-77/24 от 12.11.2024") != null);
		app.Device.Tap("Исх-77/24 от 12.11.2024");
		app.Until(() => app.Device.Find("Подпись файла") != null);

		// The decision panel opens; its action opens the approval dialog.
		app.Device.Tap("Подпись файла");
		app.Device.Tap("Согласовать");
		app.Until(() => app.Device.Find("Принять") != null);
		app.Device.Tap("Принять");
		app.Until(() => app.Device.Find("Документ согласован") != null);

		var member = app.Data["documents"].Single(x => (string)x["id"] == "doc2")["csdrList"]["groups"][0]["members"][0];
		Assert.Equal("AGREED", (string)member["status"]);
		// The reply's action: the app goes on to the folder's next document.
		app.Until(() => app.Device.Find("№ Исх-77/24") == null);
	}

	[StartFact]
	public void TransferOfRightsListsItsUsersAndTheirDocuments()
	{
		using var app = new SignedInApp("docs-transfer");
		app.Until(() => app.Device.Find("Передача прав") != null);
		app.Device.Tap("Передача прав");
		app.Until(() => app.Device.Find("Сидоров") != null);
		app.Device.Tap("Сидоров");
		app.Until(() => app.Device.Find("Исх-77/24 от 12.11.2024") != null);
	}

	[StartFact]
	public void SearchInTheFolderFindsTheDocument()
	{
		using var app = new SignedInApp("docs-search");
		app.Until(() => app.Device.Find("На рассмотрение") != null);
		app.Device.Tap("На рассмотрение");
		app.Until(() => app.Device.Find("@ic_loupe") != null);
		app.Device.Tap("@ic_loupe");
		app.Device.Type("searchbar_edittext", "инвентаризац");
		Assert.Null(app.Device.Find("Вх-125/24 от 05.11.2024"));

		// The keyboard's Done runs the search.
		((TextView)app.Device.Find("searchbar_edittext")).OnEditorAction(ImeAction.Done);
		app.Until(() => app.Device.Find("Вх-125/24 от 05.11.2024") != null);
	}
}
