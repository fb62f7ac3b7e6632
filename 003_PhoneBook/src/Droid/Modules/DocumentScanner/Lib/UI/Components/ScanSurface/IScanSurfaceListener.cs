/*
 * Scan surface callbacks: saved picture path, progress show and hide, and errors.
 */
using System;

namespace PhoneBook.Droid.Modules.DocumentScanner.Lib.UI.Components.ScanSurface;

public interface IScanSurfaceListener
{
	void ScanSurfacePictureTaken(string savedPath);
	void ScanSurfaceShowProgress();
	void ScanSurfaceHideProgress();
	void OnError(Exception ex);
}
