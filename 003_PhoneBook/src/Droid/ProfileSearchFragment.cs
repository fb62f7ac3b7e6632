/*
 * A user picker built on the generic UserSearchFragment. Options are stored in the Arguments
 * bundle and read back on each search: quick-list type, blacklist owner id, join-agreement
 * grouping, document context, trustee search, connected-only and for-sending. SearchUsers picks
 * the result source for each query. A typed query goes to the server search. An empty one returns
 * caller-supplied auto users first, then the quick user list, and falls back to an
 * organization-only, name-sorted search. Selecting a disabled document user shows an alert instead
 * of completing. The adapter calls back through IDataSource to mark auto users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Microsoft.AppCenter.Crashes;
using PhoneBook.Core;
using PhoneBook.Core.AppParameters;
using PhoneBook.Core.BusinessLayer.Model;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using static PhoneBook.Core.FeaturesList;
using PhoneBook.Core.Service.Models;
using PhoneBook.Droid.Utility;
using Utility.Logger;

namespace PhoneBook.Droid
{
    public class ProfileSearchFragment : UserSearchFragment<ProfileSearchAdapter, IUser, IUserSearchReply>, ProfileSearchAdapter.IDataSource
    {
        public ProfileSearchFragment() { }

        /// <summary>
        /// Only non-default options are written, so the getters' fallback values apply to the rest.
        /// Arguments is used here without a null check, unlike in SetSearchTrustees.
        /// </summary>
        protected ProfileSearchFragment(string fromWhomTitle, QuickUserList? quickUserType, string blacklistForUserId,
            bool withJoinAgreementGroup, DocumentContext documentContext) : base(fromWhomTitle)
        {
            if (quickUserType != null)
                Arguments.PutInt(QuickUserTypeArgKey, (int)quickUserType);

            if (!string.IsNullOrEmpty(blacklistForUserId))
                Arguments.PutString(BlacklistForUserIdArgKey, blacklistForUserId);

            if (withJoinAgreementGroup)
                Arguments.PutBoolean(WithJoinAgreementGroupArgKey, true);

            // Stored as a string and parsed back with DocumentContext.FromString in the
            // documentContext property.
            if (documentContext != null)
                Arguments.PutString(DocumentContextArgKey, documentContext.ToString());
        }

        private const string QuickUserTypeArgKey = "quickUserType";
        private const string BlacklistForUserIdArgKey = "blacklistForUserId";
        private const string WithJoinAgreementGroupArgKey = "withJoinAgreementGroup";
        private const string DocumentContextArgKey = "documentContextArg";
        private const string OnlyConnectedArgKey = "onlyConnected";
        private const string SearchTrusteesArgKey = "searchTrustees";
        private const string ForSendingArgKey = "forSending";

        public static ProfileSearchFragment NewInstance(string fromWhomTitle, QuickUserList? quickUserType,
            string blacklistForUserId = null, bool withJoinAgreementGroup = false,
            DocumentContext documentContext = null)
        {
            return new ProfileSearchFragment(fromWhomTitle, quickUserType, blacklistForUserId,
                withJoinAgreementGroup, documentContext);
        }

        /// <summary>
        /// Rebuilt from Arguments on every read rather than cached, so it reflects the bundle's
        /// current content.
        /// </summary>
        private DocumentContext documentContext
        {
            get
            {
                var value = Arguments?.GetString(DocumentContextArgKey);
                return DocumentContext.FromString(value);
            }
        }

        private bool SearchTrustees => Arguments?.GetBoolean(SearchTrusteesArgKey) ?? false;
        protected override string LogTag => "ProfileSearchFragment";

        protected override bool IsBottomSheet => false;

        protected override View OnCreateContentView(LayoutInflater inflater)
        {
            var rootView = base.OnCreateContentView(inflater);
            // The keyboard's Done key moves to the next step only while the next button is
            // visible. Otherwise it does nothing.
            searchPanel.DoneKeyClicked += (s, e) =>
            {
                if (IsNextBtnVisible)
                    GoNext();
            };

            return rootView;
        }

        protected override async Task<IUserSearchReply> SearchUsers(string query, int pageNumber)
        {
            // Built before branching, so the typed-query search and the empty-query fallback share
            // the same options. The blacklist owner id is sent only when the white-list feature is
            // on; otherwise null is passed.
            var searchParams = new SearchUserParams(query, pageNumber).SetWithJoinAgreementGroup(GetWithJoinAgreementGroup())
                .SetBlacklistForUserId(Features.UserWhiteListEnabled ? GetBlacklistForUserId() : null)
                .SetContext(documentContext)
                .SetSearchTrustees(SearchTrustees)
                .SetOnlyConnected(GetOnlyConnected())
                .SetForSending(GetForSending());
            if (string.IsNullOrEmpty(query))
            {
                // Auto users replace any server call for an empty query. They are returned as a
                // single page with More set to false.
                if (autoUsers.Any())
                {
                    return new SearchUser
                    {
                        List = new List<SearchUserListItem>(autoUsers.Select(user => new SearchUserListItem { User = user })),
                        More = false,
                    };
                }
                else
                {
                    var quickUserType = GetQuickUserType();
                    if (quickUserType != null)
                    {
                        var response = await DataManager.Instance.DocumentsSynchronization.QuickUserList(quickUserType.Value, pageNumber,
                            documentContext, SearchTrustees);
                        // An empty quick list falls back to a server search with the same empty
                        // query and page number, restricted to the current organization and sorted
                        // by name.
                        if (!response.Users.Any())
                        {
                            searchParams.SetOnlyCurrentOrg(true)
                                .SetSortType(SearchUserSortType.Name);
                            return await DataManager.Instance.DocumentsSynchronization.SearchUser(searchParams);
                        }
                        else
                            return response;
                    }
                    else
                    {
                        // No quick-list type means an empty query yields an empty, final result
                        // without contacting the server.
                        return new SearchUser
                        {
                            List = new List<SearchUserListItem>(),
                            More = false,
                        };
                    }
                }
            }
            else
            {
                return await DataManager.Instance.DocumentsSynchronization.SearchUser(searchParams);
            }
        }

        protected override ProfileSearchAdapter CreateAdapter()
        {
            return new ProfileSearchAdapter(this);
        }

        protected override void OnUserSelected(IUser user)
        {
            // A disabled DocumentUser is not passed on. An alert built from string resources is
            // shown instead. Every other IUser, including an enabled DocumentUser, goes to the
            // base selection.
            if (user is DocumentUser docUser && docUser.Disabled)
            {
                var dialog = new AlertDialogFragment(GetText(Resource.String.alert_failed_title),
                    GetText(Resource.String.blacklisted_profile_selected), GetText(Resource.String.action_ok));
                (Activity as BaseFragmentActivity)?.ShowDialogFragment(dialog, "alertDialog");
            }
            else
            {
                base.OnUserSelected(user);
            }
        }

        private QuickUserList? GetQuickUserType()
        {
            if (Arguments == null)
                return null;

            // -1 marks a missing key, because GetInt returns the supplied default when the key is
            // absent. For example, a bundle without quickUserType gives -1, so the method returns
            // null.
            int quickUserType = Arguments.GetInt(QuickUserTypeArgKey, -1);
            if (quickUserType == -1)
                return null;

            return (QuickUserList)quickUserType;
        }

        private string GetBlacklistForUserId() => Arguments?.GetString(BlacklistForUserIdArgKey, null);

        private bool GetWithJoinAgreementGroup() => Arguments?.GetBoolean(WithJoinAgreementGroupArgKey) ?? false;

        /// <summary>
        /// These two default to true when the key or the whole bundle is missing. Join-agreement
        /// and trustee search default to false.
        /// </summary>
        private bool GetOnlyConnected() => Arguments?.GetBoolean(OnlyConnectedArgKey, true) ?? true;

        private bool GetForSending() => Arguments?.GetBoolean(ForSendingArgKey, true) ?? true;

        /// <summary>
        /// Takes effect on the next SearchUsers call, which reads the flag from Arguments.
        /// </summary>
        public void SetOnlyConnected(bool onlyConnected)
        {
            Arguments.PutBoolean(OnlyConnectedArgKey, onlyConnected);
        }

        public void SetForSending(bool forSending)
        {
            Arguments.PutBoolean(ForSendingArgKey, forSending);
        }

        private readonly List<DocumentUser> autoUsers = new List<DocumentUser>();
        /// <summary>
        /// Replaces the previous list rather than appending. The items are copied into the field at
        /// call time.
        /// </summary>
        public void SetAutoUsers(IEnumerable<DocumentUser> autoUsers)
        {
            this.autoUsers.Clear();
            this.autoUsers.AddRange(autoUsers);
        }

        public void SetSearchTrustees(bool searchTrustees)
        {
            // Creates the bundle when none exists, so this setter works even before any Arguments
            // were attached.
            if (Arguments == null)
                Arguments = new Bundle();

            Arguments.PutBoolean(SearchTrusteesArgKey, searchTrustees);
        }

        /// <summary>
        /// Checks membership in the current auto-user list using default equality.
        /// </summary>
        bool ProfileSearchAdapter.IDataSource.IsAutoUser(IUser user) => autoUsers.Contains(user);

        public string SuggestedName { get; set; }
    }
}
