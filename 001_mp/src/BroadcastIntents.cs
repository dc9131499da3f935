/// <summary>
/// Defines the action strings and extra keys for the app's broadcasts, plus helpers that build
/// intents and read their extras back. Each Create method pairs one fixed action with a set of
/// extras, and the matching Read method must use the same keys so that sender and receiver agree.
/// Values that are not primitives travel as strings: a Guid as its ToString form, a comment as
/// JSON.
/// </summary>
internal class BroadcastIntents
{
    public const string RegistrationCompleteAction = "com.wellania.app.broadcast.registrationcomplete";
    public const string UserInfoAction = "com.wellania.app.broadcast.userinfo";
    public const string PushNotificationAction = "com.wellania.app.broadcast.pushnotification";
    public const string CreateListingResultAction = "com.wellania.app.broadcast.createlistingresult";
    public const string ItemPhotosChangedAction = "com.wellania.app.broadcast.itemphotoschanged";
    public const string ItemDetailsChangedAction = "com.wellania.app.broadcast.itemdetailschanged";
    public const string ItemDeletedAction = "com.wellania.app.broadcast.itemdeleted";
    public const string ItemCreatedAction = "com.wellania.app.broadcast.itemcreated";
    public const string MessageSentAction = "com.wellania.app.broadcast.messagesent";
    public const string MessageSendingAction = "com.wellania.app.broadcast.messagesending";
    public const string ThreadReadAction = "com.wellania.app.broadcast.threadread";
    public const string ThreadDeletedAction = "com.wellania.app.broadcast.threaddeleted";
    public const string CacheResultAction = "com.wellania.app.broadcast.cacheresult";
    public const string UpdateUnreadMessagesAction = "com.wellania.app.broadcast.updateunreadmsgs";
    public const string CheckForUpdatesResultAction = "com.wellania.app.broadcast.checkforupdatesresult";
    public const string WatchedListingsChangedAction = "com.wellania.app.broadcast.watchedlistingschanged";
    public const string InvalidateTokensAction = "com.wellania.app.broadcast.invalidatetokens";
    public const string BillingUpdateAction = "com.wellania.app.broadcast.billingupdate";

    /// <summary>
    /// Extra keys are mutable static fields, not constants. Several share one string:
    /// ListingIdExtra and EntityIdExtra are both "ListingId", so an extra written under one key is
    /// read back by the other.
    /// </summary>
    public static string PushPayloadExtra = "Message";
    public static string ListingIdExtra = "ListingId";
    public static string EntityIdExtra = "ListingId";
    public static string FlagExtra = "PendingLogin";
    public static string PendingExtra = "Flags";
    public static string SecondaryExtra = "LatestVersion";
    public static string TertiaryExtra = "DownloadUrl";
    public static string ThreadIdExtra = "Type";
    public static string CommentDataExtra = "CommentData";
    public static string RequestGuidExtra = "OneShotId";
    public static string ModeExtra = "NewMsgs";
    public static string CountExtra = "SenderId";
    public static string PushTypeExtra = "Action";
    public static string FirstFlagExtra = "GoToInfo";
    public static string SecondFlagExtra = "GoToOffers";

    /// <summary>
    /// Builds a ThreadReadAction intent with the id under the shared "ListingId" key and the count
    /// under CountExtra.
    /// </summary>
    public static Android.Content.Intent CreateEntityIntent(long entityId, int count)
    {
        Android.Content.Intent intent = new Android.Content.Intent(ThreadReadAction);
        intent.PutExtra(EntityIdExtra, entityId);
        intent.PutExtra(CountExtra, count);
        return intent;
    }

    /// <summary>
    /// Puts the same extras as CreateEntityIntent under ThreadDeletedAction, so receivers tell the
    /// two apart only by the action.
    /// </summary>
    public static Android.Content.Intent CreateEntityCountIntent(long entityId, int count)
    {
        Android.Content.Intent intent = new Android.Content.Intent(ThreadDeletedAction);
        intent.PutExtra(EntityIdExtra, entityId);
        intent.PutExtra(CountExtra, count);
        return intent;
    }

