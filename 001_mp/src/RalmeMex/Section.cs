/*
 * Identifies a section by id, name and type text.
 */
namespace RalmeMex {

    public class Section {

        private long id;
        private string name;
        private string type;

        public long Id {
            get { return id; }
            set { id = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public string Type {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Leaves Id at 0 and both strings null.
        /// </summary>
        public Section() {
        }

        /// <summary>
        /// Copies the three values one by one; a null s throws NullReferenceException, and the
        /// copied strings are immutable, so neither instance can change the other's text.
        /// </summary>
        public Section(Section s) {
            Id = s.Id;
            Name = s.Name;
            Type = s.Type;
        }
    }
}
