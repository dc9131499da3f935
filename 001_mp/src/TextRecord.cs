/// <summary>
/// Holds four string values, each exposed through a get/set property over its own private field
/// with no checks, so any value, null included, is stored and returned unchanged.
/// </summary>
public class TextRecord
{
    private string firstValue;
    private string secondValue;
    private string thirdValue;
    private string fourthValue;

    public string FirstValue
    {
        get { return firstValue; }
        set { firstValue = value; }
    }

    public string SecondValue
    {
        get { return secondValue; }
        set { secondValue = value; }
    }

    public string ThirdValue
    {
        get { return thirdValue; }
        set { thirdValue = value; }
    }

    public string FourthValue
    {
        get { return fourthValue; }
        set { fourthValue = value; }
    }
}
