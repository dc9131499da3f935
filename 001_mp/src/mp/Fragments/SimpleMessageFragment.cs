using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;

namespace mp.Fragments
{
    public partial class SimpleMessageFragment :BaseFragment
    {
        private Button mbtnPrimary;
        private Button mbtnSecondary;
        private ImageView mImvSuccess;
        private ImageView mImvWarning;
        private ImageView mImvError;
        private const string viewmodel = "viewmodel";
        private TextView mTvTitle;
        private TextView mTvDescription;
        /// <summary>
        /// ViewModel is stored as JSON under "viewmodel" so the message content can be restored
        /// after recreation.
        /// </summary>
        private void SavedInstancestate(Bundle bundle)
        {
            if (bundle != null)
            {
                bundle.PutString(viewmodel, JsonConvert.SerializeObject(ViewModel));
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // State is read from the same bundle in OnCreate, OnCreateView and OnViewCreated. Each
            // read replaces the previous one, and a null bundle is passed on unchanged.
            RetrieveViewStateValues(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            RetrieveViewStateValues(savedInstanceState);
            View view = inflater.Inflate(Resource.Layout.simple_message, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            RetrieveViewStateValues(savedInstanceState);
            mTvTitle = view.FindViewById<TextView>(Resource.Id.tvMessages);
            mTvDescription = view.FindViewById<TextView>(Resource.Id.tvDescription);
            mbtnPrimary = view.FindViewById<Button>(Resource.Id.btnprimaryActtion);
            mbtnSecondary = view.FindViewById<Button>(Resource.Id.btnAlternative);
            mImvWarning = view.FindViewById<ImageView>(Resource.Id.imvWarningIcon);
            mImvSuccess = view.FindViewById<ImageView>(Resource.Id.imvsuccessicon);
            mImvError = view.FindViewById<ImageView>(Resource.Id.imvErrorIcon);
            // Click handlers are attached on every view creation, before the view is filled in by
            // updatevieww.
            mbtnPrimary.Click+=BackAction_Click;
            mbtnSecondary.Click+=mbtnSecondary_Click;
            updatevieww();
        }
    }
}
