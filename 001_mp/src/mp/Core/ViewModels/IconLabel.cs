/*
 * Pairs an ItemSpecIcon value with a text label, both passed in through the constructor.
 */
namespace mp.Core.ViewModels
{
    public class IconLabel
    {
        public ItemSpecIcon IconRes;
        public string Label;

        public IconLabel(ItemSpecIcon iconRes, string label)
        {
            IconRes = iconRes;
            Label = label;
        }
    }
}
