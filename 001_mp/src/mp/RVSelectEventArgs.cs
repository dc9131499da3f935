/*
 * Event data for a change in a list item's selection: the item's view, its position and whether it
 * is now selected, each in a plain settable property with no checks.
 */
using System;
using Android.Views;

namespace mp
{
    /// <summary>
    /// Selection event arguments for a list item.
    /// </summary>
    public class RVSelectEventArgs : EventArgs
    {
        View mView;
        int mPosition;
        bool mSelected;

        public View View 
        {
            get
            {
                return mView;
            }
            set 
            {
                mView = value;
            }
        }

        public int Position 
        {
            get
            {
                return mPosition;
            }
            set 
            {
                mPosition = value;
            }
        }

        /// <summary>
        /// Stays false when a sender does not set it, so a missing value reads as deselected.
        /// </summary>
        public bool Selected 
        {
            get
            {
                return mSelected;
            }
            set 
            {
                mSelected = value;
            }
        }
    }
}
