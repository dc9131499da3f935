/*
 * Step fragment contract: it accepts its container, exposes a model, handles four button clicks
 * and reports button-bar use.
 */
namespace mp.Fragments
{
    public interface IWizardFragment
    {
        void SetWizardContainer( IWizardContainer container );
        object GetModel();

        void NextClicked();
        void DoneClicked();
        void BackClicked();
        void CancelClicked();
        bool HasButtonBar();
    }
}
