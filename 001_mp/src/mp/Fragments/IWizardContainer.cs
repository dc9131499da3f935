namespace mp.Fragments
{
    /// <summary>
    /// Hosts wizard steps and owns the shared button bar.
    /// </summary>
    public interface IWizardContainer
    {
        /// <summary>
        /// Returns true when the wizard consumed back, so the activity should not handle it too.
        /// </summary>
        bool OnBackPressed();
        void NextClicked();
        void PrevClicked();
        void ShowButton( WizardButton button, bool show, bool enable );
        void SetButtonText( WizardButton button, string text );
        void ShowButtonBar( bool show );
        void BlurButtonBar( bool blur );
        /// <summary>
        /// Lets a step block input while it works, then turn it back on.
        /// </summary>
        void DisableButtons();
        void EnableButtons();
        /// <summary>
        /// A step's enter or exit animation has started or ended.
        /// </summary>
        void OnAnimationStart();
        void OnAnimationEnd();
    }
}
