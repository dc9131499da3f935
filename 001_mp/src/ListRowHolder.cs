/*
 * Holds a row index and references to three text views and three image views. Each one sits behind
 * a plain get/set property with no checks. Deriving from Java.Lang.Object lets an instance go
 * where Android takes a Java object, such as a view's tag, so a row's looked-up views can be kept
 * with the row.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

class ListRowHolder : Java.Lang.Object
{
    /// <summary>
    /// Stored as given. Nothing here keeps it in step with the row's current position.
    /// </summary>
    int rowIndex;
    TextView titleText;
    TextView subtitleText;
    TextView detailText;
    ImageView iconImage;
    ImageView thumbImage;
    ImageView badgeImage;

    public int RowIndex
    {
        get
        {
            return rowIndex;
        }
        set
        {
            rowIndex = value;
        }
    }

    public TextView TitleText
    {
        get
        {
            return titleText;
        }
        set
        {
            titleText = value;
        }
    }

    public TextView SubtitleText
    {
        get
        {
            return subtitleText;
        }
        set
        {
            subtitleText = value;
        }
    }

    public TextView DetailText
    {
        get
        {
            return detailText;
        }
        set
        {
            detailText = value;
        }
    }

    public ImageView IconImage
    {
        get
        {
            return iconImage;
        }
        set
        {
            iconImage = value;
        }
    }

    public ImageView ThumbImage
    {
        get
        {
            return thumbImage;
        }
        set
        {
            thumbImage = value;
        }
    }

    public ImageView BadgeImage
    {
        get
        {
            return badgeImage;
        }
        set
        {
            badgeImage = value;
        }
    }
}
