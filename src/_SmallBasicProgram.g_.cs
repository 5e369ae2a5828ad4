/*
 * Runs a Tron-style light-cycle game on the Small Basic library. init sets up the window, draws a
 * grid of 10-pixel cells and records every cell in the global "Grid" array as "Empty"; startmenu
 * then covers the board with a black overlay and buttons. _Main waits until the ButtonClicked
 * handler start_game sees the Start Game button, then calls play once per tick. Each play call
 * moves the player's cyan cycle by the arrow keys and the computer's yellow cycle by a fixed
 * up-then-right rule, marking each newly entered cell "Wall". All state lives in static Primitive
 * fields shared by these subroutines, and entering any cell that is not "Empty" leads to
 * game_over, which ends the program.
 */
using Microsoft.SmallBasic.Library;

/// <summary>
/// Class representing the SmallBasic program.
/// </summary>
internal sealed class _SmallBasicProgram
{
    /// <summary>
    /// Last key read from GraphicsWindow.LastKey in play; only the four arrow names are copied into
    /// direction.
    /// </summary>
    private static Primitive key;
    /// <summary>
    /// Holds the text "False" until start_game stores "True"; _Main polls it to leave the menu
    /// wait.
    /// </summary>
    private static Primitive play_game;
    private static Primitive computer_x;
    private static Primitive computer_y;
    private static Primitive score_comp;
    private static Primitive score_player;
    /// <summary>
    /// Direction of the player's last forward move, starting as "None" so any first heading is
    /// allowed; play compares it with direction to block a reversal.
    /// </summary>
    private static Primitive last_input;
    /// <summary>
    /// Requested heading, starting as "Left", so the player moves left from (800, 375) before any
    /// key is pressed.
    /// </summary>
    private static Primitive direction;
    private static Primitive move_no;
    /// <summary>
    /// Pixel position of the top-left corner of the player's head cell; every step is 10, so it
    /// stays on grid cell corners.
    /// </summary>
    private static Primitive player_x;
    private static Primitive player_y;
    private static Primitive gw_height;
    private static Primitive gw_width;
    private static Primitive cscore_display;
    private static Primitive pscore_display;
    /// <summary>
    /// Row and column counters used only while init builds the grid.
    /// </summary>
    private static Primitive t;
    private static Primitive i;
    private static Primitive title_background;
    private static Primitive start_game_button;
    private static Primitive high_scores_button;
    private static Primitive how_to_play_button;
    private static Primitive code_listing_button;
    /// <summary>
    /// Each first holds the Grid value of one neighbour of the computer's cell, then is replaced by
    /// "True" when that value was "Empty" and "False" otherwise.
    /// </summary>
    private static Primitive up_free;
    private static Primitive down_free;
    private static Primitive left_free;
    private static Primitive right_free;

