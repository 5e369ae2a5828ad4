// Stand-in for Small Basic's Program and TextWindow: waiting, ending the process, and console text.
using System;
using System.Threading;

namespace Microsoft.SmallBasic.Library
{
    public static class Program
    {
        public static void Delay(Primitive milliseconds)
        {
            Thread.Sleep((int)milliseconds.Number);
        }

        public static void End()
        {
            Environment.Exit(0);
        }
    }

    public static class TextWindow
    {
        private static bool visible;

        public static void WriteLine(Primitive data)
        {
            visible = true;
            Console.WriteLine(data.ToString());
        }

        public static void PauseIfVisible()
        {
            if (visible) {
                // This waits for a key without any prompt. Small Basic's version first writes a
                // line asking the user to press a key.
                Console.ReadKey(true);
            }
        }
    }
}
