using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DXPresentation.Tests
{
    // Runs the program on one UI thread, started as Program.Main starts it, on a startup.txt in a fresh folder.
    static class App
    {
        /// <summary>
        /// every body passed to Ui runs on the one thread started below, one at a time, in the
        /// order added
        /// </summary>
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        internal const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        // settings.ini beside the program: each test starts without it
        public static readonly string Settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.ini");

        /// <summary>
        /// WinForms and its COM-based controls need a single-threaded apartment; the thread is a
        /// background one so a test run can end while it still waits for work
        /// </summary>
        static App()
        {
            Thread t = new Thread(() => { foreach (Action a in queue.GetConsumingEnumerable()) a(); });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// runs body on the UI thread and blocks until it ends; each body starts with no
        /// settings.ini and leaves no open form, even when it throws
        /// </summary>
        public static void Ui(Action body)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            queue.Add(() =>
            {
                File.Delete(Settings);
                try { body(); }
                catch (Exception e) { error = e; }
                // copied first, since disposing a form takes it out of OpenForms during the loop
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
                done.Set();
            });
            // after a timeout the body may still be running, and every later body waits behind it
            if (!done.Wait(TimeSpan.FromSeconds(120))) throw new TimeoutException("the UI did not return");
            // the body's exception rides along as the inner exception so the test thread reports
            // it
            if (error != null) throw new Exception(error.Message, error);
        }

        // a fresh folder holding startup.txt (and the given files); the program is started there
        public static string Folder(string script)
        {
            string dir = Path.Combine(Path.GetTempPath(), "dxp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "startup.txt"), script);
            // process-wide: relative names in the script and in the tests resolve here until the
            // next Folder call, on whichever thread made it
            Environment.CurrentDirectory = dir;
            return dir;
        }

        public static MainForm Start(string script)
        {
            Folder(script);
            return Start();
        }

        public static MainForm Start()
        {
            taldeviaLanguage.SetLang(taldeviaLanguage.GetLangFromCulture());
            MainForm f = new MainForm();
            f.Show();
            // lets the form's load handlers and first paint run before a test acts on it
            Pump(300);
            return f;
        }

        /// <summary>
        /// runs the message loop for at least ms; with ms of zero or less it still makes one pass.
        /// Only of use on the UI thread
        /// </summary>
        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        // the control shows whole: it is visible and each of its parents up to the form holds all of it
        public static bool OnScreen(MainForm f, string name)
        {
            Control c = Get<Control>(f, name);
            Rectangle r = c.Bounds;
            // r is moved into each parent's coordinates after that parent is checked: a control at
            // (5,5) in a panel at (10,20) is tested at (15,25) against the panel's parent
            for (Control p = c.Parent; p != null; r.Offset(p.Location), p = p.Parent)
                if (!p.ClientRectangle.Contains(r)) return false;
            // a zero-height control counts as not shown even when it fits
            return c.Visible && r.Height > 0;
        }

        // a text box wide enough to read what it holds
        public static bool Readable(MainForm f, string name)
        {
            TextBox box = Get<ToolStripTextBox>(f, name).TextBox;
            return box.ClientSize.Width >= TextRenderer.MeasureText(box.Text, box.Font).Width;
        }

        // a left click on a tool strip item where it lies, as the message loop hands it to the strip
        public static void ClickItem(MainForm f, string name)
        {
            ToolStripItem item = Get<ToolStripItem>(f, name);
            // item bounds are in the owner strip's coordinates: an item at X 40 and 60 wide is
            // pressed at x 70
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, item.Bounds.X + item.Width / 2, item.Bounds.Y + item.Height / 2, 0);
            // a move first, so the strip sees the pointer over the item before the press
            Call(item.Owner, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, e.X, e.Y, 0));
            Call(item.Owner, "OnMouseDown", e);
            Call(item.Owner, "OnMouseUp", e);
            Pump(100);
        }

        public static void Image(string path, int width, int height)
        {
            using (Bitmap b = new Bitmap(width, height)) b.Save(path, System.Drawing.Imaging.ImageFormat.Png);
        }

        public static object Get(object o, string name)
        {
            FieldInfo f = o.GetType().GetField(name, All);
            if (f != null) return f.GetValue(o);
            // with no field or property of that name GetProperty yields null and this throws
            // NullReferenceException
            return o.GetType().GetProperty(name, All).GetValue(o, null);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Get(o, name);
        }

        public static void Set(object o, string name, object value)
        {
            // fields only; a property name throws here
            o.GetType().GetField(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            foreach (MethodInfo m in o.GetType().GetMethods(All))
            {
                // the first method with that name and argument count wins; overloads with equal
                // counts are not told apart by type
                if (m.Name == name && m.GetParameters().Length == args.Length)
                {
                    // unwrapped so a test sees the handler's own exception type
                    try { return m.Invoke(o, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            }
            throw new MissingMethodException(name);
        }

        // menu item or button handler, as a click
        public static void Click(MainForm f, string handler)
        {
            Call(f, handler, f, EventArgs.Empty);
            Pump(100);
        }

        public static void Key(MainForm f, Keys key)
        {
            // the key goes straight to the preview handler, not through a real key message
            Call(f, "MainForm_PreviewKeyDown", f, new PreviewKeyDownEventArgs(key));
            Pump(100);
        }

        public static int Page(MainForm f)
        {
            // zero-based: the first slide is 0
            return Get<int>(f, "currentPage");
        }

        // acts on the next window of that type to show (a modal dialog is shown from a handler, so this runs inside it)
        public static void WhenShown(string typeName, Action<Form> act)
        {
            // a WinForms timer ticks from whatever message loop is running, so it fires inside a
            // modal dialog's own loop; call this before the click that shows the dialog. Windows
            // match by type name alone, and with none shown the timer ticks on
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 50;
            t.Tick += (s, e) =>
            {
                foreach (Form w in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (w.GetType().Name == typeName && w.Visible)
                    {
                        // stopped before act, so act runs once even if it pumps messages
                        t.Stop();
                        t.Dispose();
                        act(w);
                        return;
                    }
                }
            };
            t.Start();
        }
    }
}
