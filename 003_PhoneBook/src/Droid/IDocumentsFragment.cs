/*
 * A loaded document list walked by server id: GetNextDocument reports through needToLoadNextDocs
 * whether more must be loaded, while LoadNextDataIfCan and ReloadData refresh the list.
 */
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PhoneBook.Droid;

public interface IDocumentsFragment
{
	List<Document> Documents { get; }

	void SetLastViewedDocument(string documentServerId);

	Task<bool> LoadNextDataIfCan();

	Document GetPreviousDocument(string documentServerId);

	Task ReloadData();

	Document GetNextDocument(string documentServerId, out bool needToLoadNextDocs);

	bool NeedToGoToNextDoc(string currentDocumentServerId);
}
