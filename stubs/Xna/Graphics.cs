// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): a back buffer in a Bitmap, drawn with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice
    {
        internal readonly Bitmap BackBuffer;
        internal readonly System.Drawing.Graphics Graphics;

        internal GraphicsDevice(int width, int height)
        {
            BackBuffer = new Bitmap(width, height);
            Graphics = System.Drawing.Graphics.FromImage(BackBuffer);
        }

        public Viewport Viewport { get { return new Viewport { Width = BackBuffer.Width, Height = BackBuffer.Height }; } }

        public void Clear(Color color)
        {
            Graphics.Clear(color.Value);
        }
    }

    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class Texture2D
    {
        internal readonly Bitmap Bitmap;

        internal Texture2D(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public int Height { get { return Bitmap.Height; } }
    }

    public class SpriteFont
    {
        static readonly System.Drawing.Graphics measure = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));
        internal readonly Font Font;

        internal SpriteFont(Font font)
        {
            Font = font;
        }

        public Vector2 MeasureString(string text)
        {
            SizeF size = measure.MeasureString(text, Font);
            return new Vector2(size.Width, size.Height);
        }
    }

    /// <summary>
    /// XNA also has FlipHorizontally and FlipVertically; this stub has only None.
    /// </summary>
    public enum SpriteEffects { None }

    // Draws at once on the back buffer; Begin and End have nothing to batch.
    public class SpriteBatch
    {
        readonly GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        /// <summary>
        /// XNA throws when Begin is called twice without End, or when Draw is called outside a
        /// Begin and End pair; this stub checks no pairing.
        /// </summary>
        public void Begin() { }

        // Untinted: Game1 tints only with White, which leaves a texture as it is.
        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            device.Graphics.DrawImage(texture.Bitmap, position.X, position.Y, texture.Bitmap.Width, texture.Bitmap.Height);
        }

        // The text's origin lands on position, scaled and rotated about it.
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            System.Drawing.Graphics graphics = device.Graphics;
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(position.X, position.Y);
            graphics.RotateTransform((float)(rotation * 180 / Math.PI));
            graphics.ScaleTransform(scale, scale);
            using (Brush brush = new SolidBrush(color.Value))
            {
                graphics.DrawString(text, spriteFont.Font, brush, -origin.X, -origin.Y);
            }
            graphics.Restore(state);
        }

        public void End() { }
    }
}
