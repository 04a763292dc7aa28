// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Content): loads PNG textures and font descriptions in place of built .xnb files.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public string RootDirectory { get; set; }

        // Texture2D from name.png; SpriteFont from name.spritefont, XNA's font description (FontName, Size in points).
        public T Load<T>(string assetName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory, assetName);
            if (typeof(T) == typeof(Texture2D))
                return (T)(object)new Texture2D(new Bitmap(path + ".png"));
            if (typeof(T) == typeof(SpriteFont))
            {
                XElement description = XElement.Load(path + ".spritefont");
                string fontName = description.Descendants("FontName").First().Value;
                float size = float.Parse(description.Descendants("Size").First().Value, System.Globalization.CultureInfo.InvariantCulture);
                return (T)(object)new SpriteFont(new Font(fontName, size));
            }
            throw new NotSupportedException("No loader for " + typeof(T).Name);
        }
    }
}
