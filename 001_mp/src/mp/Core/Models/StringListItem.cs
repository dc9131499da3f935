/*
 * One entry of a list, holding text, optional subtext, a numeric value, selection and disabled
 * state, and display extras such as a heading flag, expand flag, icon and badge. Four constructors
 * cover a blank item, a fully specified item, a heading and a badged item. All of them except the
 * full one start from Init's defaults.
 */
namespace mp.Core.Models
{
    public class StringListItem
    {
        string _text, _subtext, _iconfile, _badge;
        long _value;
        bool _selected, _isheading, _disabled, _canexpand;
        int _iconresid;

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
            }
        }
        public string SubText
        {
            get { return _subtext; }
            set
            {
                _subtext = value;
            }
        }
        public long Value
        {
            get { return _value; }
            set
            {
                _value = value;
            }
        }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
            }
        }
        public bool Disabled
        {
            get { return _disabled; }
            set { _disabled = value; }
        }
        public bool CanExpand
        {
            get => _canexpand;
            set => _canexpand = value;
        }
        public bool IsHeading
        {
            get => _isheading;
            set => _isheading = value;
        }
        public int IconResId { get => _iconresid;
            set => _iconresid = value; }

        public string IconFile
        {
            get => _iconfile;
            set => _iconfile = value;
        }

        public string Badge
        {
            get => _badge;
            set => _badge = value;
        }

        /// <summary>
        /// Resets every property to empty strings, zero or false, so no string property is null.
        /// </summary>
        void Init()
        {
            Text = "";
            SubText = "";
            Value = 0;
            Selected = false;
            Disabled = false;
            CanExpand = false;
            IsHeading = false;
            IconResId = 0;
            IconFile = "";
            Badge = "";
        }
        public StringListItem()
        {
            Init();
        }
        /// <summary>
        /// Sets every property itself instead of calling Init. Badge is always empty here, and a
        /// null text stays null.
        /// </summary>
        public StringListItem(string text,long value,bool selected=false,bool disabled=false, bool canexpand = false, string subtext = "",bool isheading=false, int iconResId=0, string iconFile="")
        {
            Text = text;
            SubText = subtext;
            Value = value;
            Selected = selected;
            Disabled = disabled;
            CanExpand = canexpand;
            IsHeading = isheading;
            IconResId = iconResId;
            IconFile = iconFile;
            Badge = "";
        }
        //create a heading
        public StringListItem(string heading)
        {
            // After the defaults, only Text changes, Value becomes -1 and IsHeading becomes true,
            // so the heading stays unselected and enabled.
            Init();
            Text = heading;
            Value = -1;
            IsHeading = true;
        }
        public StringListItem(string text, long value,string badgelabel)
        {
            // Only text, value and badge label differ from Init's defaults, while SubText, the
            // icons and every flag keep them.
            Init();
            Text = text;
            Value = value;
            Badge = badgelabel;
        }
    }
}
