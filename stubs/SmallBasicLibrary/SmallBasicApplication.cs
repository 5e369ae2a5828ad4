// Stand-in for Small Basic's start and end of a program: the graphics window opens on first use,
// and once the program's last call returns, it stays until the user closes it.
namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        public static void BeginProgram()
        {
        }

        public static void EndProgram()
        {
            GraphicsWindow.WaitUntilClosed();
        }
    }
}
