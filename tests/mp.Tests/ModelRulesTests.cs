/*
 * Checks three model rules. The first is when two saved searches count as similar. The second is
 * how ApiDate turns API text into a date and writes it back. The third is which approval states
 * JobDetail reports as approved or denied. Each test builds its own objects, so no state is shared
 * between tests.
 */
using System;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class SavedSearchTests
    {
        /// <summary>
        /// Builds a new baseline search on every call, so a test can change one copy and compare it
        /// with an untouched one.
        /// </summary>
        static SavedSearch Cars()
        {
            return new SavedSearch { Term = "golf", SectionId = 1, CategoryId = 12, MinPrice = 1000m, MaxPrice = 5000m,
                NumericFilter1 = new[] { 3, 4 }, N1_IsRange = false, StringFilter1 = "petrol" };
        }

        [Fact]
        public void SameFiltersAreSimilarWithinOneInPrice()
        {
            // This copy differs only in ID and by half a unit of MaxPrice, and Similar must still
            // hold. So ID is not compared, and a 0.5 gap in MaxPrice is tolerated.
            var other = Cars();
            other.MaxPrice = 5000.5m;
            other.ID = 99;
            Assert.True(Cars().Similar(other));
        }

        [Fact]
        public void FilterValuesOrderAndRangeFlagCount()
        {
            var reordered = Cars();
            reordered.NumericFilter1 = new[] { 4, 3 };
            var ranged = Cars();
            ranged.N1_IsRange = true;
            var priced = Cars();
            priced.MinPrice = 1001m;
            // Each of these copies differs from the baseline in one way. The numeric values are in
            // reverse order, or the range flag is flipped, or MinPrice is 1001 instead of 1000.
            // Each change alone must make Similar false.
            Assert.False(Cars().Similar(reordered));
            Assert.False(Cars().Similar(ranged));
            Assert.False(Cars().Similar(priced));
        }
    }

    public class ApiDateTests
    {
        [Fact]
        public void ParsesTheApiString()
        {
            var date = new ApiDate("2024-03-05 14:30:00");
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), date.Date);
            Assert.Equal("2024-03-05", date.ToString("yyyy-MM-dd"));
        }

        [Fact]
        public void UnparsableTextKeepsTheTextAndNoDate()
        {
            // Text that does not parse keeps ApiString as given and leaves Date null. A formatted
            // ToString then returns an empty string instead of throwing.
            var date = new ApiDate("not a date");
            Assert.Null(date.Date);
            Assert.Equal("not a date", date.ApiString);
            Assert.Equal("", date.ToString("yyyy"));
        }

        [Fact]
        public void SettingTheDateWritesUtcMilliseconds()
        {
            // A UTC value is written with a space between date and time and with three millisecond
            // digits. Passing null to GetApiString gives an empty string.
            var utc = new DateTime(2024, 3, 5, 12, 5, 9, 123, DateTimeKind.Utc);
            Assert.Equal("2024-03-05 12:05:09.123", new ApiDate(utc).ApiString);
            Assert.Equal("", ApiDate.GetApiString(null));
        }
    }

    public class JobDetailTests
    {
        [Fact]
        public void DenialStatesAreDeniedAndNotApproved()
        {
            // IsApproved and IsDenied never both hold here. PendingApproval makes both false.
            var job = new JobDetail { Approved = EApprovalStatus.DeniedNotAVacancy };
            Assert.True(job.IsDenied());
            Assert.False(job.IsApproved());
            job.Approved = EApprovalStatus.Approved;
            Assert.True(job.IsApproved());
            Assert.False(job.IsDenied());
            job.Approved = EApprovalStatus.PendingApproval;
            Assert.False(job.IsApproved() || job.IsDenied());
        }
    }
}
