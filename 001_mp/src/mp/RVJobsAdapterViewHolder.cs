using Android.Graphics;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;

namespace mp
{
    /// <summary>
    ///The RecyclerView view holder for job items.
    /// </summary>
    public class RVJobsAdapterViewHolder : RecyclerView.ViewHolder 
    {
        TextView mDateHeading;
        TextView mTitle;
        TextView mDesc;
        TextView mCompany;
        TextView mTelephone;
        TextView mLocality;
        ImageView mLogo;
        /// <summary>
        /// Container views let the binder hide the whole telephone or locality row when it is
        /// empty.
        /// </summary>
        View mTelContainer;
        View mLocalityContainer;
        /// <summary>
        /// Tells an advert row apart so the binder can treat it differently from a job row.
        /// </summary>
        bool mIsAdvert;
        /// <summary>
        /// Marks the footer row, which has no job fields to fill.
        /// </summary>
        bool mIsFooter;

        #region Prop

        public TextView DateHeading 
        {
            get
            {
                return mDateHeading;
            }
            set 
            {
                mDateHeading = value;
            }
        }

        public TextView Title 
        {
            get
            {
                return mTitle;
            }
            set 
            {
                mTitle = value;
            }
        }

        public TextView Desc 
        {
            get
            {
                return mDesc;
            }
            set 
            {
                mDesc = value;
            }
        }

        public TextView Company 
        {
            get
            {
                return mCompany;
            }
            set 
            {
                mCompany = value;
            }
        }

        public TextView Telephone 
        {
            get
            {
                return mTelephone;
            }
            set 
            {
                mTelephone = value;
            }
        }

        public TextView Locality 
        {
            get
            {
                return mLocality;
            }
            set 
            {
                mLocality = value;
            }
        }

        public ImageView Logo 
        {
            get
            {
                return mLogo;
            }
            set 
            {
                mLogo = value;
            }
        }

        public View TelContainer 
        {
            get
            {
                return mTelContainer;
            }
            set 
            {
                mTelContainer = value;
            }
        }


        public View LocalityContainer 
        {
            get
            {
                return mLocalityContainer;
            }
            set 
            {
                mLocalityContainer = value;
            }
        }

        public bool IsAdvert 
        {
            get
            {
                return mIsAdvert;
            }
            set 
            {
                mIsAdvert = value;
            }
        }

        public bool IsFooter 
        {
            get
            {
                return mIsFooter;
            }
            set 
            {
                mIsFooter = value;
            }
        }

        #endregion
    }
}
