/*
 * Edits one text value on a flyout page. The page has a label, an optional row of suffix radio
 * buttons, a fixed suffix text, a prefix hint and an optional length limit. InitInstance stores
 * every setting in fields and in the Arguments bundle, OnCreateView and OnViewStateRestored read
 * them back, and OnViewCreated fills the views from the fields. In restricted mode the text field
 * is disabled and a checkbox switches it between empty and restrictedNumber. Callers read results
 * through GetValue and GetSuffix, which both also store them in the fields that SaveState writes.
 * The keyboard's Done action stores the value the same way, then returns the filter container to
 * its home page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.Net;

using RalmeMex;
using Newtonsoft.Json;

namespace mp.Fragments
{
    public partial class StringInputFragment : BaseFragment
    {
        private string label;
        private string value;
        /// <summary>
        /// The suffix choices. Each StringId's Id is matched against suffix and returned by
        /// GetSuffix.
        /// </summary>
        private List<StringId> suffices;
        /// <summary>
        /// Id of the chosen suffix; GetSuffix sets it to -1 when nothing is chosen.
        /// </summary>
        private int suffix;
        private string fixedsuffix;
        private string prefix;
        private bool isNumberRestricted;
        private string restrictedNumber;
        private string restrictedMsg;


        const string arglabel = "label";
        const string argvalue = "value";
        const string argsuffices = "suffices";
        const string argSuffix = "suffix";
        const string argFixedSuffix = "fixedsuffix";
        const string argPrefix = "prefix";
        const string argInputType = "inputtype";
        const string argMaxLength = "maxlength";
        const string argIsNumberRestricted = "isnumberrestricted";
        const string argRestrictedNumber = "restrictednumber";
        const string argRestrictedMessage = "restrictedmsg";
        EditText editValue;
        TextView labelText;
        RadioGroup suffixGroup;
        List<RadioButton> suffixBtns;
        Android.Text.InputTypes inputTypes;
        int maxLength;
        LinearLayout linProp;
        CheckBox chkSecret;
        TextView numberRestrictionsMsg;
        /// <summary>
        /// Radio button ids are this number plus the position in suffices, so GetSuffix can turn
        /// the checked id back into an index.
        /// </summary>
        const int suffixBtnIDStart = 101;

        public static StringInputFragment NewInstance(string label, string value, Android.Text.InputTypes inputTypes, int maxLength, List<StringId> suffices, int suffix, string fixedsuffix, string prefix)
        {
            // The form without a restriction: restrictednumber and message are empty.
            return NewInstance(label, value, inputTypes, maxLength, suffices, suffix, fixedsuffix, prefix, false, "", "");
        }


        public static StringInputFragment NewInstance(string label, string value, Android.Text.InputTypes inputTypes, int maxLength, List<StringId> suffices, int suffix, string fixedsuffix, string prefix, bool isnumberrestricted, string restrictednumber, string message)
        {
            var f = new StringInputFragment();
            f.InitInstance(label, value, inputTypes, maxLength, suffices, suffix, fixedsuffix, prefix, isnumberrestricted, restrictednumber, message);
            return f;
        }

        public void InitInstance(string label, string value, Android.Text.InputTypes inputTypes, int maxLength, List<StringId> suffices, int suffix, string fixedsuffix, string prefix, bool isNumberRestricted, string restrictedNumber, string restrictedMsg)
        {
            this.label = label;
            this.value = value;
            // A null list becomes empty, so suffices.Count is safe in GetSuffix and OnViewCreated
            // hides the radio group.
            this.suffices = suffices ?? new List<StringId>();
            this.suffix = suffix;
            this.fixedsuffix = fixedsuffix;
            this.prefix = prefix;
            this.inputTypes = inputTypes;
            this.maxLength = maxLength;
            this.isNumberRestricted = isNumberRestricted;
            this.restrictedNumber = restrictedNumber;
            this.restrictedMsg = restrictedMsg;

            Bundle args = new Bundle();
            args.PutString(arglabel, this.label);
            args.PutString(argvalue, this.value);
            args.PutString(argsuffices, JsonConvert.SerializeObject(this.suffices));
            args.PutInt(argSuffix, this.suffix);
            args.PutString(argFixedSuffix, this.fixedsuffix);
            args.PutString(argPrefix, this.prefix);
            // The InputTypes flags are stored as a long and cast back in LoadState.
            args.PutLong(argInputType, (int)this.inputTypes);
            args.PutInt(argMaxLength, this.maxLength);
            args.PutBoolean(argIsNumberRestricted, this.isNumberRestricted);
            args.PutString(argRestrictedMessage, restrictedMsg);
            args.PutString(argRestrictedNumber, restrictedNumber);

            this.Arguments = args;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_inputvalue, container, false);

            // Saved state wins over the Arguments. The fields must be loaded here, before
            // OnViewCreated fills the views from them.
            Bundle b = savedInstanceState ?? this.Arguments;
            LoadState(b);
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            SaveState(outState);
        }

        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);

            // Runs after OnViewCreated. On a first creation the bundle is null and nothing
            // changes; after recreation it reads the same bundle OnCreateView already read.
            LoadState(savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            editValue = view.FindViewById<EditText>(Resource.Id.editinputValue);
            labelText = view.FindViewById<TextView>(Resource.Id.labelText);
            suffixGroup = view.FindViewById<RadioGroup>(Resource.Id.radioGroupSuffix);
            linProp = view.FindViewById<LinearLayout>(Resource.Id.linProp);
            numberRestrictionsMsg = view.FindViewById<TextView>(Resource.Id.restricted_number_msg);
            chkSecret = view.FindViewById<CheckBox>(Resource.Id.chkHideNumber);

            suffixBtns = new List<RadioButton>();

            labelText.Text = label;
            editValue.Text = value;
            // Puts the caret after the existing text.
            editValue.SetSelection(editValue.Text.Length);
            editValue.SetRawInputType(inputTypes);
            // A length of 0 or less sets no limit.
            if (maxLength > 0)
            {
                editValue.SetFilters(new Android.Text.IInputFilter[] { new InputFilterLengthFilter(maxLength) });
            }
            editValue.SetOnEditorActionListener(new EditorActionListener(OnPerformDone));


            // Buttons get ids 101, 102 and so on, and the one whose Id equals suffix starts
            // checked. For example, with suffix Ids 5 and 9 and suffix 9, the button with id 102
            // is checked. With suffix 7 none matches, and the first button is checked.
            bool found = false;
            if (suffices != null && suffices.Count > 0)
            {
                int buttid = 0;
                foreach (StringId v in suffices)
                {
                    RadioButton radioBtn = new RadioButton(Context);
                    radioBtn.Text = v.Item;
                    radioBtn.Id = buttid + suffixBtnIDStart;
                    if (v.Id == suffix)
                    {
                        radioBtn.Checked = true;
                        found = true;
                    }
                    suffixBtns.Add(radioBtn);
                    suffixGroup.AddView(radioBtn);
                    buttid++;
                }
                if (!found && suffixBtns.Count > 0)
                    suffixBtns[0].Checked = true;
                suffixGroup.Visibility = ViewStates.Visible;
            } else {
                // Invisible rather than Gone, so the group keeps its space in the layout.
                suffixGroup.Visibility = ViewStates.Invisible;
            }

            var textSuffix = view.FindViewById<TextView>(Resource.Id.inputFieldSuffix);
            // An empty fixed suffix, or below an empty prefix, hides its view but keeps its space,
            // as for the radio group.
            if (fixedsuffix.Length > 0)
            {
                textSuffix.Text = fixedsuffix;
                textSuffix.Visibility = ViewStates.Visible;
            }
            else {
                textSuffix.Visibility = ViewStates.Invisible;
            }
            var hint = view.FindViewById<TextView>(Resource.Id.propHint);
            if (prefix.Length > 0)
            {
                hint.Text = prefix;
                hint.Visibility = ViewStates.Visible;
            }
            else {
                hint.Visibility = ViewStates.Invisible;
            }

            linProp.SetVisibleOrGone(isNumberRestricted);
            numberRestrictionsMsg.Text = restrictedMsg;

            // In restricted mode only the checkbox changes the text, since the field is disabled
            // below. Checked clears it; unchecked puts restrictedNumber back.
            chkSecret.Click += delegate
            {
                if (chkSecret.Checked)
                {
                    editValue.Text = "";
                }
                else { 
                    editValue.Text = restrictedNumber;
                }
            };

            editValue.Enabled = !isNumberRestricted;
        }


        /// <summary>
        /// value is written as last stored. It changes only through InitInstance, LoadState or
        /// GetValue, not on every keystroke.
        /// </summary>
        private void SaveState(Bundle b)
        {
            if (b != null)
            {
                b.PutString(arglabel, label);
                b.PutString(argvalue, value);
                b.PutString(argsuffices, JsonConvert.SerializeObject(suffices));
                b.PutInt(argSuffix, suffix);
                b.PutString(argFixedSuffix, fixedsuffix);
                b.PutString(argPrefix, prefix);
                b.PutLong(argInputType, (int)inputTypes);
                b.PutInt(argMaxLength, maxLength);
                b.PutBoolean(argIsNumberRestricted, isNumberRestricted);
                b.PutString(argRestrictedMessage, restrictedMsg);
                b.PutString(argRestrictedNumber, restrictedNumber);
            }
        }

        private void LoadState(Bundle b)
        {
            if (b != null)
            {
                // If reading throws, the fields read before the failure keep their new values and
                // the rest keep their old ones.
                try 
                {
                    label = b.GetString(arglabel);
                    value = b.GetString(argvalue);
                    suffices = JsonConvert.DeserializeObject<List<StringId>>(b.GetString(argsuffices));
                    suffix = b.GetInt(argSuffix);
                    fixedsuffix = b.GetString(argFixedSuffix);
                    prefix = b.GetString(argPrefix);
                    inputTypes = (InputTypes)b.GetLong(argInputType);
                    maxLength = b.GetInt(argMaxLength);
                    isNumberRestricted = b.GetBoolean(argIsNumberRestricted);
                    restrictedMsg = b.GetString(argRestrictedMessage);
                    restrictedNumber = b.GetString(argRestrictedNumber);
                }
                catch (Exception ex)
                {

                }
            }
        }

        public string GetValue()
        {
            // Stores the text in value so that SaveState keeps it.
            this.value = editValue.Text;
            return this.value;
        }

        public int GetSuffix()
        {
            suffix = -1;
            if (suffices.Count > 0)
            {
                // CheckedRadioButtonId is -1 when no button is checked. That gives -102 here,
                // which is out of range, so -1 is returned. For example, button 102 checked gives
                // index 1 and returns suffices[1].Id.
                int id = suffixGroup.CheckedRadioButtonId - suffixBtnIDStart;
                if (id >= 0 && id < suffices.Count)
                    suffix = (int)suffices[id].Id;
            }

            return suffix;
        }


        /// <summary>
        /// Done on the keyboard: keeps the value typed and goes back to the filter home page.
        /// </summary>
        private void OnPerformDone()
        {
            // The returned text isn't used here; the call matters because it stores the text in
            // value.
            GetValue();
            (ParentFragment as IFilterContainer)?.HomeFilter(true);
        }
    }
}
