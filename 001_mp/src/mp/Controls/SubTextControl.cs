using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using RalmeMex;
using System;

namespace mp.Controls
{
	/// <summary>
	/// The SubTextControl exists to easily facilitate the common posting of a title (or question) immediatley before an 
	/// action which works upon that item. e.g. Title -> "Product Details" subtitle -> "Next"
	/// 
	/// In addition, easily coloured markers for required, optional and incorrect fields are incorporated as needed. 
	/// 
	/// All alignment, padding, colour alterations etc are slightly above and beyond the shiny new attribution for developer comfort. 
	/// </summary>
	public class SubTextControl : LinearLayout
	{
		#region Class Variables
		/// <summary>
		/// These keys name the values written to the saved-state bundle, so renaming one drops that
		/// value from state saved under the old key.
		/// </summary>
		readonly string KeyTitle = "title";
		readonly string KeySubtitle = "subtitle";
		readonly string KeyError = "error";
		readonly string KeyFlagType = "flagtype";

		readonly string KeyPaddingVert = "paddingvertical";
		readonly string KeyPaddingHor = "paddinghorizontal";

		/// <summary>
		/// Setting a property refreshes the views, but the backing fields here are assigned
		/// directly during restore, which is followed by a single explicit refresh.
		/// </summary>
		private string _Title;							// Main Title. This should be question or short narrative before use
		private string _SubTitle;						// Subtitle. Instructions
		private int _PaddingHor;
		private int _PaddingVert;
		private Android.Content.Res.ColorStateList _SubtitleColor;

		private string _Error;							// Error should be provided as valid if type not provided
		private EFlagType _ErrorType;

		// References to the displayable VIEWS
		LinearLayout txtHost;
		TextView txtTitle, txtSubTitle, txtError;
		ImageView iconError;

		#endregion
		#region Class Properties
		/// <summary>
		/// TITLE
		/// </summary>
		public String Title
		{
			get { return _Title; }
			set { _Title = value; updateControl(); }
		}

		/// <summary>
		/// SUBTITLE
		/// </summary>
		public String SubTitle
		{
			get { return _SubTitle; }
			set { _SubTitle = value; updateControl(); }
		}

		/// <summary>
		/// PADDING HOR
		/// </summary>
		public int PaddingHor
		{
			get { return _PaddingHor; }
			set { _PaddingHor = value; updateControl(); }
		}

		/// <summary>
		/// PADDING VERT
		/// </summary>
		public int PaddingVert
		{
			get { return _PaddingVert; }
			set { _PaddingVert = value; updateControl(); }
		}

		/// <summary>
		/// SubtitleColor: Subtitle Colour
		/// </summary>
		public Android.Content.Res.ColorStateList SubtitleColor
		{
			get { return _SubtitleColor; }
			set { _SubtitleColor = value; updateControl(); }
		}
		#endregion
		#region Enums
		/// <summary>
		/// Saved as an int in instance state, so the numeric values matter: None is -1 and is the
		/// default when no flag was stored.
		/// </summary>
		public enum EFlagType
		{
			None = -1,
			OK = 0,
			Required = 1,
			Invalid = 2,
			Tick = 3,
			Info = 4,
			Lock = 5,
		}
		#endregion
		#region Constructors
		public SubTextControl(Context context)
			: base(context)
		{
			initializeControl(null);
		}

		public SubTextControl(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			initializeControl(attrs);
		}

