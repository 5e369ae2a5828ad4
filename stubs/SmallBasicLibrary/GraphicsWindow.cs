// Stand-in for Small Basic's GraphicsWindow: one Windows Forms window, shown on first use, whose
// message loop runs on a thread of its own so that clicks and keys are handled while the
// program's thread runs. Drawing goes into a bitmap under a lock, without a round trip to the
// window's thread; a timer there repaints what changed.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public static class GraphicsWindow
    {
        internal static readonly object Drawing = new object();
        private static Thread thread;
        private static Window window;
        private static Bitmap bitmap;
        private static Graphics graphics;
        private static Pen pen = new Pen(Color.Black);
        private static volatile string lastKey = "";

        internal static Color Brush { get; private set; } = Color.Black;
        internal static Font Font { get; private set; } = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Pixel);

        /// <summary>
        /// Here and in the settings below, the stub gives only a setter. Small Basic's
        /// GraphicsWindow also lets the program read each of these values.
        /// </summary>
        public static Primitive BackgroundColor
        {
            set { Invoke(form => form.BackColor = ColorTranslator.FromHtml(value.ToString())); }
        }

        public static Primitive Width
        {
            set { Invoke(form => form.ClientSize = new Size((int)value.Number, form.ClientSize.Height)); }
        }

        public static Primitive Height
        {
            set { Invoke(form => form.ClientSize = new Size(form.ClientSize.Width, (int)value.Number)); }
        }

        public static Primitive Top
        {
            set { Invoke(form => form.Top = (int)value.Number); }
        }

        public static Primitive Left
        {
            set { Invoke(form => form.Left = (int)value.Number); }
        }

        public static Primitive Title
        {
            set { Invoke(form => form.Text = value.ToString()); }
        }

        public static Primitive CanResize
        {
            set
            {
                bool canResize = Primitive.ConvertToBoolean(value);
                Invoke(form => {
                    form.FormBorderStyle = canResize ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
                    form.MaximizeBox = canResize;
                });
            }
        }

        public static Primitive PenWidth
        {
            set { pen = new Pen(pen.Color, (float)value.Number); }
        }

        public static Primitive PenColor
        {
            set { pen = new Pen(ColorTranslator.FromHtml(value.ToString()), pen.Width); }
        }

        public static Primitive BrushColor
        {
            set { Brush = ColorTranslator.FromHtml(value.ToString()); }
        }

        public static Primitive FontSize
        {
            set { Font = new Font(Font.FontFamily, (float)value.Number, GraphicsUnit.Pixel); }
        }

        public static Primitive LastKey
        {
            get { return lastKey; }
        }

        public static void DrawRectangle(Primitive x, Primitive y, Primitive width, Primitive height)
        {
            Draw(canvas => canvas.DrawRectangle(pen, (float)x.Number, (float)y.Number, (float)width.Number, (float)height.Number));
        }

        public static void FillRectangle(Primitive x, Primitive y, Primitive width, Primitive height)
        {
            using (var brush = new SolidBrush(Brush)) {
                Draw(canvas => canvas.FillRectangle(brush, (float)x.Number, (float)y.Number, (float)width.Number, (float)height.Number));
            }
        }

        internal static void Draw(Action<Graphics> draw)
        {
            Show();
            lock (Drawing) {
                draw(graphics);
                window.Changed = true;
            }
        }

        internal static void Invoke(Action<Form> action)
        {
            Show();
            window.Invoke(action, window);
        }

        internal static void WaitUntilClosed()
        {
            thread?.Join();
        }

        private static void Show()
        {
            if (window != null) {
                return;
            }
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            bitmap = new Bitmap(screen.Width, screen.Height);
            graphics = Graphics.FromImage(bitmap);
            var shown = new ManualResetEvent(false);
            thread = new Thread(() => {
                window = new Window();
                window.Shown += (sender, e) => shown.Set();
                Application.Run(window);
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            shown.WaitOne();
        }

        private sealed class Window : Form
        {
            internal volatile bool Changed;

            internal Window()
            {
                DoubleBuffered = true;
                StartPosition = FormStartPosition.Manual;
                var timer = new System.Windows.Forms.Timer { Interval = 20, Enabled = true };
                timer.Tick += (sender, e) => {
                    if (Changed) {
                        Changed = false;
                        Invalidate();
                    }
                };
            }

            // Sees every key, the arrows too, also while a button has the focus.
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                lastKey = (keyData & Keys.KeyCode).ToString();
                return base.ProcessCmdKey(ref msg, keyData);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                lock (Drawing) {
                    e.Graphics.DrawImage(bitmap, 0, 0);
                    Shapes.Paint(e.Graphics);
                }
            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                Environment.Exit(0);
            }
        }
    }
}
