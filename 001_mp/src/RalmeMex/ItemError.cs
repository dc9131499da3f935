/*
 * Pairs an item ID with an error number and message, each exposed through a plain get/set property
 * over its own private field.
 */
using System.Xml.Serialization;

namespace RalmeMex {

    public class ItemError {
        private long iIDField;
        private int ErrorNumField;
        private string ErrorField;

        public long ID {
            get {
                return iIDField; }
            set {
                iIDField = value; }
        }

        public int ErrorNum {
            get { return ErrorNumField; } set {
                ErrorNumField = value; } }

        /// <summary>
        /// The setters do no checking, so an unset instance reads ID 0, ErrorNum 0 and Error null.
        /// </summary>
        public string Error {
            get {
                return ErrorField; } set {
                ErrorField = value; } }

    }
}
