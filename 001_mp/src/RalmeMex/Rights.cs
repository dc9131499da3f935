/*
 * Four independent boolean flags with no constructor, so a new instance grants nothing and each
 * starts false. No flag implies another here: Owner being true does not make Edit, Delete or
 * Messages true.
 */
namespace RalmeMex {

    public class Rights {

        private bool owner;
        private bool edit;
        private bool delete;
        private bool messages;

        public bool Owner {
            get { return owner; }
            set { owner = value; }
        }

        public bool Edit {
            get { return edit; }
            set { edit = value; }
        }

        public bool Delete {
            get { return delete; }
            set { delete = value; }
        }

        public bool Messages {
            get { return messages; }
            set { messages = value; }
        }
    }
}
