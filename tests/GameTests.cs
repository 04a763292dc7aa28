using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Windows Forms wants one thread: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    public class GameTests
    {
        static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).SetValue(owner, value);
        }

        // Segment i of the snake, or the food when i is -1, as (x, y).
        static Point Cell(Game1 game, int i)
        {
            object cell = i < 0 ? Field(game, "Fruit") : ((Array)Field(game, "_snakebody")).GetValue(i);
            return new Point((int)Field(cell, "x"), (int)Field(cell, "y"));
        }

        static void Place(Game1 game, int i, int x, int y)
        {
            object cell = i < 0 ? Field(game, "Fruit") : ((Array)Field(game, "_snakebody")).GetValue(i);
            SetField(cell, "x", x);
            SetField(cell, "y", y);
        }

        static Game1 Started()
        {
            Game1 game = new Game1();
            game.Start();
            return game;
        }

        static Color TextureColour(string name)
        {
            using (Bitmap bitmap = new Bitmap(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", name + ".png")))
                return bitmap.GetPixel(0, 0);
        }

        [Fact]
        public void StartDrawsSnakeFoodAndScore()
        {
            using (Game1 game = Started())
            {
                game.Step(0);
                Bitmap backBuffer = game.GraphicsDevice.BackBuffer;
                Assert.Equal(new Size(1024, 960), backBuffer.Size);
                Assert.Equal(TextureColour("thehead"), backBuffer.GetPixel(320, 320));
                Assert.Equal(TextureColour("body"), backBuffer.GetPixel(256, 320));
                Assert.Equal(TextureColour("body"), backBuffer.GetPixel(192, 320));
                Point food = Cell(game, -1);
                Assert.True(food.X % 64 == 0 && food.Y % 64 == 0 && food.X <= 960 && food.Y <= 896, food.ToString());
                Assert.Equal(TextureColour("fod"), backBuffer.GetPixel(food.X + 32, food.Y + 32));
                Assert.Equal(0, Field(game, "score"));
            }
        }
    }
}
