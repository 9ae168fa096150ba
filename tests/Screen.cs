/*
 * Drives one WinForms screen from xUnit tests. A single static STA thread runs a message loop with
 * its own synchronization context, and On routes every control access through it with Send,
 * rethrowing any failure on the test thread. Each Screen starts a backend process and publishes
 * itself in the static current, so the timer on the UI thread can record and answer message boxes
 * and the save dialog for it. Only then is the form created and shown. Dispose waits for boxes to
 * stop, closes the form, clears current and kills the backend, so screens must be used one after
 * another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace zenlelix.Tests
{
    /// <summary>
    /// One screen, created and shown as Program does it, on the one long-lived UI thread, against
    /// a fresh backend replacement from stubs/ loaded with the demo seed. A timer on the UI thread
    /// records the text of each message box and answers it (No, unless the test says otherwise),
    /// and fills in the save dialog.
    /// </summary>
    public sealed class Screen : IDisposable
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// The static initializer runs StartUi once per test process, and every Screen shares that
        /// thread.
        /// </summary>
        static readonly SynchronizationContext ui = StartUi();
        /// <summary>
        /// Read by AnswerDialogs on the UI thread; while it is null, boxes are still answered No
        /// but are not recorded.
        /// </summary>
        static Screen current;

        readonly Process backend;
        /// <summary>
        /// Keys are prefixes of box texts; the first key in enumeration order that matches decides
        /// the answer.
        /// </summary>
        readonly Dictionary<string, DialogResult> answers = new Dictionary<string, DialogResult>();
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Consumed once: AnswerDialogs clears it after filling in one save dialog.
        /// </summary>
        string saveAs;
        public readonly Form Form;

        public Screen(params string[] args) : this(desktopAppConfig.ApiKey, args)
        {
        }

        /// <summary>Opens the screen against a backend replacement that takes only backendKey.</summary>
        public Screen(string backendKey, string[] args)
        {
            backend = StartBackend(backendKey);
            // Set before the form is created, so boxes raised while the form is created or shown
            // are recorded for this screen.
            current = this;
            try
            {
                Form = On(() =>
                {
                    var form = Program.Create(args);
                    form.Show();
                    return form;
                });
            }
            catch
            {
                // Form is still null here, so Dispose only settles and kills the backend, which
                // frees the port for the next test.
                Dispose();
                throw;
            }
        }

        /// <summary>Waits until the screen has loaded; one that doesn't is closed, with its backend.</summary>
        public Screen Loaded(Func<bool> condition)
        {
            try
            {
                WaitFor(condition, "screen loaded");
                return this;
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>The texts of the message boxes shown so far, in order.</summary>
        public string[] Boxes => On(() => boxes.ToArray());

        public void Answer(string boxStart, DialogResult result) => On(() => answers[boxStart] = result);

        public void SaveAs(string path) => On(() => saveAs = path);

        /// <summary>
        /// Send blocks until the delegate has run on the UI thread. The exception is caught there
        /// so the message loop keeps running, and ExceptionDispatchInfo rethrows it here with its
        /// original stack trace.
        /// </summary>
        public T On<T>(Func<T> action)
        {
            T result = default(T);
            Exception error = null;
            ui.Send(_ =>
            {
                try
                {
                    result = action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }, null);
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        /// <summary>
        /// Wraps the action as a function that returns 0 so that both overloads share one path.
        /// </summary>
        public void On(Action action) => On(() =>
        {
            action();
            return 0;
        });

        /// <summary>A control or component of the form, by its field name.</summary>
        public T Get<T>(string name) => (T)Form.GetType().GetField(name, Members).GetValue(Form);

        /// <summary>Raises an event as the user would cause it, through the control's On... method.</summary>
        public void Raise(object target, string onEvent, EventArgs args = null) =>
            On(() => target.GetType().GetMethod(onEvent, Members, null, new[] { (args ?? EventArgs.Empty).GetType() }, null)
                .Invoke(target, new object[] { args ?? EventArgs.Empty }));

        /// <summary>
        /// The field is read off the UI thread because only reflection is used; the click itself
        /// runs through On. A target that is neither a ToolStripItem nor a Button fails the cast.
        /// </summary>
        public void Click(string name)
        {
            object target = Get<object>(name);
            On(() =>
            {
                if (target is ToolStripItem item)
                {
                    item.PerformClick();
                }
                else
                {
                    ((Button)target).PerformClick();
                }
            });
        }

        /// <summary>
        /// Tool strip items are not controls, so their text is read separately.
        /// </summary>
        public string Text(string name) => On(() => Get<object>(name) is ToolStripItem item ? item.Text : Get<Control>(name).Text);

        public void Type(string name, string text) => On(() => Get<Control>(name).Text = text);

        public void WaitFor(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            // The condition is evaluated on the UI thread, while the test thread sleeps 50 ms
            // between polls, so handlers and the dialog timer keep running. After 20 seconds the
            // timeout message lists every recorded box to help show where the screen stopped.
            while (!On(condition))
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(20))
                {
                    throw new TimeoutException(what + "; boxes: " + string.Join(" | ", Boxes));
                }
                Thread.Sleep(50);
            }
        }

        public void WaitForBox(string text) => WaitFor(() => boxes.Any(box => box.Contains(text)), "box " + text);

        /// <summary>Lets the handlers that are running finish: waits until no box has shown for a second.</summary>
        public void Settle()
        {
            // The loop samples the box count, sleeps one second and repeats while the count
            // changed or a box is still open, for at most 20 seconds. For example, a box recorded
            // half a second into a round changes the count, so one more quiet second is needed.
            var watch = Stopwatch.StartNew();
            int count;
            do
            {
                count = Boxes.Length;
                Thread.Sleep(1000);
            }
            while ((count != Boxes.Length || On(() => OpenBoxes().Any())) && watch.Elapsed < TimeSpan.FromSeconds(20));
        }

        /// <summary>The rows of a table of the demo database, read from the backend replacement.</summary>
        public static List<Dictionary<string, string>> Rows(string table)
        {
            using (var client = new HttpClient())
            {
                // Rows is static and sends the default key, so it needs a backend started with
                // that key, meaning a live Screen built without an explicit key.
                client.DefaultRequestHeaders.Add("x-api-key", desktopAppConfig.ApiKey);
                string json = client.GetStringAsync(desktopAppConfig.BaseUrl + "/api/viewtables?databasename=demo&tablename=" + table).Result;
                // JSON nulls become null and every other value becomes its text, so a numeric id
                // reads as "1".
                return JsonDocument.Parse(json).RootElement.GetProperty("rows").EnumerateArray()
                    .Select(row => row.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.ToString()))
                    .ToList();
            }
        }

        public void Dispose()
        {
            try
            {
                Settle();
                On(() => Form?.Close());
            }
            finally
            {
                // This runs even if settling or closing throws. WaitForExit makes sure the port is
                // released before the next test starts its backend.
                current = null;
                backend.Kill();
                backend.WaitForExit();
            }
        }

        static IEnumerable<Form> OpenBoxes() => Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm");

        static SynchronizationContext StartUi()
        {
            SynchronizationContext context = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                // The context has to be created on the thread that will pump messages.
                // Application.Run has no main form, so the loop lasts as long as the process, and
                // IsBackground keeps the thread from holding the process open.
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                var timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (sender, e) => AnswerDialogs();
                timer.Start();
                ready.Set();
                Application.Run();
            });
            // Windows Forms and its common dialogs require a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            return context;
        }

        static void AnswerDialogs()
        {
            // Only boxes still without a result are taken, so each box is recorded once. Giving a
            // modal box a DialogResult closes it. Without a matching key the answer stays None,
            // and that becomes No.
            foreach (var box in OpenBoxes().Where(form => form.DialogResult == DialogResult.None).ToList())
            {
                string text = (string)box.GetType().GetField("msgbox_text", Members).GetValue(box);
                current?.boxes.Add(text);
                var answer = current?.answers.FirstOrDefault(pair => text.StartsWith(pair.Key)).Value ?? DialogResult.None;
                box.DialogResult = answer == DialogResult.None ? DialogResult.No : answer;
            }
            // The dialog is found by its type name, and its file dialog is reached through the
            // owner field. The path is typed into the file name box and the save button is
            // clicked. While saveAs is null the dialog is left open.
            var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "DialogForm");
            if (dialog != null && current?.saveAs != null)
            {
                object fileDialog = dialog.GetType().GetField("owner", Members).GetValue(dialog);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Members).GetValue(fileDialog)).Text = current.saveAs;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Members).GetValue(fileDialog)).PerformClick();
                current.saveAs = null;
            }
        }

        static Process StartBackend(string key)
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            // With tests built into X/tests/bin/Debug/<framework>, the parent folder's name gives
            // Debug, and four ".." steps reach X, so the backend is looked for under
            // X/stubs/bin/Debug.
            string configuration = Directory.GetParent(bin).Name;
            string dll = Path.Combine(bin, "..", "..", "..", "..", "stubs", "bin", configuration, "net10.0", "backend.dll");
            var url = new Uri(desktopAppConfig.BaseUrl);
            // This keeps the tests from running against a server already on that port, whose data
            // would not be the fresh seed.
            if (Listening(url))
            {
                throw new InvalidOperationException("a backend is already running on " + url + "; stop it before the tests");
            }
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {url} --key {key} --Logging:LogLevel:Default=Warning") { UseShellExecute = false });
            var watch = Stopwatch.StartNew();
            while (!Listening(url))
            {
                // The loop stops early if the process dies, and otherwise gives up after 30
                // seconds.
                if (process.HasExited || watch.Elapsed > TimeSpan.FromSeconds(30))
                {
                    throw new InvalidOperationException("the backend replacement did not start on " + url);
                }
                Thread.Sleep(100);
            }
            return process;
        }

        /// <summary>
        /// A successful TCP connect means something is listening, and a SocketException means
        /// nothing is.
        /// </summary>
        static bool Listening(Uri url)
        {
            try
            {
                using (new TcpClient(url.Host, url.Port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
