/*
 * Builds the about screen. It inflates the layout, shows the app version, and wires three taps:
 * back closes the hosting activity, and two text links open web pages through OpenUrl.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace mp.Fragments
{
    public partial class AboutFragment : BaseFragment
    {
        Button btnBack;
        TextView txtLink, txtFB;
        TextView txtVersionAndBuild;
        public AboutFragment()
        {


        }

        /// <summary>
        /// Factory used in place of the constructor; the new fragment carries no arguments.
        /// </summary>
        public static AboutFragment NewInstance()
        {
            return new AboutFragment();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment machinery adds the returned view to
            // container itself; attaching here as well would add it twice.
            var view = inflater.Inflate(Resource.Layout.fragment_about, container, false);
            btnBack = view.FindViewById<Button>(Resource.Id.btnCancelOutAbout);
            btnBack.Click += BtnBack_Click;

            string app_ver = null; int app_build = 0;
            // Both out values are filled by the helper; only the version string is put on screen
            // below.
            mp.Libs.Helpers.GetVersionInfo(Context, out app_ver, out app_build);
            this.txtVersionAndBuild = view.FindViewById<TextView>(Resource.Id.txtVersionAndBuild);
            txtVersionAndBuild.Text = "Version: " + app_ver;
            txtLink = view.FindViewById<TextView>(Resource.Id.txtLink);
            txtLink.Click += TxtLink_Click;
            txtFB = view.FindViewById<TextView>(Resource.Id.txtFB);
            txtFB.Click += TxtFB_Click;

            return view;

        }
        void TxtFB_Click(object sender, EventArgs e)
        {
            string url = "https://www.facebook.com/renrerix";
            // The page opens through OpenUrl with the fixed address above, not through an Intent
            // built here.
            this.OpenUrl(url);

        }

        void TxtLink_Click(object sender, EventArgs e)
        {
            string url = "https://www.renrerix.com";
            OpenUrl(url);
        }

        /// <summary>
        /// The close button leaves the about screen.
        /// </summary>
        void BtnBack_Click(object sender, EventArgs e)
        {
            // Finishing the hosting activity closes the whole screen, not just this fragment.
            Activity.Finish();
        }
    }
}
