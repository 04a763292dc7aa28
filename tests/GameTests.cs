using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;
using Keys = Microsoft.Xna.Framework.Input.Keys;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Windows Forms wants one thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Finds an instance field, public or not, on the object's runtime type; a private field of
        /// a base class is not found. An unknown name gives null, so Field and SetField then throw
        /// NullReferenceException.
        /// </summary>
        static FieldInfo Info(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        }

        static object Field(object owner, string name)
        {
            return Info(owner, name).GetValue(owner);
        }

        static void SetField(object owner, string name, object value)
        {
            Info(owner, name).SetValue(owner, value);
        }

        // Segment i of the snake, or the food when i is -1.
        static object CellObject(Game1 game, int i)
        {
            return i < 0 ? Field(game, "Fruit") : ((Array)Field(game, "_snakebody")).GetValue(i);
        }

        static Point Cell(Game1 game, int i)
        {
            // Coordinates are pixels, and cells are 64 apart.
            return new Point((int)Field(CellObject(game, i), "x"), (int)Field(CellObject(game, i), "y"));
        }

        static void Place(Game1 game, int i, int x, int y)
        {
            SetField(CellObject(game, i), "x", x);
            SetField(CellObject(game, i), "y", y);
        }

        // Runs the game as Program does, closing every open window after the given time.
        static TimeSpan RunClosingAfter(Game1 game, int milliseconds)
        {
            // A Windows Forms timer ticks on the thread that pumps messages, so it fires inside
            // the Application.Run loop of game.Run. The ToList copy lets forms close while the
            // list is walked, since closing a form changes OpenForms.
            using (Timer timer = new Timer { Interval = milliseconds })
            {
                timer.Tick += delegate
                {
                    timer.Stop();
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        form.Close();
                };
                timer.Start();
                System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                game.Run();
                // This time covers the whole of Run, including UnloadContent after the loop ends.
                return clock.Elapsed;
            }
        }

        static Game1 Started()
        {
            Game1 game = new Game1();
            // Creates the device and runs Initialize, which loads content; no loop runs, so each
            // test advances the game with Step.
            game.Start();
            return game;
        }

        static Color TextureColour(string name)
        {
            // Only pixel (0,0) is read, so each draw check below compares a single pixel of the
            // texture.
            using (Bitmap bitmap = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", name + ".png")))
                return bitmap.GetPixel(0, 0);
        }

        [Fact]
        public void StartDrawsSnakeFoodAndScore()
        {
            using (Game1 game = Started())
            {
                // Zero updates and then one Draw: the frame exactly as loading left it.
                game.Step(0);
                Bitmap backBuffer = game.GraphicsDevice.BackBuffer;
                // The game asks for a 1024 by 960 back buffer, which is 16 by 15 cells of 64
                // pixels.
                Assert.Equal(new Size(1024, 960), backBuffer.Size);
                // The head's top-left pixel lands at 320,320, and the two body segments sit one
                // and two cells to its left.
                Assert.Equal(TextureColour("thehead"), backBuffer.GetPixel(320, 320));
                Assert.Equal(TextureColour("body"), backBuffer.GetPixel(256, 320));
                Assert.Equal(TextureColour("body"), backBuffer.GetPixel(192, 320));
                Point food = Cell(game, -1);
                // The food must lie on the 64-pixel grid with its whole cell inside the buffer:
                // 960 + 64 = 1024 and 896 + 64 = 960.
                Assert.True(food.X % 64 == 0 && food.Y % 64 == 0 && food.X <= 960 && food.Y <= 896, food.ToString());
                // This pixel is read at the cell's centre, 32 pixels in.
                Assert.Equal(TextureColour("fod"), backBuffer.GetPixel(food.X + 32, food.Y + 32));
                Assert.Equal(0, Field(game, "score"));
            }
        }

        [Fact]
        public void MovesEverySixthUpdateAndArrowsSteerWithUpFirst()
        {
            using (Game1 game = Started())
            {
                try
                {
                    // Five updates leave the head where it is. The sixth moves it one cell right,
                    // 64 pixels, and segment 1 takes its old cell.
                    game.Step(5);
                    Assert.Equal(new Point(320, 320), Cell(game, 0));
                    game.Step(1);
                    Assert.Equal(new Point(384, 320), Cell(game, 0));
                    Assert.Equal(new Point(320, 320), Cell(game, 1));
                    // With all four arrows held, the next move goes up, from y 320 to 256.
                    foreach (Keys key in new[] { Keys.Right, Keys.Left, Keys.Down, Keys.Up })
                        Keyboard.Set(key, true);
                    game.Step(6);
                    Assert.Equal(new Point(384, 256), Cell(game, 0));
                    // Up, Down and Left are released in turn. The test expects 2 while Down is
                    // still held, 1 while Left is and 0 with only Right held, so the order of
                    // priority is Up, Down, Left, Right.
                    int[] expected = { 2, 1, 0 };
                    Keys[] released = { Keys.Up, Keys.Down, Keys.Left };
                    for (int i = 0; i < released.Length; i++)
                    {
                        Keyboard.Set(released[i], false);
                        game.Step(1);
                        Assert.Equal(expected[i], Field(game, "direction"));
                    }
                    // By update 30000 (500 s) the 166667-tick step is 1 ms past the 100 ms marks.
                    Place(game, -1, 0, 0);
                    // Fifteen updates have run so far (5 + 1 + 6 + 3), so this brings the total to
                    // 30000. The food at 0,0 is off row 256, and the head runs right until the
                    // wall stops it at 960.
                    game.Step(30000 - 15);
                    Assert.Equal(new Point(960, 256), Cell(game, 0));
                    // Even after that long run, Down must give exactly one move in six updates,
                    // from y 256 to 320.
                    Keyboard.Set(Keys.Down, true);
                    game.Step(6);
                    Assert.Equal(new Point(960, 320), Cell(game, 0));
                }
                finally
                {
                    Keyboard.ReleaseAll();
                }
            }
        }

        [Fact]
        public void EatingScoresGrowsMovesFoodAndChimes()
        {
            TextWriter standardOutput = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                using (Game1 game = Started())
                {
                    // The food is one cell right of the head, where the sixth update moves it.
                    Place(game, -1, 384, 320);
                    game.Step(7);
                    Assert.Equal(10, Field(game, "score"));
                    Assert.Equal(4, Field(game, "countsnake"));
                    // The new fourth segment starts on top of the old tail.
                    Assert.Equal(Cell(game, 2), Cell(game, 3));
                    Point food = Cell(game, -1);
                    Assert.True(food.X % 64 == 0 && food.Y % 64 == 0, food.ToString());
                    // The food must move to a grid cell clear of all four segments.
                    Assert.DoesNotContain(food, Enumerable.Range(0, 4).Select(i => Cell(game, i)));
                    Assert.Contains("cue played: chimes", output.ToString());

                    // The 98th food grows the snake past slot 100.
                    SetField(game, "countsnake", 100);
                    Place(game, -1, Cell(game, 0).X, Cell(game, 0).Y);
                    // The eighth update is not a move step, so the food is taken where the head
                    // already stands.
                    game.Step(1);
                    Assert.Equal(101, Field(game, "countsnake"));
                }
            }
            finally
            {
                Console.SetOut(standardOutput);
            }
        }

        [Fact]
        public void WallAndOwnBodyBlockTheSnakeUntilAClearDirection()
        {
            using (Game1 game = Started())
            {
                try
                {
                    // The head is in the last column (960 + 64 = 1024) and moving right, with its
                    // segments behind it.
                    Place(game, 0, 960, 320);
                    Place(game, 1, 896, 320);
                    Place(game, 2, 832, 320);
                    game.Step(6);
                    // The wall stops the whole snake, so the head and the tail both keep their
                    // cells.
                    Assert.Equal(new Point(960, 320), Cell(game, 0));
                    Assert.Equal(new Point(832, 320), Cell(game, 2));
                    // Left would turn the head onto segment 1 at 896, so the snake stays blocked.
                    Keyboard.Set(Keys.Left, true);
                    game.Step(6);
                    Assert.Equal(new Point(960, 320), Cell(game, 0));
                    // Down outranks Left, which is still held, and the cell below the head is
                    // free.
                    Keyboard.Set(Keys.Down, true);
                    game.Step(6);
                    Assert.Equal(new Point(960, 384), Cell(game, 0));
                    Assert.Equal(new Point(960, 320), Cell(game, 1));
                }
                finally
                {
                    Keyboard.ReleaseAll();
                }
            }
            // A window resized under XNA gives a back buffer that is no multiple of 64 wide.
            using (Game1 game = new Game1())
            {
                ((Microsoft.Xna.Framework.GraphicsDeviceManager)Field(game, "graphics")).PreferredBackBufferWidth = 1000;
                // The width must be set before Start, because CreateDevice sizes the back buffer
                // from the preferred width.
                game.Start();
                Place(game, 0, 960, 320);
                game.Step(6);
                // A cell at 1024 would not fit within 1000 pixels, so the test expects the head at
                // 960 to stay.
                Assert.Equal(new Point(960, 320), Cell(game, 0));
            }
        }

        [Fact]
        public void Form1OpensOnceAtTheBottomEdgeAfterFiveFoodsAndForm2OnceAt120()
        {
            using (Game1 game = Started())
            {
                try
                {
                    // The head is on the bottom row: 896 + 64 = 960.
                    Place(game, 0, 320, 896);
                    SetField(game, "count", 4);
                    // With count at 4, Form1 stays closed even though the head is at the edge.
                    game.Step(1);
                    Assert.Empty(Application.OpenForms.OfType<Form1>());
                    SetField(game, "count", 5);
                    game.Step(1);
                    // A second update in the same state must not open another Form1.
                    game.Step(1);
                    Assert.Single(Application.OpenForms.OfType<Form1>());
                    Assert.Empty(Application.OpenForms.OfType<Form2>());
                    SetField(game, "score", 120);
                    game.Step(1);
                    // Likewise, two updates at score 120 must leave exactly one Form2.
                    game.Step(1);
                    Assert.Single(Application.OpenForms.OfType<Form2>());
                }
                finally
                {
                    // Open forms would otherwise outlive the test.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                        form.Close();
                }
            }
        }

        [Fact]
        public void BackButtonOrClosingTheWindowEndsRun()
        {
            // With Back pressed, the game must leave Run well before the 5 s timer closes the
            // window.
            GamePad.SetBack(ButtonState.Pressed);
            try
            {
                using (Game1 game = new Game1())
                    Assert.True(RunClosingAfter(game, 5000) < TimeSpan.FromSeconds(5));
            }
            finally
            {
                // GamePad is static, so Back is released for later tests.
                GamePad.SetBack(ButtonState.Released);
            }
            // Without Back, closing every window after 300 ms must be enough for Run to return.
            using (Game1 game = new Game1())
                RunClosingAfter(game, 300);
        }
    }
}
