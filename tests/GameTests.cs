// The game's jobs, through its own subroutines on the Small Basic stand-in, in an X server where
// xdotool clicks and presses keys in the window as a user would.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // With no window manager the drawing area lies at the window's Left and Top.
    private const int Left = 450, Top = 150;
    private const int StartGameX = Left + 1000 / 2 - 50 + 10, StartGameY = Top + 745 / 2 + 10;

    [Fact]
    public void InitFillsTheGridAndWallsTheStartCells()
    {
        _SmallBasicProgram.init();
        Assert.Equal("Empty", Grid("10, 45"));
        Assert.Equal("Empty", Grid("990, 735"));
        Assert.Equal("Wall", Grid("800, 375"));
        Assert.Equal("Wall", Grid("200, 375"));
        Assert.Equal("", Grid("0, 375"));
        Assert.Equal("", Grid("1000, 375"));
        Assert.Equal("", Grid("500, 35"));
        Assert.Equal("", Grid("500, 745"));
    }

    [Fact]
    public void OnlyStartGameHidesTheMenu()
    {
        _SmallBasicProgram.init();
        _SmallBasicProgram.startmenu();
        Controls.ButtonClicked += new SmallBasicCallback(_SmallBasicProgram.start_game);
        Form window = Application.OpenForms[0];
        Func<bool[]> shown = () => (bool[])window.Invoke(new Func<bool[]>(() => window.Controls.Cast<Control>().Select(button => button.Visible).ToArray()));

        Xdotool("mousemove " + StartGameX + " " + (StartGameY + 50) + " click 1");
        Assert.True(Until(() => Controls.LastClickedButton.ToString() != ""));
        Assert.Equal(new[] { true, true, true, true }, shown());

        Xdotool("mousemove " + StartGameX + " " + StartGameY + " click 1");
        Assert.True(Until(() => !shown().Any(visible => visible)));
    }

    [Fact]
    public void PlayMovesBothTrailsAndTheComputerTurnsRightWhenUpIsTaken()
    {
        _SmallBasicProgram.init();
        _SmallBasicProgram.play();
        Assert.Equal("Wall", Grid("790, 375"));
        Assert.Equal("Wall", Grid("200, 365"));

        _SmallBasicProgram.init();
        Microsoft.SmallBasic.Library.Array.SetValue("Grid", "200, 365", "Wall");
        _SmallBasicProgram.play();
        Assert.Equal("Wall", Grid("210, 375"));
    }

    [Fact]
    public void ArrowsSteerThePlayerButCannotReverseIt()
    {
        _SmallBasicProgram.init();
        Press("Up");
        _SmallBasicProgram.play();
        Assert.Equal("Wall", Grid("800, 365"));

        // Refused: the trail keeps going up, in the player's colour after the computer's yellow.
        Press("Down");
        _SmallBasicProgram.play();
        Assert.Equal("Wall", Grid("800, 355"));
        Assert.True(Until(() => Shows(Color.Cyan, Left + 805, Top + 360, 1, 1)));

        // A key that is no arrow leaves the way as it was.
        Press("space");
        _SmallBasicProgram.play();
        Assert.Equal("Wall", Grid("800, 345"));
    }

    [Fact]
    public void ACrashEndsTheGame()
    {
        using (Process game = StartGame()) {
            // Start Game is clicked until the menu is up and takes it; then no key is pressed and
            // the player runs left into the computer's start cell.
            Stopwatch clock = Stopwatch.StartNew();
            while (!game.WaitForExit(1000) && clock.Elapsed.TotalSeconds < 60) {
                Xdotool("mousemove " + StartGameX + " " + StartGameY + " click 1");
            }
            if (!game.HasExited) {
                game.Kill();
            }
            Assert.True(game.HasExited);
            Assert.Equal(0, game.ExitCode);
        }
    }

    [Fact]
    public void TheComputerCrashesWhenUpAndRightAreTaken()
    {
        using (Process game = StartGame()) {
            Assert.True(Until(() => {
                Xdotool("mousemove " + StartGameX + " " + StartGameY + " click 1");
                return Shows(Color.Cyan, Left + 785, Top + 380, 10, 1);
            }));
            // The player circles the arena's right side, well clear of the computer, which goes up
            // to the top row and right along it into the edge.
            Xdotool("mousemove " + (Left + 50) + " " + (Top + 650) + " key Up");
            Assert.True(Until(() => Shows(Color.Cyan, Left + 600, Top + 130, 210, 1)));
            Xdotool("key Right");
            Assert.True(Until(() => Shows(Color.Cyan, Left + 925, Top + 85, 1, 50)));
            Xdotool("key Down");
            Assert.True(Until(() => Shows(Color.Cyan, Left + 900, Top + 630, 100, 1)));
            Xdotool("key Left");
            Assert.True(Until(() => Shows(Color.Yellow, Left + 950, Top + 50, 50, 1)));
            bool ended = game.WaitForExit(2000);
            if (!ended) {
                game.Kill();
            }
            Assert.True(ended);
            Assert.Equal(0, game.ExitCode);
        }
    }

    private static Process StartGame()
    {
        string exe = new Uri(typeof(_SmallBasicProgram).Assembly.CodeBase).LocalPath;
        return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
    }

    private static string Grid(string cell)
    {
        return Microsoft.SmallBasic.Library.Array.GetValue("Grid", cell).ToString();
    }

    private static void Press(string key)
    {
        Xdotool("mousemove " + (Left + 50) + " " + (Top + 650) + " key " + key);
        Assert.True(Until(() => GraphicsWindow.LastKey.ToString().Equals(key, StringComparison.OrdinalIgnoreCase)));
    }

    private static bool Shows(Color color, int x, int y, int width, int height)
    {
        using (var shot = new Bitmap(width, height))
        using (Graphics graphics = Graphics.FromImage(shot)) {
            graphics.CopyFromScreen(x, y, 0, 0, new Size(width, height));
            return Enumerable.Range(0, width * height).Any(i => shot.GetPixel(i % width, i / width).ToArgb() == color.ToArgb());
        }
    }

    private static void Xdotool(string arguments)
    {
        Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit();
    }

    private static bool Until(Func<bool> condition)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition()) {
            if (clock.Elapsed.TotalSeconds > 10) {
                return false;
            }
            Thread.Sleep(50);
        }
        return true;
    }
}
