using Android.Views;
using Xunit;

namespace PhoneBook.Tests;

/// <summary>
/// The documents tab's jobs through the app's screens: a folder, a document's card and page, its
/// linked document.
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
}
