/*
 * Error logging hook taking a tag, a message and format args.
 */
namespace Utility;

public interface IApkUpdaterCallback
{
	void OnLogError(string tag, string message, params object[] arg);
}
