/*
 * Tests view models from mp.Core. PaymentViewModel must keep its amounts through a JSON round
 * trip. ThreadsViewModel must reset its paging, find and delete threads by ID, and load pending
 * texts from the cache. The file also checks ThreadViewModel's rule for deleting a thread and how
 * ValidateMobileViewModel clears an error. Tests that use the service cache or the threads client
 * call App.Start first.
 */
using System;
using System.Threading.Tasks;
using mp.Core.Models;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class PaymentViewModelTests
    {
        [Fact]
        public void TheMinimumOfFortyAndTheAmountsSurviveTheSavedState()
        {
            // AmountExcl 60 at VATRate 10 gives AmountIncl 66, since 60 plus 10% is 66. MinAmount
            // comes back as 40 after deserializing, and all three values must match.
            var back = JsonConvert.DeserializeObject<PaymentViewModel>(JsonConvert.SerializeObject(new PaymentViewModel { AmountExcl = 60, VATRate = 10 }));
            Assert.Equal((40m, 60m, 66m), (back.MinAmount, back.AmountExcl, back.AmountIncl));
        }
    }

    public class ThreadsViewModelTests
    {
        static ThreadItemInfo Row(long id)
        {
            return new ThreadItemInfo { ID = id };
        }

        [Fact]
        public void ClearDataStartsPagingAgainAndDropsThePendingRows()
        {
            // ClearData must zero the message and thread counts, set MaxThreads to -1, clear
            // EndOfListReached and empty Pending.
            var model = new ThreadsViewModel { DBRecordsRead = 20, MaxThreads = 35, EndOfListReached = true };
            model.Threads.Add(Row(5));
            model.Pending.Add(Row(0));
            model.ClearData();
            Assert.Equal((0, 0, -1, false), (model.GetMessageCount(), model.ThreadCount, model.MaxThreads, model.EndOfListReached));
            Assert.Empty(model.Pending);
        }

        [Fact]
        public void ThreadsAreFoundAndDeletedByTheirId()
        {
            var model = new ThreadsViewModel();
            model.Threads.AddRange(new[] { Row(5), Row(6) });
            // DeleteThread takes the thread's ID, not its position. Deleting 5 removes the first
            // row and leaves 6.
            model.DeleteThread(5);
            Assert.False(model.HasThread(5));
            Assert.True(model.HasThread(6));
            Assert.Equal(1, model.ThreadCount);
        }

        [Fact]
        public void PendingTextsComeFromTheStoreAsThreadRows()
        {
            // App.Start must run before ServiceLocator.Cache is used. The pending texts are stored
            // as a JSON array under Constants.PendingTexts. InitPending turns them into the rows
            // that GetThreadInfos returns, keeping ID, message and pending flag.
            App.Start();
            ServiceLocator.Cache.Set(Constants.PendingTexts, JsonConvert.SerializeObject(new[] { new ThreadItemInfo { ID = 9, Message = "hi", IsPending = true } }));
            var model = new ThreadsViewModel();
            model.InitPending();
            var row = Assert.Single(model.GetThreadInfos());
            Assert.Equal((9L, "hi", true), (row.ID, row.Message, row.IsPending));
        }

        [Fact]
        public void LoadingAPageAsksTheThreadsClientUpToTheHiddenBaseAddress()
        {
            App.Start();
            // LoadThreads is run through App.Await and must throw. The exception must pass
            // App.AssertHiddenString and must name ThreadsClient and LoadThreads.
            var e = Assert.ThrowsAny<Exception>(() => App.Await(new ThreadsViewModel().LoadThreads("token", null, default)));
            App.AssertHiddenString(e);
            Assert.Contains("ThreadsClient", e.ToString());
            Assert.Contains("LoadThreads", e.ToString());
        }

        [Fact]
        public void AThreadCanBeDeletedOnlyWithAConfirmedCommentAndNoPendingOne()
        {
            var thread = new ThreadViewModel();
            // A thread with no comments cannot be deleted, and one comment with ID 12 allows
            // deletion. A comment whose ID equals Constants.PENDING makes HasPending true and
            // blocks deletion again.
            Assert.False(thread.CanDelete());
            thread.Comments.Add(new CommentModel { ID = 12 });
            Assert.True(thread.CanDelete());
            Assert.False(thread.HasPending());
            thread.Comments.Add(new CommentModel { ID = Constants.PENDING });
            Assert.True(thread.HasPending());
            Assert.False(thread.CanDelete());
        }
    }

    public class FormViewModelTests
    {
        [Fact]
        public void ClearingAMobileValidationErrorKeepsTheStepAndTheEnteredValues()
        {
            // ClearError resets LastError to None and LastErrorDetail to an empty string. The
            // current page, phone number and entered code stay as they were.
            var model = new ValidateMobileViewModel { CurrentPage = 2, PhoneNumber = "99123456", CodeEntered = "1234", LastError = ValidateMobileError.NoNumber, LastErrorDetail = "no number" };
            model.ClearError();
            Assert.Equal((2, "99123456", "1234"), (model.CurrentPage, model.PhoneNumber, model.CodeEntered));
            Assert.Equal((ValidateMobileError.None, ""), (model.LastError, model.LastErrorDetail));
        }
    }

}
