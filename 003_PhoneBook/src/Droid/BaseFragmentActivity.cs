/*
 * Hosts one swappable fragment in a container and shows alert dialogs for the activities that
 * derive from it. Every fragment and dialog operation goes through a static FragmentManager
 * reference that OnCreate and OnResume point at this activity's SupportFragmentManager.
 * SetFragment swaps the container content under a single tag, can push to the back stack, runs the
 * transaction at once and then calls the subclass's UpdateUI. PopToRootFrag and the Alert
 * overloads rely on the same manager and tag.
 */
using System;
using Android.OS;
using AndroidX.Fragment.App;
using PhoneBook.Core.Logging;
using PhoneBook.Droid.Ui.ViewModels;
using PhoneBook.Droid.Ui.ViewModels.Base;
using PhoneBook.Domain.Types;
using AndroidX.Core.View;

namespace PhoneBook.Droid {
	public abstract class BaseFragmentActivity : BaseActivity {
		/// <summary>
		/// A single tag is reused for whatever occupies the container, so GetCurrentFragment and
		/// PopFragment find the visible fragment by this tag alone.
		/// </summary>
		private const string currentFragmentTag = "currentFragment";
		protected const string alertDialogTag = "alertDialog";

        /// <summary>
        /// Static, so it is shared by all derived activity instances and holds the manager of
        /// whichever one was most recently created or resumed.
        /// </summary>
        protected static FragmentManager relevantLinkToFragmentManager;

		protected abstract int FragmentContainerId {get; }

        protected override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);

            UpdateRelevantLinkToFragmentManager();
        }

        protected override void OnResume() {
            base.OnResume();

            UpdateRelevantLinkToFragmentManager();
        }

        protected abstract void UpdateUI();

        protected Fragment GetCurrentFragment() {
			return relevantLinkToFragmentManager.FindFragmentByTag(currentFragmentTag);
		}

		private void SetFragment(Fragment fragment, bool needAddToBackStack, Android.Views.View sharedElement) {
			// Posted to the UI thread, so callers on background threads can navigate.
			RunOnUiThread(() => {
				FragmentTransaction t = relevantLinkToFragmentManager.BeginTransaction();

				t.Replace(FragmentContainerId, fragment, currentFragmentTag);

				if (sharedElement != null) {
					string transitionName = ViewCompat.GetTransitionName(sharedElement);
					t.AddSharedElement(sharedElement, transitionName);
				}

				// AddFragment passes true, so Back returns to the replaced fragment;
				// ReplaceFragment passes false, so the replaced fragment is not restorable.
				if (needAddToBackStack) {
					t.AddToBackStack(null);
				}
				
				t.Commit();

				// Runs the commit now instead of later, so the new fragment is attached before
				// UpdateUI reads state.
				relevantLinkToFragmentManager.ExecutePendingTransactions();

				UpdateUI();
			});
		}

        private void UpdateRelevantLinkToFragmentManager()
        {
            relevantLinkToFragmentManager = SupportFragmentManager;
        }

        public void PopToRootFrag() {
            var fragMan = relevantLinkToFragmentManager;
            // Pops synchronously one entry at a time until empty, leaving the fragment that was
            // shown before the first AddFragment.
            while (fragMan.BackStackEntryCount > 0)
                fragMan.PopBackStackImmediate();

            UpdateUI();
        }

        public void ReplaceFragment(Fragment frag, Android.Views.View sharedElement = null) {
			SetFragment(frag, false, sharedElement);
		}
		
		public void AddFragment(Fragment frag, Android.Views.View sharedElement = null) {
			SetFragment(frag, true, sharedElement);
		}

		public void PopFragment(Fragment frag) {
			// Acts only when the given fragment is the currently tagged one, so a fragment that is
			// no longer shown cannot pop another.
			if (frag == GetCurrentFragment()) {
				OnBackPressed();
			}
		}

		public void ShowDialogFragment(DialogFragment dialogFragment, string tag = alertDialogTag) {
            dialogFragment.Show(relevantLinkToFragmentManager, tag);
            // Runs the show now, so a following HideDialogFragment with the same tag can find it.
            relevantLinkToFragmentManager.ExecutePendingTransactions();
        }

        public void Alert(string title, string message, string okBtnText, bool cancelable = true, Action okBtnAction = null)
        {
            var alertDialogFragment = new AlertDialogFragment(title, message, okBtnText, okBtnAction) { Cancelable = cancelable };
            ShowDialogFragment(alertDialogFragment, alertDialogTag);
        }

        public void Alert(string title, string mes, string positiveBtn, string negativeBtn, Action positiveAction, Action negativeAction, bool cancelable = true)
        {
            var alertDialogFragment = new AlertDialogFragment(title, mes, positiveBtn, negativeBtn, positiveAction, negativeAction);
            alertDialogFragment.Cancelable = cancelable;
            ShowDialogFragment(alertDialogFragment, alertDialogTag);
        }

        public void Alert(string title, string cancelBtnText, Action cancelBtnAction, string[] items, EventHandler<Android.Content.DialogClickEventArgs> itemsSelected)
        {
            var alertDialogFragment = new AlertDialogFragment(title, cancelBtnText, cancelBtnAction, items, itemsSelected) { Cancelable = true };
            ShowDialogFragment(alertDialogFragment, alertDialogTag);
        }

        public void Alert(string title, string mes, string positiveBtn, string negativeBtn, string neutralBtn, Action positiveAction, Action negativeAction, Action neutralAction, bool cancelable = true)
        {
            var alertDialogFragment = new AlertDialogFragment(title, mes, positiveBtn, positiveAction, negativeBtn, negativeAction, neutralBtn, neutralAction);
            alertDialogFragment.Cancelable = cancelable;
            ShowDialogFragment(alertDialogFragment, alertDialogTag);
        }

        public void Alert(int titleId, int mesId, int positiveBtnId, int negativeBtnId, Action positiveAction, Action negativeAction, bool cancelable = true)
        {
            // A resource id of 0 becomes null; for example, negativeBtnId 0 passes a null negative
            // button text to the string overload.
            Alert(titleId == 0 ? null : GetString(titleId), mesId == 0 ? null : GetString(mesId),
                positiveBtnId == 0 ? null : GetString(positiveBtnId), negativeBtnId == 0 ? null : GetString(negativeBtnId),
                positiveAction, negativeAction, cancelable);
        }

        /// <summary>
        /// Returns true only when a DialogFragment with this tag was found and dismissed; a missing
        /// tag or a non-dialog fragment gives false.
        /// </summary>
        public bool HideDialogFragment(string tag = alertDialogTag) {
			DialogFragment frag = relevantLinkToFragmentManager.FindFragmentByTag(tag) as DialogFragment;
			if (frag != null) {
				frag.Dismiss();
				relevantLinkToFragmentManager.ExecutePendingTransactions();
				return true;
			}
			return false;
		}

		public void RequestUIUpdate() {
			UpdateUI();
		}
	}
}
