/*
 * Name, address parts and telephone given at checkout.
 */
namespace RalmeMex
{
    public class CheckoutDetails
    {
        /// <summary>
        /// No constructor sets these, so each property is null until it is assigned.
        /// </summary>
        string _name, _house, _street, _locality, _country, _postcode, _telephone;

        public string Name { get => _name; set => _name = value; }
        public string House { get => _house; set => _house = value; }
        public string Street { get => _street; set => _street = value; }
        public string Locality { get => _locality; set => _locality = value; }
        public string Country { get => _country; set => _country = value; }
        public string Postcode { get => _postcode; set => _postcode = value; }
        public string Telephone { get => _telephone; set => _telephone = value; }
    }
}
