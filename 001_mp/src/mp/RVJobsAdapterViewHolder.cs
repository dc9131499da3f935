/*
 * Holds the views of one jobs-list row so binding can fill them without searching the layout
 * again. The constructor looks up the row's text fields, logo and two container views by id, and
 * hooks the row's Click to the given callback. Two flags mark a row as an advert or footer; they
 * start false and change only when other code sets them. Every property has a setter, so an
 * adapter can also swap in other views.
 */
using System;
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
        /// Looked up as plain View, so any view type may carry these ids. Each is null when the
        /// layout lacks it.
        /// </summary>
        View mTelContainer;
        View mLocalityContainer;
        /// <summary>
        /// The constructor never sets these, so both stay false until other code marks the row.
        /// </summary>
        bool mIsAdvert;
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

        /// <summary>
        /// Only stored; nothing in this holder acts on it.
        /// </summary>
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

        /// <summary>
        /// Finds the row's views (an advert or footer row lacks them) and reports a tap on the row
        /// with the position it has when the click fires.
        /// </summary>
        public RVJobsAdapterViewHolder ( View itemView, Action<RVClickEventArgs> clickListener ) : base ( itemView ) 
        {
            // An id missing from the inflated layout leaves its field null, so binding code must
            // check before using it.
            mDateHeading = itemView.FindViewById<TextView> ( Resource.Id.dateText );
            mTitle = itemView.FindViewById<TextView> ( Resource.Id.job_name );
            mDesc = itemView.FindViewById<TextView> ( Resource.Id.desc );
            mCompany = itemView.FindViewById<TextView> ( Resource.Id.company );
            mTelephone = itemView.FindViewById<TextView> ( Resource.Id.telephone );
            mLocality = itemView.FindViewById<TextView> ( Resource.Id.locality );
            mLogo = itemView.FindViewById<ImageView> ( Resource.Id.comp_logo );
            mTelContainer = itemView.FindViewById ( Resource.Id.tel_container );
            mLocalityContainer = itemView.FindViewById ( Resource.Id.locality_container );
            // The handler is added once, when the holder is created, so a recycled holder never
            // gains a second one. A tap during removal can report -1.
            itemView.Click += (sender, e) => clickListener ( new RVClickEventArgs { View = itemView, Position = AdapterPosition } );
        }
    }
}
