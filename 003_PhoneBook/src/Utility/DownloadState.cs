/*
 * Download progress states, NotLoaded at zero to OldData.
 */
namespace Utility;

public enum DownloadState
{
	NotLoaded,
	DownloadingNow,
	Downloaded,
	DownloadError,
	OldData
}
