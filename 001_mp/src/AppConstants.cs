/// <summary>
/// Groups fixed plan, category and tier ids with numeric limits used elsewhere. PriceLabelOptions
/// builds entries shaped "number=text", where number is the integer value of a PriceLabels member.
/// AppHelpers.GetPriceLabel reads them back by splitting on '=' and matching that number.
/// </summary>
class AppConstants
{
    public const long DayWeekPlanId = 246;
    public const long WeekMonthPlanId = 247;
    public const long ExtendedPlanId = 248;
    public const long SpecialCategoryId = 181;
    public const long FirstTierId = 1;
    public const long SecondTierId = 2;
    public const long ThirdTierId = 3;
    public const long FourthTierId = 4;
    public const long FifthTierId = 5;
    public const int ThumbnailSize = 80;
    public const int MaxUploadBytes = 20000;
    public const int PhoneNumberLength = 11;
    public const int DefaultExpiryDays = 30;
    public const int PinLength = 4;
    public const int WeekDays = 7;
    public const int MaxRetries = 5;
    static public string[] PriceLabelOptions = {
        ((int)ObbeRex.PriceLabels.None).ToString()  +"=None", 
            ((int)ObbeRex.PriceLabels.PerDay).ToString() + "=Per day",
            ((int)ObbeRex.PriceLabels.PerWeek).ToString() + "=Per week",
            ((int)ObbeRex.PriceLabels.PerMonth).ToString() + "=Per month"
    };
}
