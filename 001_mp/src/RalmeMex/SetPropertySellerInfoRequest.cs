/*
 * Carries one EPropertySellerType; with no constructor it starts at the enum's zero value.
 */
namespace RalmeMex {

    public class SetPropertySellerInfoRequest {

        private EPropertySellerType propertySellerType;

        public EPropertySellerType PropertySellerType {
            get { return propertySellerType; }
            set { propertySellerType = value; }
        }
    }
}
