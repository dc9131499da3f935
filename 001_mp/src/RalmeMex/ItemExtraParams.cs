/*
 * Holds four string arrays, Values, Text, Labels and Names, for an item's extra parameters; the
 * constructor starts each as zero-length, so a new instance has no null arrays.
 */
using System.Xml.Serialization;

namespace RalmeMex {

    public class ItemExtraParams {

        public string[] Values;
        public string[] Text;
        public string[] Labels;
        public string[] Names;

        public ItemExtraParams() {
            Values = new string[0];
            Text = new string[0];
            Labels = new string[0];
            Names = new string[0];
        }
    }
}
