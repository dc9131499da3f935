/// <summary>
/// Body encodings: DefaultOptions is JSON, b is form-urlencoded, c (also Post) is multipart with
/// form fields and files.
/// </summary>
public enum RequestDefaults
{
    DefaultOptions = 0,
    b = 1,
    c = 2,
    Post = c
}
