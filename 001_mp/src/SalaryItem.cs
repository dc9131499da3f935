/// <summary>
/// One entry of a salary list: its id, the text the row shows and whether it is selected. A Java
/// object, so an adapter can hand it out as its item.
/// </summary>
class SalaryItem : Java.Lang.Object
{
    long id;
    string text;
    bool selected;

    public SalaryItem ( long id, string text )
    {
        this.id = id;
        this.text = text;
    }

    public bool Selected
    {
        get { return selected; }
        set { selected = value; }
    }

    public long GetId ()
    {
        return id;
    }

    /// <summary>
    /// The row shows this text.
    /// </summary>
    public override string ToString ()
    {
        return text;
    }
}
