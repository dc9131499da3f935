using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Widget;
using mp.Activities;
using mp.Fragments;
using Newtonsoft.Json;
using RalmeMex;

namespace mp
{
	/// <summary>
	/// Asks for one value of a form in a StringInputFragment. Done sends the value typed and the
	/// option chosen back to the screen that started it.
	/// </summary>
	[Activity(Theme = "@style/MyTheme")]
	public class ReadStringInputActivity4 : BaseActivity
	{
		const string TitleExtra = "title";
		const string HintExtra = "hint";
		const string ValueExtra = "value";
		const string InputTypeExtra = "inputtype";
		const string MaxLengthExtra = "maxlength";
		const string OptionsExtra = "options";
		const string SelectedExtra = "selected";
		const string SuffixExtra = "suffix";
		const string DescriptionValueExtra = "descriptionvalue";
		const string DescriptionExtra = "description";

		StringInputFragment input;

		/// <summary>
		/// The title heads the screen; the hint shows beside the field, the suffix after it, and the
		/// options (one of them selected) below it; the input has no heading for the options, so
		/// optionsTitle is not shown.
		/// </summary>
		public static Intent intent(Context ctx, string title, string hint, string value, InputTypes inputTypes, int maxLength, List<StringId> options, int selected, string suffix, string optionsTitle)
		{
			var i = new Intent(ctx, typeof(ReadStringInputActivity4));
			i.PutExtra(TitleExtra, title);
			i.PutExtra(HintExtra, hint);
			i.PutExtra(ValueExtra, value);
			i.PutExtra(InputTypeExtra, (int)inputTypes);
			i.PutExtra(MaxLengthExtra, maxLength);
			i.PutExtra(OptionsExtra, JsonConvert.SerializeObject(options));
			i.PutExtra(SelectedExtra, selected);
			i.PutExtra(SuffixExtra, suffix);
			return i;
		}

		/// <summary>
		/// A value the user may only hide or bring back, with the text that says why.
		/// </summary>
		public static void putDescription(Intent intent, string value, string description)
		{
			intent.PutExtra(DescriptionValueExtra, value);
			intent.PutExtra(DescriptionExtra, description);
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.activity_read_string_input);
			Title = Intent.GetStringExtra(TitleExtra);

			// After recreation the fragment manager has the input back already.
			input = SupportFragmentManager.FindFragmentById(Resource.Id.frame_container) as StringInputFragment;
			if (input == null)
			{
				string description = Intent.GetStringExtra(DescriptionExtra);
				input = StringInputFragment.NewInstance(Intent.GetStringExtra(TitleExtra), Intent.GetStringExtra(ValueExtra) ?? "", (InputTypes)Intent.GetIntExtra(InputTypeExtra, 0),
					Intent.GetIntExtra(MaxLengthExtra, 0), JsonConvert.DeserializeObject<List<StringId>>(Intent.GetStringExtra(OptionsExtra) ?? "null"), Intent.GetIntExtra(SelectedExtra, -1),
					Intent.GetStringExtra(SuffixExtra) ?? "", Intent.GetStringExtra(HintExtra) ?? "", description != null, Intent.GetStringExtra(DescriptionValueExtra) ?? "", description ?? "");
				SupportFragmentManager.BeginTransaction().Add(Resource.Id.frame_container, input).Commit();
			}

			FindViewById<Button>(Resource.Id.btnSubmit).Click += OnDone;
		}

		/// <summary>
		/// The value goes back under the form's value key and the chosen option under its option key.
		/// </summary>
		void OnDone(object sender, EventArgs e)
		{
			var result = new Intent();
			result.PutExtra(StringLookup.GetString(9727), input.GetValue());
			result.PutExtra(StringLookup.GetString(9683), input.GetSuffix());
			SetResult(Result.Ok, result);
			Finish();
		}
	}
}
