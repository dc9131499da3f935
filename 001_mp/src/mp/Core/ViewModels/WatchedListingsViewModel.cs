/*
 * Sets up a single page with id 1 and a looked-up title, clearing earlier pages, and completes at
 * once with true.
 */
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace mp.Core.ViewModels
{
	public class WatchedListingsViewModel : PagedListingsViewModel
    {
        public override Task<bool> GetPages(string token)
        {
            PageIds.Clear();
            PageIds.Add(1);
            PageTitles.Clear();
            PageTitles.Add(StringLookup.GetString(25126));

            return Task.FromResult<bool>(true);
        }
    }
}
