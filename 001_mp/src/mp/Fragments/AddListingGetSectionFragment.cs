using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace mp.Fragments
{
	public class AddListingGetSectionFragment : WizardFragment
	{
		private View _view;

		public AddListingGetSectionFragment()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			View view = inflater.Inflate(2131492980, container, false);

			return view;
		}
		

		private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The id of the tapped row becomes the chosen section, then the wizard advances at
			// once with no separate confirmation step.
			Model.SectionId = e.Id;

			IWizardContainer wizard = WizardContainer;
			// With no wizard container attached the choice is kept in the model but nothing
			// advances.
			wizard?.NextClicked();
		}

		public override void NextClicked()
		{
			var wizard = WizardContainer;
			wizard?.NextClicked();
		}
	}
}
