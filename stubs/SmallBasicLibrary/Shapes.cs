// Stand-in for Small Basic's Shapes: texts and rectangles that lie above the drawing, in the
// order added, and can be moved and hidden by name.
using System.Collections.Generic;
using System.Drawing;

namespace Microsoft.SmallBasic.Library
{
    public static class Shapes
    {
        private static readonly List<Shape> shapes = new List<Shape>();

        public static Primitive AddText(Primitive text)
        {
            return Add(new Shape { Text = text.ToString() }, "Text");
        }

        public static Primitive AddRectangle(Primitive width, Primitive height)
        {
            // The stub paints this rectangle with the brush colour only and draws no outline.
            // Small Basic's rectangle shape also draws its border with the current pen colour and
            // width.
            return Add(new Shape { Width = (float)width.Number, Height = (float)height.Number }, "Rectangle");
        }

        public static void Move(Primitive shapeName, Primitive x, Primitive y)
        {
            GraphicsWindow.Draw(canvas => {
                Shape shape = Find(shapeName);
                shape.X = (float)x.Number;
                shape.Y = (float)y.Number;
            });
        }

        public static void HideShape(Primitive shapeName)
        {
            GraphicsWindow.Draw(canvas => Find(shapeName).Visible = false);
        }

        internal static void Paint(Graphics canvas)
        {
            foreach (Shape shape in shapes) {
                if (!shape.Visible) {
                    continue;
                }
                using (var brush = new SolidBrush(shape.Color)) {
                    if (shape.Text != null) {
                        canvas.DrawString(shape.Text, shape.Font, brush, shape.X, shape.Y);
                    }
                    else {
                        canvas.FillRectangle(brush, shape.X, shape.Y, shape.Width, shape.Height);
                    }
                }
            }
        }

        private static Primitive Add(Shape shape, string kind)
        {
            shape.Color = GraphicsWindow.Brush;
            shape.Font = GraphicsWindow.Font;
            GraphicsWindow.Draw(canvas => {
                shapes.Add(shape);
                shape.Name = kind + shapes.Count;
            });
            return shape.Name;
        }

        private static Shape Find(Primitive shapeName)
        {
            return shapes.Find(shape => shape.Name == shapeName.ToString()) ?? new Shape();
        }

        private sealed class Shape
        {
            internal string Name;
            internal string Text;
            internal float X, Y, Width, Height;
            internal Color Color;
            internal Font Font;
            internal bool Visible = true;
        }
    }
}
