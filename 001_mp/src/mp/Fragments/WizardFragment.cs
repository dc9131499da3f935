/*
 * Base for wizard steps: each step carries the listing model and reports its enter and exit
 * animations to the wizard container it was handed. The model travels as JSON under one key. It is
 * read from the saved state or the arguments when the view is created, and written on save. Both
 * happen before the subclass's own InitState or SaveState, so InitState already sees the restored
 * model.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using RalmeMex;
using mp.Core.ViewModels;
using Newtonsoft.Json;
using Org.Json;

namespace mp.Fragments
{
	public abstract class WizardFragment : BaseFragment,
		Android.Views.Animations.Animation.IAnimationListener,
		IWizardFragment
	{
		/// <summary>
		/// Null until SetWizardContainer is called, which is why the animation callbacks check it.
		/// </summary>
		protected IWizardContainer WizardContainer;

		const string ArgumentModel = "model";

		public WizardFragment()
		{
			WizardContainer = null;
			Model = null;
		}

		public void SetWizardContainer(IWizardContainer container)
		{
			WizardContainer = container;
		}

		protected void SaveStateBase(Bundle b)
		{
			if (b != null)
			{
				b.PutString(ArgumentModel, Newtonsoft.Json.JsonConvert.SerializeObject(Model));
				Diagnostics2.Log(GetString(Resource.String.mp_fragment_prop_save_state_saved));
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			SaveStateBase(outState);
			SaveState(outState);
		}

		public override void OnViewStateRestored(Bundle savedInstanceState)
		{
			base.OnViewStateRestored(savedInstanceState);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			InitStateBase(savedInstanceState ?? Arguments);
			InitState(savedInstanceState ?? Arguments);
		}

		protected virtual void InitState(Bundle inState)
		{
		}

		protected virtual void SaveState(Bundle outState)
		{
		}

		public override Animation OnCreateAnimation(int transit, bool enter, int nextAnim)
		{
			Animation anim = base.OnCreateAnimation(transit, enter, nextAnim);

			// When the base supplies no animation, the transition's resource id is loaded so the
			// listener can still be attached; an id of 0 means no animation, and null is returned.
			if ((anim == null) && (nextAnim != 0))
			{
				anim = AnimationUtils.LoadAnimation(Activity, nextAnim);
			}

			if (anim != null)
			{
				anim.SetAnimationListener(this);
			}

			return anim;
		}

		public virtual void OnAnimationStart(Animation animation)
		{
			var c = WizardContainer;
			c?.OnAnimationStart();
		}

		public virtual void OnAnimationEnd(Animation animation)
		{
			var c = WizardContainer;
			c?.OnAnimationEnd();
		}

		public virtual void OnAnimationRepeat(Animation animation)
		{
		}

		/// <summary>
		/// These button hooks and HasButtonBar do nothing by default; each step overrides the ones
		/// it uses.
		/// </summary>
		public virtual void NextClicked()
		{
		}

		public virtual void DoneClicked()
		{
		}

		public virtual void BackClicked()
		{
		}

		public virtual void CancelClicked()
		{
		}

		public virtual bool HasButtonBar()
		{
			return false;
		}

		public virtual object GetModel()
		{
			return Model;
		}

		/// <summary>
		/// The listing the wizard is building: each step gets the wizard's copy under "model" and
		/// hands its own back through GetModel.
		/// </summary>
		protected AddListingViewModel Model;

		protected void InitStateBase(Bundle b)
		{
			string json = b?.GetString(ArgumentModel);
			// A bundle without the key leaves Model unchanged.
			if (json != null)
			{
				Model = JsonConvert.DeserializeObject<AddListingViewModel>(json);
			}
		}
	}
}