    /// <summary>
    /// Carries only a count, under ItemDeletedAction.
    /// </summary>
    public static Android.Content.Intent CreateCountIntent(int count)
    {
        Android.Content.Intent intent = new Android.Content.Intent(ItemDeletedAction);
        intent.PutExtra(CountExtra, count);
        return intent;
    }

    /// <summary>
    /// The Guid travels as its string form and the comment as a JSON string, because
    /// ReadCommentExtras parses both back from strings.
    /// </summary>
    public static Android.Content.Intent CreateCommentIntent(int type, long listingId, System.Guid oneShotId, RalmeMex.CommentData comment)
    {
        Android.Content.Intent i = new Android.Content.Intent(MessageSendingAction);
        i.PutExtra(ThreadIdExtra, type);
        i.PutExtra(EntityIdExtra, listingId);
        i.PutExtra(RequestGuidExtra, oneShotId.ToString());
        i.PutExtra(CommentDataExtra, Newtonsoft.Json.JsonConvert.SerializeObject(comment));
        return i;
    }

    /// <summary>
    /// Reverses CreateCommentIntent and gives a default for every missing or bad value instead of
    /// throwing. Type and listingId fall back to 0, the Guid to Guid.Empty and the comment to null.
    /// </summary>
    public static void ReadCommentExtras(Android.Content.Intent i, out int type, out long listingId, out System.Guid oneShot, out RalmeMex.CommentData comment)
    {
        type = i.GetIntExtra(ThreadIdExtra, 0);
        listingId = i.GetLongExtra(EntityIdExtra, 0);
        // TryParse also fails on an absent extra (a null string), which leaves Guid.Empty rather
        // than throwing.
        if (!System.Guid.TryParse(i.GetStringExtra(RequestGuidExtra), out oneShot))
            oneShot = System.Guid.Empty;
        comment = null;
        // Any exception from deserializing is swallowed and leaves comment null, so callers must
        // check it before use.
        try {
            comment = Newtonsoft.Json.JsonConvert.DeserializeObject<RalmeMex.CommentData>(i.GetStringExtra(CommentDataExtra));
        }
        catch { }
    }

    /// <summary>
    /// Sent under WatchedListingsChangedAction with a listing id and two navigation flags.
    /// </summary>
    public static Android.Content.Intent CreateIdFlagsIntent(long listingId, bool goToInfo, bool goToOffers)
    {
        Android.Content.Intent intent = new Android.Content.Intent(WatchedListingsChangedAction);
        intent.PutExtra(ListingIdExtra, listingId);
        intent.PutExtra(FirstFlagExtra, goToInfo);
        intent.PutExtra(SecondFlagExtra, goToOffers);
        return intent;
    }

    public static void ReadIdFlagsExtras(Android.Content.Intent i, out long listingId, out bool goToInfo, out bool goToOffers)
    {
        // A missing id reads as -1 here, unlike the 0 default in ReadCommentExtras, so a receiver
        // can test for -1 to detect an absent listing.
        listingId = i.GetLongExtra(ListingIdExtra, -1);
        goToInfo = i.GetBooleanExtra(FirstFlagExtra, false);
        goToOffers = i.GetBooleanExtra(SecondFlagExtra, false);
    }

    /// <summary>
    /// Carries one boolean under InvalidateTokensAction; ReadFlagExtra reads it back as false when
    /// it is absent.
    /// </summary>
    public static Android.Content.Intent CreateFlagIntent(bool pendingLogin)
    {
        Android.Content.Intent intent = new Android.Content.Intent(InvalidateTokensAction);
        intent.PutExtra(FlagExtra, pendingLogin);
        return intent;
    }

    public static void ReadFlagExtra(Android.Content.Intent i, out bool pendingLogin)
    {
        pendingLogin = i.GetBooleanExtra(FlagExtra, false);
    }
}
