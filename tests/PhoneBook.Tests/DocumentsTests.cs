using Android.Views;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// The documents tab's jobs through the app's screens: a folder, a document's card and page, a
/// decision on it (with a text template), an earlier version of its approval list, a search, its
/// linked document.
/// </summary>
[Collection("Device")]
public class DocumentsTests
{
	/// <summary>From the main screen: a folder (by default "На рассмотрение"), then its document's row (Вх-125/24), until the text shown (by default its number).</summary>
	internal static void OpenDocument(SignedInApp app, string folder = "На рассмотрение", string row = "Вх-125/24 от 05.11.2024", string shown = null)
	{
		app.Until(() => app.Device.Find(folder) != null);
		app.Device.Tap(folder);
		app.Until(() => app.Device.Find(row) != null);
		app.Device.Tap(row);
		app.Until(() => app.Device.Find(shown ?? "№" + row) != null);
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
	public void SecureConnectionOpensItsDialog()
	{
		using var app = new SignedInApp("docs-secure-connection");
		app.Until(() => app.Device.Find("titleLabel") != null);
		app.Device.Tap("titleLabel");

		Assert.NotNull(app.Device.Find("fr_secure_connect_description"));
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

	/// <summary>A document without pages shows its file; a tap opens it in the device's viewer.</summary>
	[StartFact]
	public void DocumentsFileOpensFromItsCard()
	{
		using var app = new SignedInApp("docs-file");
		OpenDocument(app, "На согласование", "Исх-77/24 от 12.11.2024");
		app.Until(() => app.Device.Find("Смета.html") != null);
		app.Device.Tap("Смета.html");

		app.Until(() => app.Device.OtherAppIntents.Any(x => x.Action == Android.Content.Intent.ActionView));
		Assert.EndsWith("/Смета.html", app.Device.OtherAppIntents.Last().Data.ToString());
		Assert.Contains("Ремонт кровли", File.ReadAllText(PhoneBook.Core.DataManager.Instance.FilePath("Смета.html")));
	}

	[StartFact]
	public void ApprovalOnTheDocumentScreenIsOnTheServer()
	{
		using var app = new SignedInApp("docs-decision", "ivanov");
		OpenDocument(app, "На согласование", "Исх-77/24 от 12.11.2024");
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

	/// <summary>A new resolution on Вх-125/24 to the users at those items of the list, until it can be sent.</summary>
	static void NewResolution(SignedInApp app, params int[] items)
	{
		OpenDocument(app);
		app.Device.Tap("Подпись файла");
		app.Device.Tap("Создать резолюцию");
		app.Until(() => app.Device.Find("Козлова\nМария Игоревна") != null);
		foreach (var item in items)
			app.Device.Item("recyclerView", item);
		app.Device.Tap("nextButton");
		app.Until(() => app.Device.Find("Отправить") is Android.Widget.Button { Enabled: true });
	}

	/// <summary>A new resolution is the user's; sent with two executors, it shows on the document's card.</summary>
	[StartFact]
	public void ResolutionSentShowsOnTheCard()
	{
		using var app = new SignedInApp("docs-resolution");
		NewResolution(app, 1, 2);
		Assert.NotNull(app.Device.Find("Петрова А. С."));
		// Сидоров's deadline, set in his own editor.
		app.Device.Tap("Сидоров П. А.");
		app.Device.Tap("Месяц");
		app.Device.Tap("doneButton");
		app.Device.Tap("Отправить");
		app.Until(() => app.Device.Find("№ Вх-125/24") == null);

		app.Device.Back();
		app.Device.Back();
		OpenDocument(app);
		app.Until(() => app.Device.Find("Козлова М. И.") != null);
		Assert.NotNull(app.Device.Find("Сидоров П. А."));
		Assert.Matches("\"до \\d\\d\\.\\d\\d\\.\\d{4}\"", app.Device.Screen());
	}

	/// <summary>A new resolution's executor given two weeks has his deadline fourteen days on.</summary>
	[StartFact]
	public void ResolutionExecutorGivenTwoWeeksHasFourteenDays()
	{
		using var app = new SignedInApp("docs-resolution-two-weeks");
		NewResolution(app, 1);
		app.Device.Tap("Сидоров П. А.");
		app.Device.Tap("Две недели");
		app.Device.Tap("doneButton");

		app.Until(() => app.Device.Find($"{DateTime.Today.AddDays(14):dd.MM.yyyy}") != null);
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
		// Only the folders the transfer covers: not the earlier version, which lies in none.
		Assert.Null(app.Device.Find("Исх-77/24 от 05.11.2024"));
	}

	[StartFact]
	public void ExecutionCommentTakesATextTemplate()
	{
		using var app = new SignedInApp("docs-templates");
		OpenDocument(app, "Рассмотренные", "ВН-12/24 от 28.10.2024", "Подпись файла");
		app.Device.Tap("Подпись файла");
		app.Device.Tap("Исполнить");
		app.Until(() => app.Device.Find("@comment_templates") != null);
		app.Device.Tap("@comment_templates");
		app.Until(() => app.Device.Find("Исполнено") != null);
		app.Device.Tap("Исполнено");
		Assert.NotNull(app.Device.Find("Исполнено в полном объёме"));
	}

	[StartFact]
	public void EarlierVersionOfTheApprovalListOpens()
	{
		using var app = new SignedInApp("docs-versions");
		OpenDocument(app, "На согласование", "Исх-77/24 от 12.11.2024", "Версия 1");
		app.Device.Tap("Версия 1");
		app.Until(() => app.Device.Find("№Исх-77/24 от 05.11.2024") != null);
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
		app.Device.Action("searchbar_edittext");
		app.Until(() => app.Device.Find("Вх-125/24 от 05.11.2024") != null);
	}
}
