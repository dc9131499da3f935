/// <summary>
/// How a request was authorised: a without a token, b with the client's own token, c with the
/// shared app token.
/// </summary>
internal enum AuthMode
{
    a = 0,
    b = 1,
    c = 2
}
