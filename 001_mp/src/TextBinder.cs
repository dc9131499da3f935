using Android.Text;
using Android.Widget;

/// <summary>
/// Puts text into views.
/// </summary>
static class TextBinder
{
    /// <summary>
    /// Shows the HTML text with its markup applied.
    /// </summary>
    public static void SetTextViewHTML(TextView view, string html)
    {
        view.TextFormatted = Html.FromHtml(html ?? "", FromHtmlOptions.ModeLegacy);
    }
}
