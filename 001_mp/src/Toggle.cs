/// <summary>
/// A two-state switch whose Off and On map to 0 and 1.
/// </summary>
internal enum Toggle : int {
    Off = 0,
    On = 1,
}
