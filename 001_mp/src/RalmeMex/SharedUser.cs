/*
 * Describes a user or group entry by id, username, name and a group flag.
 */
namespace RalmeMex {

    public class SharedUser {

        private long id;
        private string username;
        private string name;
        private bool isGroup;

        public long Id {
            get { return id; }
            set { id = value; }
        }

        public string Username {
            get { return username; }
            set { username = value; }
        }

        public string Name {
            get { return name; }
            set { name = value; }
        }

        public bool IsGroup {
            get { return isGroup; }
            set { isGroup = value; }
        }

        /// <summary>
        /// Starts at id 0, empty strings rather than null and IsGroup false, so Username and Name
        /// can be read on a fresh instance without a null check.
        /// </summary>
        public SharedUser() {
            Id = 0L;
            Username = "";
            Name = "";
            IsGroup = false;
        }
    }
}
