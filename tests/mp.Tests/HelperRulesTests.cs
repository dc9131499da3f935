/*
 * Tests the small RalmeMex helpers with plain inputs: object-to-query-string conversion,
 * business-day arithmetic around holidays, the expiring object pool, the AES string cipher and the
 * minute-count timestamp token. Each class builds its inputs in place and checks exact outputs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RalmeMex;
using Xunit;

namespace mp.Tests
{
    public class QueryStringTests
    {
        /// <summary>
        /// Mixes a string, a null string, an array, a list of enums and a single enum, covering
        /// each way ToQueryString renders a property.
        /// </summary>
        class Query
        {
            public string Term { get; set; }
            public string Seller { get; set; }
            public int[] Categories { get; set; }
            public List<SortMode> Sorts { get; set; }
            public ItemCondition Condition { get; set; }
        }

        [Fact]
        public void JoinsCollectionsEscapesValuesAndSkipsNulls()
        {
            var query = new Query { Term = "a&b c", Categories = new[] { 1, 2, 3 }, Sorts = new List<SortMode> { SortMode.ByDate, SortMode.ByPriceLowToHigh } };
            // Values are escaped after joining, so the commas become %2C. Enums in a list come out
            // as their numbers 0 and 2, the lone Condition comes out as NA, and the null Seller is
            // left out.
            Assert.Equal("Term=a%26b%20c&Categories=1%2C2%2C3&Sorts=0%2C2&Condition=NA", query.ToQueryString());
        }

        [Fact]
        public void NameValueCollectionKeepsEnumsAsNumbers()
        {
            var values = new Query { Term = "golf", Condition = ItemCondition.Any }.ToNameValueCollection();
            Assert.Equal("golf", values["Term"]);
            // Unlike in the query string, the enum appears here as its number: Any is -1.
            Assert.Equal("-1", values["Condition"]);
            // A null property produces no entry, so the lookup returns null.
            Assert.Null(values["Seller"]);
        }
    }

    public class DateTimeExtensionsTests
    {
        [Fact]
        public void BusinessDaysSkipWeekendsAndHolidays()
        {
            // Thursday 14 August 2025: Friday 15 is a holiday, then the weekend, so Monday 18.
            Assert.Equal(new DateTime(2025, 8, 18), new DateTime(2025, 8, 14).AddBusinessDays(1));
            // Tuesday 9 December 2025 back over Monday 8 December, a holiday, to Friday 5.
            Assert.Equal(new DateTime(2025, 12, 5), new DateTime(2025, 12, 9).AddBusinessDays(-1));
            // IsHoliday is checked on a holiday and on the day before it.
            Assert.True(new DateTime(2025, 3, 31).IsHoliday());
            Assert.False(new DateTime(2025, 3, 30).IsHoliday());
        }
    }

    public class ObjectPoolTests
    {
        [Fact]
        public void ReturnedItemsAreRentedAgain()
        {
            int made = 0;
            var pool = new ObjectPool<object>(() => { made++; return new object(); }, o => { });
            var first = pool.Rent();
            // Value is read before Dispose, which hands the object back to the pool.
            var value = first.Value;
            first.Dispose();
            Assert.Equal(1, pool.Count);
            Assert.Same(value, pool.Rent().Value);
            // The factory ran only once, so the second Rent reused the returned object.
            Assert.Equal(1, made);
        }

        [Fact]
        public void ExpiredItemsAreReleasedAndReplaced()
        {
            var released = new List<object>();
            var pool = new ObjectPool<object>(() => new object(), released.Add, TimeSpan.FromMilliseconds(1));
            var item = pool.Rent();
            // The item outlives its 1 ms lifetime, so returning it releases it instead of pooling
            // it.
            Thread.Sleep(20);
            item.Dispose();
            Assert.Equal(0, pool.Count);
            Assert.Same(item.Value, Assert.Single(released));
            Assert.NotSame(item.Value, pool.Rent().Value);
        }

        [Fact]
        public void DisposingThePoolReleasesWhatItHolds()
        {
            var released = new List<object>();
            var pool = new ObjectPool<object>(() => new object(), released.Add);
            var item = pool.Rent();
            item.Dispose();
            pool.Dispose();
            Assert.Same(item.Value, Assert.Single(released));
            // After the pool is disposed, a further rent and return adds no second release.
            pool.Rent().Dispose();
            Assert.Single(released);
        }
    }

    public class SmallHelperTests
    {
        [Fact]
        public void AesCipherRoundTripsAndRejectsGarbage()
        {
            var cipher = AesCipher.Encrypt("secret text");
            Assert.NotEqual("secret text", cipher);
            // Decrypt must still accept the text when spaces stand where the base64 had '+'.
            Assert.Equal("secret text", AesCipher.Decrypt(cipher.Replace('+', ' ')));
            // Input that is not base64 yields null rather than an exception.
            Assert.Null(AesCipher.Decrypt("not base64!"));
        }

        [Fact]
        public void TimestampTokenCountsMinutesSince2000()
        {
            int expected = (int)(DateTime.UtcNow - new DateTime(2000, 1, 1)).TotalMinutes;
            // The range allows one minute for the clock to tick between the two reads.
            Assert.InRange(int.Parse(TimestampHelper.GetTimestampToken()), expected, expected + 1);
        }
    }
}
