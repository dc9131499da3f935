/*
 * Holds two label arrays, S_Labels and N_Labels, which the constructor starts as zero-length
 * rather than null.
 */
using System.Xml.Serialization;

namespace RalmeMex {

    public class ItemExtraParamLabels {

        public string[] S_Labels;
        public string[] N_Labels;

        public ItemExtraParamLabels() {
            S_Labels = new string[0];
            N_Labels = new string[0];
        }
    }
}
