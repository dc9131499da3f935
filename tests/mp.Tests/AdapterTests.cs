/*
 * Tests the app's list adapters on ListProbeActivity, a screen holding one RecyclerView with a
 * vertical linear layout. Screen resets AndroidHost, sets the app's assembly and launches the
 * probe. Show sets an adapter inside AndroidHost.Act, and after that rows are read by adapter
 * position. ProbeListAdapter is a PagedAdapter of listings that picks row types as a listings
 * screen does and logs every event its row holders raise. With that log, the tests can check both
 * the row layout and the events.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using mp.Core.ViewModels;
using Xunit;

namespace mp.Tests
{
    // A started screen showing one list.
    public class ListProbeActivity : Activity
    {
        /// <summary>
        /// Set in OnCreate, so it exists only once the screen is launched.
        /// </summary>
        public RecyclerView List;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            List = new RecyclerView(this);
            List.SetLayoutManager(new LinearLayoutManager(this));
            SetContentView(List);
        }
    }

    // Listing rows with separator and footer rows, as a listings screen builds them; it notes what the rows report.
    class ProbeListAdapter : PagedAdapter<ListItemModel>
    {
        /// <summary>
        /// One entry per row event in the order heard, such as "click 1 True"; for click, long and
        /// watch, the last word says whether the event's view was the row itself.
        /// </summary>
        public readonly List<string> Heard = new List<string>();
        /// <summary>
        /// Positions bound with the id-change payload, in bind order.
        /// </summary>
        public readonly List<int> IdPayloadBinds = new List<int>();
        public bool AllSelected => selectAll;
        public bool More => HasMore;

        /// <summary>
        /// The footer sits just past TotalCount when shown: with 12 listings and 3 separators that
        /// is position 15. Otherwise separator positions get SeparatorViewType and every other
        /// position gets 0, the listing row.
        /// </summary>
        public override int GetItemViewType(int position) =>
            FooterShown && position == TotalCount ? FooterViewType : IsSeparatorPosition(position) ? SeparatorViewType : 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Types accepted by IsLoadingViewType, which include the separators here, and the
            // footer get an empty FrameLayout; the rest get the listing row layout. The holder's
            // IsAdvert and IsFooter record which kind it is, for the tests to read back.
            bool plain = IsLoadingViewType(viewType) || IsFooterViewType(viewType);
            View row = plain ? new FrameLayout(parent.Context) : LayoutInflater.From(parent.Context).Inflate(Resource.Layout.rvitems_row, parent, false);
            return new RVItemsAdapterViewHolder(row,
                e => Heard.Add($"select {e.Position} {e.Selected}"),
                e => Heard.Add($"click {e.Position} {e.View == row}"),
                e => Heard.Add($"long {e.Position} {e.View == row}"),
                e => Heard.Add($"watch {e.Position} {e.Selected} {e.View == row}"))
            { IsAdvert = IsLoadingViewType(viewType), IsFooter = IsFooterViewType(viewType) };
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position, IList<Java.Lang.Object> payloads)
        {
            // Noted before the base call, so every bind carrying PayloadIdsChanged is recorded
            // whatever the base does with it.
            if (payloads.Contains(PayloadIdsChanged))
                IdPayloadBinds.Add(position);
            base.OnBindViewHolder(holder, position, payloads);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // TryGetItem gives no item for separator or footer positions, so only listing rows get
            // a title; position 14 is Listing 11 because three separators come before it.
            if (TryGetItem(position, out var item))
                ((RVItemsAdapterViewHolder)holder).Title.Text = item.Title;
        }
    }

    public class AdapterTests
    {
        /// <summary>
        /// Reset comes before the launch, so the later checks of AndroidHost.Exceptions concern
        /// only this test's screen.
        /// </summary>
        static ListProbeActivity Screen()
        {
            AndroidHost.Reset();
            AndroidHost.AppAssembly = typeof(MainApp).Assembly;
            return AndroidHost.Launch<ListProbeActivity>();
        }

        static T Show<T>(ListProbeActivity screen, T adapter) where T : RecyclerView.Adapter
        {
            AndroidHost.Act(() => screen.List.SetAdapter(adapter));
            return adapter;
        }

        /// <summary>
        /// Null when RecyclerView has no holder at that position; the cast in Listing throws for a
        /// holder of another class.
        /// </summary>
        static RecyclerView.ViewHolder Row(ListProbeActivity screen, int position) => screen.List.FindViewHolderForAdapterPosition(position);
        static RVItemsAdapterViewHolder Listing(ListProbeActivity screen, int position) => (RVItemsAdapterViewHolder)Row(screen, position);

        /// <summary>
        /// Listing n gets PKID 100 + n, so three listings carry ids 100, 101 and 102.
        /// </summary>
        static List<ListItemModel> Listings(int count) => Enumerable.Range(0, count).Select(n => new ListItemModel { PKID = 100 + n, Title = "Listing " + n }).ToList();

        [Fact]
        public void PagedAdapterPutsASeparatorAfterTheIntervalAndEveryScreenfulThenTheFooterLast()
        {
            var screen = Screen();
            var adapter = new ProbeListAdapter();
            adapter.SetItems(screen, Listings(12));
            // With 12 listings, interval 3 and screenful 4, separators land at 3, 8 and 13: one
            // after the first three listings, then one after each further four. The footer lands
            // at 15, so 12 + 3 + 1 = 16 rows.
            adapter.ConfigureSeparators(3, 4, footerPosition: 7);
            adapter.ConfigureFooter(true, 0);
            Show(screen, adapter);

            Assert.Equal(16, screen.List.ChildCount);
            Assert.Equal(new[] { 3, 8, 13 }, Enumerable.Range(0, 16).Where(p => Listing(screen, p).IsAdvert));
            Assert.True(Listing(screen, 15).IsFooter);
            Assert.Equal("Listing 11", Listing(screen, 14).Title.Text);

            // Hiding the footer removes one row, 16 to 15, without an exception.
            AndroidHost.Act(() => adapter.SetFooterShown(false));
            Assert.Equal(15, screen.List.ChildCount);
            Assert.Empty(AndroidHost.Exceptions);
        }

        [Fact]
        public void PagedAdapterKeepsSelectAllApartFromTheIdsAndTellsTheRowsOfAnIdChange()
        {
            var screen = Screen();
            var adapter = new ProbeListAdapter();
            // Select-all is held as a flag beside the id list; what GetIds returns is not the held
            // list, since clearing it still leaves 101.
            adapter.SetItems(screen, Listings(3), new List<long> { 101 }, selectAll: true);
            Assert.True(adapter.AllSelected);
            Assert.False(adapter.More);
            adapter.GetIds().Clear();
            Assert.Equal(new long[] { 101 }, adapter.GetIds());

            Show(screen, adapter);
            // RebuildIds fills the ids from all three listings and rebinds each row, 0, 1 and 2,
            // with the id-change payload.
            AndroidHost.Act(adapter.RebuildIds);
            Assert.Equal(new long[] { 100, 101, 102 }, adapter.GetIds());
            Assert.Equal(new[] { 0, 1, 2 }, adapter.IdPayloadBinds);

            // SelectAllIds empties the ids and sets the flag, while SetIds with a list clears the
            // flag; FindItemIndex then maps PKID 102 to index 2.
            adapter.SelectAllIds();
            Assert.Equal((0, true), (adapter.GetIdCount(), adapter.AllSelected));
            adapter.SetIds(new List<long> { 102 });
            Assert.Equal((1, false), (adapter.GetIdCount(), adapter.AllSelected));
            Assert.Equal(2, adapter.FindItemIndex(102));
        }

        [Fact]
        public void ListingRowTapsReportTheirPositionAndRowAndTheWatchIconTogglesBeforeItReports()
        {
            var screen = Screen();
            var adapter = new ProbeListAdapter();
            adapter.SetItems(screen, Listings(3));
            Show(screen, adapter);
            var rows = Enumerable.Range(0, 3).Select(p => Listing(screen, p)).ToList();

            // Row click and long click report position 1 with the row as view. The watch icon
            // toggles before it reports, so the off icon gives True and the on icon False. With
            // the selection box shown, a row click ticks it (True) and a click on the box unticks
            // it (False).
            AndroidHost.Act(() =>
            {
                rows[1].ItemView.PerformClick();
                rows[1].ItemView.PerformLongClick();
                rows[2].WatchIcon.PerformClick();
                rows[2].WatchIconOn.PerformClick();
                rows[0].SelectionBox.Visibility = ViewStates.Visible;
                rows[0].ItemView.PerformClick();
                rows[0].SelectionBox.PerformClick();
            });

            Assert.Equal(new[] { "click 1 True", "long 1 True", "watch 2 True True", "watch 2 False True", "select 0 True", "select 0 False" }, adapter.Heard);
            Assert.Empty(AndroidHost.Exceptions);
        }

        [Fact]
        public void PhotoGridShowsLabelsAndMarksUpdatesThemByPayloadAndReportsTaps()
        {
            var screen = Screen();
            // Photo 0 has a label, photo 1 is selected, and photo 2 is on the server with a url.
            var photos = new List<ImageDataModel> { new ImageDataModel { label = "Front" }, new ImageDataModel { selected = true }, new ImageDataModel { onserver = true, url = "https://example.org/1.jpg" } };
            var adapter = Show(screen, new LabelSelectionAdapter(photos, true));
            RVClickEventArgs tapped = null;
            adapter.ItemClick += (sender, e) => tapped = e;
            View Find(int position, int id) => Row(screen, position).ItemView.FindViewById(id);

            Assert.Equal(3, screen.List.ChildCount);
            // A labelled photo shows its text and hides the mark; a selected one hides the label
            // and shows the mark.
            Assert.Equal(("Front", ViewStates.Visible, ViewStates.Gone), (((TextView)Find(0, Resource.Id.image_text)).Text, Find(0, Resource.Id.image_text).Visibility, Find(0, Resource.Id.checked_mark).Visibility));
            Assert.Equal((ViewStates.Gone, ViewStates.Visible), (Find(1, Resource.Id.image_text).Visibility, Find(1, Resource.Id.checked_mark).Visibility));

            // SetLabel and ClearSelection change row 1 in place: it then reads Back and its mark
            // is hidden.
            AndroidHost.Act(() => { adapter.SetLabel(1, "Back"); adapter.ClearSelection(); });
            Assert.Equal(("Back", ViewStates.Gone), (((TextView)Find(1, Resource.Id.image_text)).Text, Find(1, Resource.Id.checked_mark).Visibility));

            // A row tap raises ItemClick with the row's position and its view.
            AndroidHost.Act(() => Row(screen, 2).ItemView.PerformClick());
            Assert.Equal(2, tapped.Position);
            Assert.Same(Row(screen, 2).ItemView, tapped.View);
            Assert.Empty(AndroidHost.Exceptions);
        }

        [Fact]
        public void MessagesUseTheSentOrReceivedRowAndShowProgressWhileSending()
        {
            var screen = Screen();
            // The first message is the user's own and still pending; the second was received.
            var messages = new List<CommentModel> { new CommentModel { Message = "Is it free?", IsMyMessage = true, Pending = true }, new CommentModel { Message = "Yes" } };
            Show(screen, new RVMessagesAdapter(messages));
            var sent = (RVMessagesAdapterViewHolder)Row(screen, 0);
            var received = (RVMessagesAdapterViewHolder)Row(screen, 1);

            // Each holder's view type is its row layout id, sent or received, and only the pending
            // sent message shows progress.
            Assert.Equal((Resource.Layout.rvmessages_row, Resource.Layout.rvmessages_row_received), (sent.ItemViewType, received.ItemViewType));
            Assert.Equal(("Is it free?", "Yes"), (sent.tvMessage.Text, received.tvMessage.Text));
            Assert.Equal((ViewStates.Visible, ViewStates.Gone), (sent.Progress.Visibility, received.Progress.Visibility));
            Assert.Empty(AndroidHost.Exceptions);
        }

    }
}
