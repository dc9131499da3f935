/// <summary>
/// Run modes of the clients: a uses the primary authority and tracker, b the secondary ones.
/// GlobalAppContext is the mode the app starts in.
/// </summary>
public enum Defaults
{
    a = 0,
    b = 1,
    GlobalAppContext = a
}
