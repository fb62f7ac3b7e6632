
/*
 * Collects the options for a paged user search. The constructor takes the query text and page
 * number. Every other option starts at its type's default (false, null or the enum's default
 * value) and changes through a Set* method. Each Set* method assigns one property and returns the
 * same instance, so calls chain, as in new SearchUserParams(text,
 * 1).SetIsFired(true).SetSortType(sort). Because a setter changes the instance itself, a shared
 * instance altered in one chain is altered for every holder.
 */
namespace PhoneBook.Core.BusinessLayer.Model.Documents
{
    public class SearchUserParams
    {
        public string Query { get; set; }
        public int PageNumber { get; set; }
        public bool IsFired { get; set; }
        public bool WithJoinAgreementGroup { get; set; }
        public string BlacklistForUserId { get; set; }
        public DocumentContext Context { get; set; }
        public bool SearchTrustees { get; set; }
        public bool OnlyConnected { get; set; }
        public bool OnlyCurrentOrg { get; set; }
        public SearchUserSortType SortType { get; set; }
        public bool ForSending { get; set; }

        /// <summary>
        /// The query and page number are stored as given. Nothing here checks the page range or
        /// whether the query is null or empty.
        /// </summary>
        public SearchUserParams(string query, int pageNumber)
        {
            Query = query;
            PageNumber = pageNumber;
        }

        public SearchUserParams SetIsFired(bool isFired)
        {
            IsFired = isFired;
            return this;
        }

        public SearchUserParams SetWithJoinAgreementGroup(bool withJoinAgreementGroup)
        {
            WithJoinAgreementGroup = withJoinAgreementGroup;
            return this;
        }

        public SearchUserParams SetBlacklistForUserId(string blacklistForUserId)
        {
            BlacklistForUserId = blacklistForUserId;
            return this;
        }

        public SearchUserParams SetContext(DocumentContext context)
        {
            Context = context;
            return this;
        }

        public SearchUserParams SetSearchTrustees(bool searchTrustees)
        {
            SearchTrustees = searchTrustees;
            return this;
        }

        public SearchUserParams SetOnlyConnected(bool onlyConnected)
        {
            OnlyConnected = onlyConnected;
            return this;
        }

        public SearchUserParams SetOnlyCurrentOrg(bool onlyCurrentOrg)
        {
            OnlyCurrentOrg = onlyCurrentOrg;
            return this;
        }

        public SearchUserParams SetSortType(SearchUserSortType sortType)
        {
            SortType = sortType;
            return this;
        }

        public SearchUserParams SetForSending(bool forSending)
        {
            ForSending = forSending;
            return this;
        }
    }
}