    /// <summary>
    /// Defines the entry point of the program.
    /// </summary>
    internal static void _Main()
    {
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
        init();
        startmenu();
        // Attached after startmenu so the buttons exist; every button raises this event, and
        // start_game filters by LastClickedButton.
        Microsoft.SmallBasic.Library.Controls.ButtonClicked += new Microsoft.SmallBasic.Library.SmallBasicCallback(start_game);
        // Polls every 10 ms until the click handler changes play_game to "True".
        if (Primitive.ConvertToBoolean(play_game == "False")) {
            while (true) {
                if (!Primitive.ConvertToBoolean(play_game == "False")) {
                    break;
                }
                Microsoft.SmallBasic.Library.Program.Delay(10);
            }
        }
        while (true) {
            // Grid cells in this class only ever hold "Empty" or "Wall", so in practice play
            // repeats until game_over ends the program.
            if (!Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Array.GetValue("Grid", computer_x + ", " + (computer_y - 10)) != "Poop")) {
                break;
            }
            play();
        }
        Microsoft.SmallBasic.Library.TextWindow.WriteLine("Done");
        Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
    } // _Main()

    /// <summary>
    /// Sub-routine: init
    /// </summary>
    internal static void init()
    {
        // The two starting cells, (800, 375) and (200, 375), both lie on the grid built below: 375
        // is 45 plus 33 rows of 10.
        play_game = "False";
        score_comp = 0;
        score_player = 0;
        last_input = "None";
        direction = "Left";
        move_no = 0;
        player_x = 800;
        player_y = 375;
        computer_x = 200;
        computer_y = 375;
        gw_height = 745;
        gw_width = 1000;
        Microsoft.SmallBasic.Library.GraphicsWindow.BackgroundColor = "Black";
        Microsoft.SmallBasic.Library.GraphicsWindow.Width = gw_width;
        Microsoft.SmallBasic.Library.GraphicsWindow.Height = gw_height;
        Microsoft.SmallBasic.Library.GraphicsWindow.Top = 150;
        Microsoft.SmallBasic.Library.GraphicsWindow.Left = 450;
        Microsoft.SmallBasic.Library.GraphicsWindow.Title = "Tron Game";
        Microsoft.SmallBasic.Library.GraphicsWindow.CanResize = "False";
        Microsoft.SmallBasic.Library.GraphicsWindow.PenWidth = 10;
        Microsoft.SmallBasic.Library.GraphicsWindow.PenColor = "PaleTurquoise";
        Microsoft.SmallBasic.Library.GraphicsWindow.DrawRectangle(5, 40, gw_width, gw_height - 35);
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Yellow";
        Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = 20;
        cscore_display = Microsoft.SmallBasic.Library.Shapes.AddText("Computer : " + score_comp);
        Microsoft.SmallBasic.Library.Shapes.Move(cscore_display, 10, 5);
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
        pscore_display = Microsoft.SmallBasic.Library.Shapes.AddText("You : " + score_player);
        Microsoft.SmallBasic.Library.Shapes.Move(pscore_display, gw_width - 90, 5);
        Microsoft.SmallBasic.Library.GraphicsWindow.PenColor = "DimGray";
        // The grid covers rows t = 45 to 735 and columns i = 10 to 990, which gives 70 rows of 99
        // cells.
        Microsoft.SmallBasic.Library.GraphicsWindow.PenWidth = 1d / 6d;
        t = 45;
        while (true) {
            if (!Primitive.ConvertToBoolean(t <= gw_height - 10)) {
                break;
            }
            i = 10;
            while (true) {
                if (!Primitive.ConvertToBoolean(i <= gw_width - 10)) {
                    break;
                }
                Microsoft.SmallBasic.Library.GraphicsWindow.DrawRectangle(i, t, 10, 10);
                // Keys have the form "x, y", for example "800, 375", and play and crash_detect
                // must build them in exactly this format, space included, or lookups find no
                // "Empty" value.
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", i + ", " + t, "Empty");
                i += 10;
            }
            t += 10;
        }
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
        // Each start cell is marked "Wall" at once, so neither cycle can move back into it.
        Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
        Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Yellow";
        Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(computer_x, computer_y, 10, 10);
        Microsoft.SmallBasic.Library.Array.SetValue("Grid", computer_x + ", " + computer_y, "Wall");
    } // init()

    /// <summary>
    /// Sub-routine: startmenu
    /// </summary>
    internal static void startmenu()
    {
        Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Black";
        // The overlay is 100 pixels larger than the window each way, hiding the grid and score
        // texts until start_game hides it.
        title_background = Microsoft.SmallBasic.Library.Shapes.AddRectangle(gw_width + 100, gw_height + 100);
        // With a width of 1000 and a height of 745, the three menu buttons sit at x 450 and y
        // 372.5, 422.5 and 472.5.
        start_game_button = Microsoft.SmallBasic.Library.Controls.AddButton("Start Game", gw_width / 2 - 50, gw_height / 2);
        high_scores_button = Microsoft.SmallBasic.Library.Controls.AddButton("High Scores", gw_width / 2 - 50, gw_height / 2 + 50);
        how_to_play_button = Microsoft.SmallBasic.Library.Controls.AddButton("How to Play", gw_width / 2 - 50, gw_height / 2 + 100);
        code_listing_button = Microsoft.SmallBasic.Library.Controls.AddButton("View Code Listing", gw_width - 200, gw_height - 40);
    } // startmenu()

    /// <summary>
    /// Sub-routine: start_game
    /// </summary>
    internal static void start_game()
    {
        // Clicks on the other three buttons fall through and change nothing.
        if (Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Controls.LastClickedButton == start_game_button)) {
            play_game = "True";
            Microsoft.SmallBasic.Library.Shapes.HideShape(title_background);
            Microsoft.SmallBasic.Library.Controls.HideControl(start_game_button);
            Microsoft.SmallBasic.Library.Controls.HideControl(high_scores_button);
            Microsoft.SmallBasic.Library.Controls.HideControl(how_to_play_button);
            Microsoft.SmallBasic.Library.Controls.HideControl(code_listing_button);
        }
    } // start_game()

    /// <summary>
    /// Sub-routine: play
    /// </summary>
    internal static void play()
    {
        // LastKey keeps the most recent key, so with no new press the previous heading carries on.
        key = Microsoft.SmallBasic.Library.GraphicsWindow.LastKey;
        if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_Or(Primitive.op_Or(key == "Up", key == "Down"), key == "Left"), key == "Right"))) {
            direction = key;
        }
        move_no += 1;
        if (Primitive.ConvertToBoolean(direction == "Up")) {
            // A reversal is refused: for example, after moving Down, a press of Up reaches the
            // else branch, which keeps adding 10 to y and leaves last_input as "Down", so the
            // cycle does not run into its own trail.
            if (Primitive.ConvertToBoolean(last_input != "Down")) {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_y -= 10;
                // crash_detect must run after the coordinate change and before the new cell is set
                // to "Wall", or it would find the marker just written and end every move.
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
                last_input = "Up";
            }
            else {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_y += 10;
                // Drawn before crash_detect, unlike the other branches.
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                crash_detect();
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
            }
        }
        else if (Primitive.ConvertToBoolean(direction == "Down")) {
            if (Primitive.ConvertToBoolean(last_input != "Up")) {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_y += 10;
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
                last_input = "Down";
            }
            else {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_y -= 10;
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
            }
        }
        else if (Primitive.ConvertToBoolean(direction == "Right")) {
            // Same pattern as Up and Down, on the x axis, with Right refused right after Left.
            if (Primitive.ConvertToBoolean(last_input != "Left")) {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_x += 10;
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
                last_input = "Right";
            }
            else {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_x -= 10;
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
            }
        }
        else if (Primitive.ConvertToBoolean(direction == "Left")) {
            if (Primitive.ConvertToBoolean(last_input != "Right")) {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_x -= 10;
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
                last_input = "Left";
            }
            else {
                Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Cyan";
                player_x += 10;
                crash_detect();
                Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(player_x, player_y, 10, 10);
                Microsoft.SmallBasic.Library.Array.SetValue("Grid", player_x + ", " + player_y, "Wall");
            }
        }
        // Keys beyond the grid never hold "Empty", so the border counts as blocked; the player has
        // already moved, so a Wall it just laid can block the computer this tick.
        up_free = Microsoft.SmallBasic.Library.Array.GetValue("Grid", computer_x + ", " + (computer_y - 10));
        down_free = Microsoft.SmallBasic.Library.Array.GetValue("Grid", computer_x + ", " + (computer_y + 10));
        left_free = Microsoft.SmallBasic.Library.Array.GetValue("Grid", (computer_x - 10) + ", " + computer_y);
        right_free = Microsoft.SmallBasic.Library.Array.GetValue("Grid", (computer_x + 10) + ", " + computer_y);
        if (Primitive.ConvertToBoolean(up_free != "Empty")) {
            up_free = "False";
        }
        else {
            up_free = "True";
        }
        if (Primitive.ConvertToBoolean(down_free != "Empty")) {
            down_free = "False";
        }
        else {
            down_free = "True";
        }
        if (Primitive.ConvertToBoolean(left_free != "Empty")) {
            left_free = "False";
        }
        else {
            left_free = "True";
        }
        if (Primitive.ConvertToBoolean(right_free != "Empty")) {
            right_free = "False";
        }
        else {
            right_free = "True";
        }
        // The computer goes up when it can and otherwise right; when the right cell is taken too,
        // or off the grid, it crashes and the game ends.
        if (Primitive.ConvertToBoolean(up_free == "True")) {
            Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Yellow";
            computer_y -= 10;
            Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(computer_x, computer_y, 10, 10);
            Microsoft.SmallBasic.Library.Array.SetValue("Grid", computer_x + ", " + computer_y, "Wall");
        }
        else {
            // Example: from (200, 375) the computer climbs to (200, 45), where (200, 35) is off
            // the grid, then moves along the top row; at (990, 45) the cell (1000, 45) is off the
            // grid too, so game_over is called unless a Wall stops it sooner.
            if (Primitive.ConvertToBoolean(right_free == "False")) {
                game_over();
            }
            Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Yellow";
            computer_x += 10;
            Microsoft.SmallBasic.Library.GraphicsWindow.FillRectangle(computer_x, computer_y, 10, 10);
            Microsoft.SmallBasic.Library.Array.SetValue("Grid", computer_x + ", " + computer_y, "Wall");
        }
        // Sets the pace: both cycles advance one cell per call, roughly every 50 ms plus drawing
        // time.
        Microsoft.SmallBasic.Library.Program.Delay(50);
    } // play()

    /// <summary>
    /// Sub-routine: crash_detect
    /// </summary>
    internal static void crash_detect()
    {
        // Checks only the player's head cell; the computer's blocked cells are judged in play from
        // its neighbour lookups.
        if (Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Array.GetValue("Grid", player_x + ", " + player_y) != "Empty")) {
            game_over();
        }
    } // crash_detect()

    /// <summary>
    /// Sub-routine: game_over
    /// </summary>
    internal static void game_over()
    {
        // Program.End stops the whole program, so a crash by either cycle ends the game.
        Microsoft.SmallBasic.Library.Program.End();
    } // game_over()
} // _SmallBasicProgram
