/*
 * Event data for an item-image click: the tapped view and its position, held in plain settable
 * properties.
 */
using System;
using Android.Views;

namespace mp
{
    /// <summary>
    /// Click event arguments for an item image.
    /// </summary>
    public class RVItemImagesAdapterClickEventArgs : EventArgs
    {
        View mView;
        int mPosition;

        #region Prop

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

        /// <summary>
        /// Has no range check; a listener should confirm it is a valid index before using it.
        /// </summary>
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

        #endregion
    }
}
