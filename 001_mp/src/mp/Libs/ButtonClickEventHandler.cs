/*
 * Handler signature taking a sender and ButtonClickEventArgs for button clicks.
 */
namespace mp.Libs
{
    public delegate void ButtonClickEventHandler( object sender, ButtonClickEventArgs args );
}
