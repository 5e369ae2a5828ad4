/// <summary>
/// Starts the Small Basic program, whose generated class has no Main of its own.
/// </summary>
internal static class Start
{
    private static void Main()
    {
        _SmallBasicProgram._Main();
    }
}