		public SubTextControl(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
			initializeControl(attrs);
		}
		#endregion
		private void initializeControl(Android.Util.IAttributeSet attrs)
		{
			// Inflating first means the child views exist before any attribute is applied, but the
			// view references are only fetched in OnFinishInflate.
			Inflate(Context, Resource.Layout.controlSubText, this);

			Orientation = Android.Widget.Orientation.Vertical;

			_ErrorType = EFlagType.None;		// v2.6.5 should support Null/Empty lookups but doesnt so using None as default
			_Error = String.Empty;

			if (null != attrs)
			{
				// Attribute values go through the property setters, and updateControl does nothing
				// until OnFinishInflate has found the child views, so these values are only shown
				// then.
				Android.Content.Res.TypedArray a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.SubTextControl, 0, 0);

				// Lets vector drawables load from resources on older platforms for the Info and
				// Tick markers.
				AppCompatDelegate.CompatVectorFromResourcesEnabled = true;

				var indexCount = a.IndexCount;

				for (int i = 0; i < indexCount; i++)
				{
					int attr = a.GetIndex(i);

					switch (attr)
					{
						case Resource.Styleable.SubTextControl_sct_title:
							this.Title = a.GetString(attr);
							break;

						case Resource.Styleable.SubTextControl_sct_subtitle:
							this.SubTitle = a.GetString(attr);
							break;

						case Resource.Styleable.SubTextControl_sct_subtitle_color:
							this.SubtitleColor = a.GetColorStateList(attr);
							break;

						case Resource.Styleable.SubTextControl_sct_padding_hor:
							this.PaddingHor = a.GetDimensionPixelSize(attr, 0);
							break;

						case Resource.Styleable.SubTextControl_sct_padding_vert:
							this.PaddingVert = a.GetDimensionPixelSize(attr, 0);
							break;
					}
				}
			}
		}

		#region Save State
		protected override IParcelable OnSaveInstanceState()
		{
			Bundle bundle = new Bundle();

			// The base view state is nested under its own key so it can be handed back to the base
			// class on restore.
			bundle.PutParcelable("instanceState", base.OnSaveInstanceState());
			onSavedInstance(bundle);

			return bundle;
		}

		protected override void OnRestoreInstanceState(IParcelable state)
		{

			// Any state that is not a Bundle goes straight to the base class untouched.
			Bundle mybundle = state as Bundle;
			if (null != mybundle)
			{
				onRestoredInstance(mybundle);
				// The nested base state is unwrapped before the base call, because the base class
				// expects its own parcelable and not this bundle.
				state = mybundle.GetParcelable("instanceState") as IParcelable;

				updateControl();
			}

			base.OnRestoreInstanceState(state);
		}

		private void onSavedInstance(Bundle bundle)
		{
			// Persist the internal state of the explicit classes

			if (null != bundle)
			{
				bundle.PutString(KeyTitle, _Title);
				bundle.PutString(KeySubtitle, _SubTitle);
				bundle.PutInt(KeyPaddingHor, _PaddingHor);
				bundle.PutInt(KeyPaddingVert, _PaddingVert);

				bundle.PutInt(KeyFlagType, (int)_ErrorType);
				bundle.PutString(KeyError, _Error);
			}
		}

		private void onRestoredInstance(Bundle bundle)
		{
			// Restore the internal state of the explicit classes

			if (null != bundle)
			{
				this._Title = bundle.GetString(KeyTitle);
				this._SubTitle = bundle.GetString(KeySubtitle);

				this._PaddingHor = bundle.GetInt(KeyPaddingHor, 0);
				this._PaddingVert = bundle.GetInt(KeyPaddingVert, 0);

				// A missing flag restores as None, which shows no marker.
				this._ErrorType = (EFlagType)bundle.GetInt(KeyFlagType, (int)EFlagType.None);
				this._Error = bundle.GetString(KeyError);
			}
		}
		#endregion
		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();

			// Get all of the main textview components for the title and subtitles
			txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
			txtSubTitle = FindViewById<TextView>(Resource.Id.txtSubTitle);
			txtError = FindViewById<TextView>(Resource.Id.txtError);
			iconError = FindViewById<ImageView>(Resource.Id.iconError);

			// Get additional components required for padding
			txtHost = FindViewById<LinearLayout>(Resource.Id.llSubTextHost);
			// Padding adds to the layout's own padding instead of replacing it. For example, 8px
			// of layout padding plus PaddingHor 4 gives 12px left and right. Padding set after
			// inflation is not applied here.
			txtHost.SetPadding(txtHost.PaddingLeft + _PaddingHor, txtHost.PaddingTop + _PaddingVert,
							   txtHost.PaddingRight + _PaddingHor, txtHost.PaddingBottom + _PaddingVert);

