/*
 * A step in document creation: back and action button state, async validation, and the next
 * fragment to show.
 */
using System.Threading.Tasks;
using AndroidX.Fragment.App;

namespace PhoneBook.Droid.Modules.DocCreation.Content
{
	public interface IContentFragment
	{
		bool IsLast { get; }
		bool CanBack { get; }
		bool ActionButtonEnabled { get; }
		string ActionButtonText { get; }
		Task<bool> ValidateData();
		Fragment GetNextFragment();
		void OnFragmentSet();
		void UpdateFragmentData();
	}
}
