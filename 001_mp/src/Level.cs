/// <summary>
/// Three ordered levels numbered 0 to 2, so default(Level) is First.
/// </summary>
internal enum Level
{
    First = 0,
    Second = 1,
    Third = 2
}