			updateControl();
		}

		/// <summary>
		/// Main update procedure for updating both our static labels and dynamic error icon based on current state
		/// </summary>
		private void updateControl()
		{
			// Only do this if the component has finished inflation
			if (null != txtTitle) 
			{
				txtTitle.Text = _Title;
				txtSubTitle.Text = _SubTitle;
				txtError.Text = _Error;
			
				// Null or empty error text hides the error line completely, so it takes no space.
				txtError.Visibility = !String.IsNullOrEmpty(_Error) ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;

				iconError.SetImageDrawable(getErrorDrawable());		// Pretty Icon

				// With no colour set, the subtitle keeps the colour given in the layout.
				if (null != SubtitleColor)
					txtSubTitle.SetTextColor(SubtitleColor);	// Change subtext color to a predefined ColourStateList which can provide enable/disabled states.
			}
		}

		/// <summary>
		/// Typically called by the host app wishing to clear failed validation icons and revert back to the placeholder icon. No text is modified.
		/// </summary>
		public void ClearErrorMarker()
		{
			this._ErrorType = EFlagType.None;
			this._Error = String.Empty;

			updateControl();
		}

		/// <summary>
		/// Performs the post-validation update of the control app validation. This can provide an errorType only or can optionally provide new error text explaining the error.
		/// </summary>
		/// <param name="errorType"></param>
		/// <param name="error"></param>
		public void SetFlagType(EFlagType errorType, String error)
		{
			_ErrorType = errorType;
			_Error = error;

			updateControl();
		}

		public void SetChecked(bool isChecked)
		{
			_ErrorType = isChecked ? EFlagType.Tick : EFlagType.None;
			_Error = string.Empty;
			updateControl();
		}

		/// <summary>
		/// disableClick only sets Clickable on this control, separately from whether the lock icon
		/// shows.
		/// </summary>
		public void SetLocked(bool isLocked, bool disableClick)
		{
			_ErrorType = isLocked ? EFlagType.Lock : EFlagType.None;
			_Error = string.Empty;
			this.Clickable = !disableClick;
			updateControl();
		}

		/// <summary>
		/// Helper function to pretty match a nullable errortype / errortext to an appropriate marker
		/// </summary>
		/// <returns></returns>
		private Drawable getErrorDrawable()
		{
			switch (_ErrorType)
			{
				case EFlagType.None:
					return null;

				case EFlagType.OK:
					return ContextCompat.GetDrawable(Context, Resource.Drawable.icn_check_light);

				case EFlagType.Required:
					return ContextCompat.GetDrawable(Context, Resource.Drawable.serviceerror);

				case EFlagType.Invalid:
					return ContextCompat.GetDrawable(Context, Resource.Drawable.cancel);

				case EFlagType.Info:
					return mp.Libs.Helpers.GetTintedDrawable(Context, Resource.Drawable.exclamationmarkcircle, Resource.Color.accentColor);

				case EFlagType.Tick:
					return mp.Libs.Helpers.GetTintedDrawable(Context, Resource.Drawable.check_true, Resource.Color.accentColor);

				case EFlagType.Lock:
					return ContextCompat.GetDrawable(Context, Resource.Drawable.lockimage);
			}

			// Reached only for values outside the enum, which show no marker.
			return null;
		}

		/// <summary>
		/// Helper function to distill a FieldErrorType onto more generic EFlagType
		/// </summary>
		/// <param name="errorType"></param>
		/// <returns></returns>
		public static EFlagType GetErrorType(FieldErrorType errorType)
		{
			switch (errorType)
			{
				case FieldErrorType.OK:
					return EFlagType.OK;

				case FieldErrorType.Invalid:
					return EFlagType.Invalid;

				case FieldErrorType.Required:
					return EFlagType.Required;
			}

			return EFlagType.None;
		}
	}
}
