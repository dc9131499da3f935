/*
 * The four wizard buttons, with implicit values 0 to 3.
 */
namespace mp.Fragments
{
    public enum WizardButton
    {
        Next,
        Back,
        Done,
        Cancel
    }
}
