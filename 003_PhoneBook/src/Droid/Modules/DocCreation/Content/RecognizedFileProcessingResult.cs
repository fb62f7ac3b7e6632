/*
 * Outcome of processing a recognized file: found, none, or error.
 */
namespace PhoneBook.Droid.Modules.DocCreation.Content;

public enum RecognizedFileProcessingResult
{
	DocumentsRecognized,
	NoDocumentsDetected,
	ErrorOccured
}
