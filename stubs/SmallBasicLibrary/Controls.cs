// Stand-in for Small Basic's Controls: real buttons on the graphics window, above the shapes,
// that report a click by name through ButtonClicked.
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

    public static class Controls
    {
        private static int count;

        public static event SmallBasicCallback ButtonClicked;

        public static Primitive LastClickedButton { get; private set; } = "";

        public static Primitive AddButton(Primitive caption, Primitive left, Primitive top)
        {
            string name = "Button" + ++count;
            GraphicsWindow.Invoke(form => {
                var button = new Button { Name = name, Text = caption.ToString(), AutoSize = true, BackColor = SystemColors.Control };
                button.Location = new Point((int)left.Number, (int)top.Number);
                button.Click += (sender, e) => {
                    LastClickedButton = name;
                    ButtonClicked?.Invoke();
                };
                form.Controls.Add(button);
                button.BringToFront();
            });
            return name;
        }

        public static void HideControl(Primitive controlName)
        {
            GraphicsWindow.Invoke(form => form.Controls[controlName.ToString()].Visible = false);
        }
    }
}
