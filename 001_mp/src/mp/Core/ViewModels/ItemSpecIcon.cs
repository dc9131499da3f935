/*
 * Icons for item specification lines. None is 0, so it is also the default value.
 */
namespace mp.Core.ViewModels
{
    public enum ItemSpecIcon
    {
        None = 0,
        Category = 1,
        Locality = 2,
        Property_Beds = 3,
        Property_Type = 4,
        Car_Doors = 5,
        Car_Transmission = 6,
        Car_Mileage = 7,
        Car_Imported = 8
    }
}
