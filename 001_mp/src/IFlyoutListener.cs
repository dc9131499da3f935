/*
 * Declares a callback that receives a resource id when a flyout closes.
 */
using System.ComponentModel.DataAnnotations;
using Java.Lang;

internal interface IFlyoutListener
{
    void OnFlyoutClosed(int resId);
}
