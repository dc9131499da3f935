using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System;

namespace mp.Controls
{
	/// <summary>
	/// The Toggle component is a lazily built UI component consisting of a textview and a switch to the right.
	/// 
	/// Clicking anywhere on the component toggles the state and a callback event Toggled is triggered allowing for different usage patterns.
	/// </summary>
	public class ToggleControl : LinearLayout 
	{
		#region Class Variables
		LinearLayout txtHost;
		Switch _Switch;
		TextView txtTitle;

		/// <summary>
		/// Event handler to notify when state changes
		/// </summary>
		public EventHandler Toggled;
		/// <summary>
		/// Main textview of component
		/// </summary>
		public string _Title;	
		/// <summary>
		/// Is switch checked
		/// </summary>
		public bool _Checked;	
		/// <summary>
		/// Applied once in OnFinishInflate, so later changes do not repadd the host.
		/// </summary>
		private int _PaddingHor;
		private int _PaddingVert;
		#endregion
		#region Class Properties
		/// <summary>
		/// Main text of component
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set { _Title = value; updateControl(); }
		}
		/// <summary>
		/// Toggled state
		/// </summary>
		public bool Checked
		{
			get { return _Checked; }
			set { _Checked = value; updateControl(); }
		}

		/// <summary>
		/// Horizontal padding internal
		/// </summary>
		public int PaddingHor
		{
			get { return _PaddingHor; }
			set { _PaddingHor = value; updateControl(); }
		}
		/// <summary>
		/// Vertical padding internal
		/// </summary>

		public int PaddingVert
		{
			get { return _PaddingVert; }
			set { _PaddingVert = value; updateControl(); }
		}
		#endregion
		#region Constructors
		public ToggleControl(Context context)
			: base(context)
		{
			initializeControl(null);
			OnFinishInflate();
		}

		public ToggleControl(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			initializeControl(attrs);
		}

		public ToggleControl(Context context, IAttributeSet attrs, int defStyleAttr)
			: base(context, attrs, defStyleAttr)
		{
			initializeControl(attrs);
		}
		#endregion
		private void initializeControl(Android.Util.IAttributeSet attrs)
		{
			// Attribute setters run before the child views exist, and updateControl skips until
			// OnFinishInflate.
			Inflate(Context, Resource.Layout.controlToggle, this);
			Orientation = Android.Widget.Orientation.Vertical;

			if (null != attrs)
			{
				Android.Content.Res.TypedArray a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.ToggleControl, 0, 0);

				var indexCount = a.IndexCount;

				for (int i = 0; i < indexCount; i++)
				{
					int attr = a.GetIndex(i);

					switch (attr)
					{
						case Resource.Styleable.ToggleControl_tgc_title:
							this.Title = a.GetString(attr);
							break;

						case Resource.Styleable.ToggleControl_tgc_checked:
							this.Checked = a.GetBoolean(attr, false);
							break;

						case Resource.Styleable.ToggleControl_tgc_padding_hor:
							this.PaddingHor = a.GetDimensionPixelSize(attr, 0);
							break;

						case Resource.Styleable.ToggleControl_tgc_padding_vert:
							this.PaddingVert = a.GetDimensionPixelSize(attr, 0);
							break;
					}
				}
			}
		}

		protected override void OnFinishInflate()
		{
			base.OnFinishInflate();

			_Switch = FindViewById<Switch>(Resource.Id.switch_toggle);
			txtTitle = FindViewById<TextView>(Resource.Id.txtToggleTitle);

			// Get additional components required for padding
			txtHost = FindViewById<LinearLayout>(Resource.Id.llToggleHost);
			txtHost.SetPadding(txtHost.PaddingLeft + _PaddingHor, txtHost.PaddingTop + _PaddingVert,
							   txtHost.PaddingRight + _PaddingHor, txtHost.PaddingBottom + _PaddingVert);

			// Click handlers are not attached in the layout designer.
			if (!IsInEditMode)
			{
				txtHost.Click += txtHost_Click;
				_Switch.Click += _Switch_Click;
			}

			updateControl();
		}

		/// <summary>
		/// Update the internal state of the component
		/// </summary>
		private void updateControl()
		{
			// Only do this if the component has finished inflation
			if (null != txtTitle)
			{
				// Only the switch state is updated here, and Toggled is not raised when Checked is
				// set in code.
				_Switch.Checked = _Checked;
				txtTitle.Text = _Title;
			}
		}
			   
		void txtHost_Click(object sender, EventArgs e)
		{
			// A click on the host row flips the switch itself. _Checked is then read back from the
			// switch so both agree before Toggled fires.
			_Switch.Toggle();
			_Checked = _Switch.Checked;
			if (null != Toggled)
				Toggled(this, new System.EventArgs());

		}
		/// <summary>
		/// A direct tap has already toggled the switch, so only the state is copied here.
		/// </summary>
		void _Switch_Click(object sender, EventArgs e)
		{
			_Checked = _Switch.Checked;
			if (null != Toggled)
				Toggled(this, new System.EventArgs());
		}
	}
}
