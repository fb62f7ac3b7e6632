/*
 * Lists documents for one date fetched through GetOrganizerDeadlineDocuments in pages of 30, on
 * top of the shared organizer list base. Both reload and paging go through LoadData. It cancels
 * the previous request, picks the top, bottom or no indicator, and blocks further paging until the
 * response arrives. LastDocumentReached asks for the next page only when the last response said
 * more exist. Tapping a document reports a metrics event and opens it in a detail fragment.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using PhoneBook.Core.BusinessLayer.Model.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Utility;
using Utility.Logger;
using YandexMetricaPCL;

namespace PhoneBook.Droid
{
    public class OrganizerDocumentListFragment : OrganizerItemListFragment<OrganizerDocumentListAdapter>
    {
        /// <summary>
        /// Replaced on every load, so only the newest request may update the adapter and
        /// indicators.
        /// </summary>
        private CancellationTokenSource loadCts;

        /// <summary>
        /// Offset key and more-pages flag from the last response. The flag is set to false while a
        /// load is running.
        /// </summary>
        private string nextOffsetKey;
        private bool canLoadNextDocuments;

        public OrganizerDocumentListFragment() : base() { }
        
        protected OrganizerDocumentListFragment(DateTime date) : base(date) { }

        private string LogTag => "OrganizerDocumentListFragment";

        protected override string HeaderTitle => "Судьба документа";

        public static OrganizerDocumentListFragment NewInstance(DateTime date)
        {
            return new OrganizerDocumentListFragment(date);
        }

        protected override void UpdateData()
        {
            ReloadData().DoNotAwait();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            Adapter.DocumentClicked += Adapter_DocumentClicked;
            Adapter.LastDocumentReached += Adapter_LastDocumentReached;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            Adapter.DocumentClicked -= Adapter_DocumentClicked;
            Adapter.LastDocumentReached -= Adapter_LastDocumentReached;
        }

        protected override OrganizerDocumentListAdapter CreateAdapter()
        {
            return new OrganizerDocumentListAdapter();
        }

        #region Adapter Events

        private void Adapter_DocumentClicked(object sender, Document document)
        {
            // Sends a fixed event name to YandexMetrica before the document opens.
            YandexMetrica.Implementation.ReportEvent("Открытие документа без контроля из блока Контроль");

            var builder = DocumentItemFragment.Builder.Create()
                .SetDocument(document)
                .SetDocumentContext(document.Context)
                .SetCustomTitle(HeaderTitle)
                .ShowDetails(true);

            var fragment = builder.Build();
            FragmentActivity.AddFragment(fragment);
        }

        private void Adapter_LastDocumentReached(object sender, EventArgs e)
        {
            LoadNextDataIfCan();
        }

        #endregion

        #region Data

        private Task<bool> LoadNextDataIfCan()
        {
            // Starts the load without awaiting it, so the returned task is always already
            // completed with true.
            if (canLoadNextDocuments)
                LoadData(false);

            return Task.FromResult(true);
        }

        private Task ReloadData()
        {
            return LoadData(true);
        }

        private Task<bool> LoadData(bool isReloading)
        {
            CancelLoadDataTask();
            HideLoadIndicators();
            // During a pull-to-refresh, the swipe spinner serves as the indicator. Otherwise a
            // reload shows the top bar and a page load shows the bottom bar.
            if (!SwipeRefreshLayout.Refreshing)
            {
                if (isReloading)
                    ShowTopLoadIndicator();
                else
                    ShowBottomLoadIndicator();
            }

            // Cleared before the request so repeated end-of-list events cannot start a second page
            // load. The response sets it again.
            canLoadNextDocuments = false;
            // loadCts is never null here, because CancelLoadDataTask has just created it.
            return LoadData(isReloading, loadCts.Token);
        }

        private void CancelLoadDataTask()
        {
            if (loadCts != null)
                loadCts.Cancel();

            loadCts = new CancellationTokenSource();
        }

        private async Task<bool> LoadData(bool isReloading, CancellationToken ct)
        {
            // Captured before the await so the finally block clears the indicator that was
            // actually shown, even if the refresh state changes meanwhile.
            bool isRefreshing = SwipeRefreshLayout.Refreshing;
            try
            {
                DocumentList list = await dataManager.DocumentsSynchronization.GetOrganizerDeadlineDocuments(
                    Date, 30, isReloading ? null : nextOffsetKey
                );

                if (ct.IsCancellationRequested)
                    return false; // отмена

                // A null response or null List becomes an empty page with no more pages.
                List<Document> documents = list?.List ?? new List<Document>();
                canLoadNextDocuments = list?.HasMore ?? false;
                nextOffsetKey = list?.NextOffsetKey;

                if (isReloading)
                    Adapter.SetDocuments(documents);
                else
                    Adapter.AddDocuments(documents);

                return true;
            }
            catch (Exception e)
            {
                LogManager.LogError(LogTag, e.ToString());

                // Any failure, including a failed next page, clears the list and shows the error.
                // canLoadNextDocuments stays false, so paging stops until a reload.
                Adapter.ClearAndShowLoadingError();
                return false;
            }
            finally
            {
                if (!ct.IsCancellationRequested)
                {
                    if (isRefreshing)
                        SwipeRefreshLayout.Refreshing = false;
                    else
                        HideLoadIndicators();
                }
            }
        }

        #endregion
    }
}
