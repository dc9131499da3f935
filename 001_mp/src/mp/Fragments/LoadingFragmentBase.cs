using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using System.Threading;


namespace mp.Fragments
{
    public class LoadingFragmentBase : BaseFragment
    {

        //cancelation token
        private CancellationTokenSource _loadingCancellationToken;

        //bool to stop user hammering on refresh in the middle of a load
        private bool _loading;
        /// <summary>
        /// When either this flag or _loading is set, CanLoad returns false.
        /// </summary>
        private bool _disposing;

        public LoadingFragmentBase()
        {
            _loadingCancellationToken = new CancellationTokenSource();
            _loading = false;
            _disposing = false;
        }

        public CancellationToken GetLoadingCT()
        {
            return _loadingCancellationToken.Token;
        }

        public bool CanLoad()
        {
            return !_loading && !_disposing;
        }

        /// <summary>
        /// Returns true only for the caller that claims the load; every other caller gets false
        /// until EndLoad or StopLoad runs.
        /// </summary>
        public bool StartLoad()
        {
            //block second load during screen setup
            if (CanLoad())
            {
                _loading = true;
                return true;
            }

            return false;
        }

        public void EndLoad()
        {
            //accept chance to load again
            _loading = false;
        }

        public bool Loading()
        {
            return _loading;
        }

        public void StopLoad()
        {
            // Cancelling affects tokens already handed out by GetLoadingCT; callers must fetch a
            // new token after this.
            _loadingCancellationToken.Cancel();

            //need to renew this so we have a fresh token for the next load
            _loadingCancellationToken = new CancellationTokenSource();

            //accept chance to load again
            _loading = false;
        }

        public override void OnDestroy()
        {
            // Pending loads are cancelled before the base class disposes the scope.
            StopLoad();
            base.OnDestroy();
            
        }

    }

}
