/*
 * Pairs a vehicle model name with the make it belongs to.
 */
namespace RalmeMex
{
    public class VehicleModel
    {
        public string ParentMake { get; set; }
        public string Model { get; set; }
    }
}
