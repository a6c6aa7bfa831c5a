using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixsalix.Tests
{
    /// <summary>
    /// Runs test bodies on one shared UI thread, answers modal dialogs while they are shown, and
    /// reaches the forms' private members the way their own event handlers do.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<System.Action> work = new BlockingCollection<System.Action>();
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static Ui()
        {
            Thread thread = new Thread(() => { foreach (System.Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        static readonly List<System.Windows.Forms.Timer> watchers = new List<System.Windows.Forms.Timer>();

        /// <summary>
        /// Runs the body on the UI thread. A body still running after 30 s has its dialogs
        /// cancelled every second until it returns, so one hung test does not block the rest.
        /// </summary>
        public static void Run(System.Action body)
        {
            Exception error = null;
            bool late = false;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    System.Windows.Forms.Timer watchdog = new System.Windows.Forms.Timer();
                    watchdog.Interval = 30000;
                    watchdog.Tick += (s, e) =>
                    {
                        late = true;
                        watchdog.Interval = 1000;
                        foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) f.DialogResult = DialogResult.Cancel;
                    };
                    watchdog.Start();
                    // Mono posts the quit that ends Application.Run to the main window, and drops it
                    // when that window is already gone. With no form shown on two ticks in a row the
                    // quit is posted again with no main form, which sends it to Mono's own window.
                    System.Windows.Forms.Timer quitter = new System.Windows.Forms.Timer();
                    int idle = 0;
                    quitter.Interval = 1000;
                    quitter.Tick += (s, e) =>
                    {
                        idle = System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Visible) ? 0 : idle + 1;
                        if (idle == 2) Quit();
                    };
                    quitter.Start();
                    try { body(); }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        watchdog.Dispose();
                        quitter.Dispose();
                        foreach (System.Windows.Forms.Timer t in watchers) t.Dispose();
                        watchers.Clear();
                        foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray()) f.Dispose();
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (late) throw new TimeoutException("A dialog was still open after 30 s", error);
            if (error != null) throw new Exception(error.Message, error);
        }

        static void Quit()
        {
            Type thread = typeof(System.Windows.Forms.Application).GetNestedType("MWFThread", BindingFlags.NonPublic);
            object current = thread.GetProperty("Current", Any).GetValue(null, null);
            ((ApplicationContext)thread.GetProperty("Context", Any).GetValue(current, null)).MainForm = null;
            System.Windows.Forms.Application.ExitThread();
        }

        /// <summary>Once a visible form matching the test is shown, runs answer on it.</summary>
        public static void When(Func<Form, bool> match, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            watchers.Add(timer);
            timer.Tick += (s, e) =>
            {
                Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                timer.Stop();
                answer(form);
            };
            timer.Start();
        }

        public static void When<T>(Action<T> answer) where T : Form
        {
            When(f => f is T, f => answer((T)f));
        }

        /// <summary>Answers the next message box and returns its text through the box.</summary>
        public static void WhenMessage(string[] text, DialogResult result)
        {
            When(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                text[0] = Get<string>(f, "msgbox_text");
                f.DialogResult = result;
            });
        }

        public static T Get<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Any);
                if (field != null) return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>Calls a method of the object, or a static one where target is a Type.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target as Type ?? target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method != null) return method.Invoke(target is Type ? null : target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>Clicks a button, menu item or picture of the form.</summary>
        public static void Click(object form, string name)
        {
            object item = Get<object>(form, name);
            if (item.GetType().GetMethod("PerformClick") != null) Call(item, "PerformClick");
            else Call(item, "OnClick", EventArgs.Empty);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Presses the button with this caption, as the framework's own dialogs have no names.</summary>
        public static void Press(Form form, string text)
        {
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>Answers the next open or save file dialog with the path.</summary>
        public static void WhenFile(string path)
        {
            When(f => All(f).OfType<ComboBox>().Any(c => c.DropDownStyle == ComboBoxStyle.DropDown), f =>
            {
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Press(f, All(f).OfType<Button>().Any(b => b.Text == "Save") ? "Save" : "Open");
            });
        }

        public static void Type(object form, string box, string text)
        {
            Get<Control>(form, box).Text = text;
        }
    }
}
