/*
 * Playback callbacks from DefaultSoundViewPlayer: prepared, pause, play, completion, and progress
 * with duration and current timestamp as longs.
 */
namespace PhoneBook.Droid.Utility;

public interface ISoundViewPlayerListener
{
	void OnPrepared(DefaultSoundViewPlayer player);

	void OnPause(DefaultSoundViewPlayer player);

	void OnPlay(DefaultSoundViewPlayer player);

	void OnDurationProgress(DefaultSoundViewPlayer player, long duration, long currentTimestamp);

	void OnComplete(DefaultSoundViewPlayer player);
}
