// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): the game loop in a Windows Forms window, drawn with System.Drawing.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        // XNA 4.0's fixed time step: TimeSpan.FromSeconds(1 / 60.0) would round to 17 ms.
        static readonly TimeSpan TargetElapsedTime = TimeSpan.FromTicks(166667);
        internal GraphicsDeviceManager graphicsDeviceManager;
        TimeSpan totalGameTime;

        public Game()
        {
            Content = new ContentManager();
            Window = new GameWindow();
        }

        public ContentManager Content { get; private set; }
        public GameWindow Window { get; private set; }
        public GraphicsDevice GraphicsDevice { get { return graphicsDeviceManager.GraphicsDevice; } }

        public void Run()
        {
            Start();
            Form form = Window.Form;
            form.ClientSize = new Size(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            form.BackgroundImage = GraphicsDevice.BackBuffer;
            Stopwatch clock = Stopwatch.StartNew();
            using (Timer timer = new Timer { Interval = 15 })
            {
                // A late tick runs every Update that is due, then one Draw.
                timer.Tick += delegate
                {
                    long due = clock.Elapsed.Ticks / TargetElapsedTime.Ticks - totalGameTime.Ticks / TargetElapsedTime.Ticks;
                    if (due > 0 && !form.IsDisposed)
                    {
                        Step((int)due);
                        form.Invalidate();
                    }
                };
                timer.Start();
                Application.Run(form);
            }
            UnloadContent();
        }

        internal void Start()
        {
            graphicsDeviceManager.CreateDevice();
            Initialize();
        }

        internal void Step(int updates)
        {
            for (int i = 0; i < updates; i++)
            {
                totalGameTime += TargetElapsedTime;
                Update(new GameTime(totalGameTime));
            }
            Draw(new GameTime(totalGameTime));
        }

        public void Exit()
        {
            Window.Form.Close();
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        public void Dispose()
        {
            Window.Form.Dispose();
        }
    }

    public class GameTime
    {
        internal GameTime(TimeSpan totalGameTime)
        {
            TotalGameTime = totalGameTime;
        }

        public TimeSpan TotalGameTime { get; private set; }
    }

    public class GameWindow
    {
        internal readonly Form Form = new Form { Text = Application.ProductName, FormBorderStyle = FormBorderStyle.FixedSingle, BackgroundImageLayout = ImageLayout.None };

        internal GameWindow()
        {
            Form.KeyDown += (sender, e) => Keyboard.Set((Input.Keys)e.KeyCode, true);
            Form.KeyUp += (sender, e) => Keyboard.Set((Input.Keys)e.KeyCode, false);
            Form.Deactivate += (sender, e) => Keyboard.ReleaseAll();
            Form.Activated += (sender, e) => Form.Focus();
        }

        // A sizable border; the back buffer keeps its size.
        public bool AllowUserResizing
        {
            get { return Form.FormBorderStyle == FormBorderStyle.Sizable; }
            set { Form.FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle; }
        }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.graphicsDeviceManager = this;
        }

        /// <summary>
        /// Both sizes start at 0 here, and a 0 size makes CreateDevice's Bitmap throw
        /// ArgumentException, unlike XNA, where the defaults are 800 by 480.
        /// </summary>
        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public GraphicsDevice GraphicsDevice { get; private set; }

        internal void CreateDevice()
        {
            GraphicsDevice = new GraphicsDevice(PreferredBackBufferWidth, PreferredBackBufferHeight);
        }
    }

    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator /(Vector2 value, float divider)
        {
            return new Vector2(value.X / divider, value.Y / divider);
        }
    }

    public struct Color
    {
        internal readonly System.Drawing.Color Value;

        Color(System.Drawing.Color value)
        {
            Value = value;
        }

        public static Color CornflowerBlue { get { return new Color(System.Drawing.Color.CornflowerBlue); } }
        public static Color White { get { return new Color(System.Drawing.Color.White); } }
    }

    /// <summary>
    /// Only player One exists here; XNA's PlayerIndex also has Two, Three and Four.
    /// </summary>
    public enum PlayerIndex { One }
}
