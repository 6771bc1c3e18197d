// Stands in for the phone's user and main thread: runs typed commands against the app and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenreVia.Host
{
    // The UI thread: work posted from other threads (awaits, timers) queues here and runs while a command is pumped.
    public class HostMainThread : SynchronizationContext
    {
        public static readonly HostMainThread Instance = new HostMainThread();

        readonly Queue<(SendOrPostCallback, object)> _queue = new Queue<(SendOrPostCallback, object)>();
        int _operations;
        Thread _thread;

        // Runs the action now on the main thread, or queues it when called from another thread while a command runs.
        public void Invoke(Action action)
        {
            Thread thread = _thread;
            if (thread == null || thread == Thread.CurrentThread)
            {
                action();
            }
            else
            {
                Post(_ => action(), null);
            }
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            lock (_queue)
            {
                _queue.Enqueue((callback, state));
                Monitor.PulseAll(_queue);
            }
        }

        public override void Send(SendOrPostCallback callback, object state) => callback(state);

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
            lock (_queue)
            {
                Monitor.PulseAll(_queue);
            }
        }

        // Runs the work on the calling thread as the main thread, then queued work until the app is idle (at most 30 s).
        // Exceptions of the work and of queued work are added to errors.
        public void Run(Func<Task> work, List<Exception> errors)
        {
            SynchronizationContext previous = Current;
            SetSynchronizationContext(this);
            _thread = Thread.CurrentThread;
            try
            {
                Task task = null;
                Pump(null, int.MaxValue, 0, errors);
                int baseline = Volatile.Read(ref _operations);
                try
                {
                    task = work();
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }
                Pump(task, baseline, 50, errors);
                if (task != null && task.IsFaulted)
                {
                    errors.Add(task.Exception.InnerException);
                }
            }
            finally
            {
                _thread = null;
                SetSynchronizationContext(previous);
            }
        }

        // Async void work (event handlers) counts as pending until it ends, however slow the machine; work pending
        // before the command (a refresh loop, say) does not hold it up.
        void Pump(Task task, int baseline, int quietMs, List<Exception> errors)
        {
            DateTime start = DateTime.UtcNow, idleSince = start;
            while (true)
            {
                (SendOrPostCallback callback, object state) next = default;
                lock (_queue)
                {
                    if (_queue.Count > 0)
                    {
                        next = _queue.Dequeue();
                    }
                }
                if (next.callback != null)
                {
                    try
                    {
                        next.callback(next.state);
                    }
                    catch (Exception e)
                    {
                        errors.Add(e);
                    }
                    idleSince = DateTime.UtcNow;
                    continue;
                }
                DateTime now = DateTime.UtcNow;
                double idle = (now - idleSince).TotalMilliseconds;
                bool settled = (task == null || task.IsCompleted) && idle >= quietMs && Volatile.Read(ref _operations) <= baseline;
                if (settled || (now - start).TotalMilliseconds >= 30000)
                {
                    return;
                }
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        Monitor.Wait(_queue, 10);
                    }
                }
            }
        }
    }

    public class HostSession
    {
        const string Help = "commands: show | tap <AutomationId or text> | type <AutomationId> <text> | back | menu | link <uri> | sleep | resume | quit";

        // The running app (Application.Current), so a session can also drive an app a test created itself.
        public Application App => Application.Current;
        public bool Quit { get; private set; }
        // The last exception a command or the app's queued work threw (the screen shows its message).
        public Exception LastError { get; private set; }

        // Creates the app as the phone does (platform init, new App(), start) and returns the first screen.
        public string Start(Func<Application> createApp)
        {
            HostPlatform.Init();
            return Execute(() =>
            {
                createApp().SendStart();
                return null;
            });
        }

        // Runs one command line and returns what the phone shows after it.
        public string Run(string commandLine)
        {
            string line = (commandLine ?? "").Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command)
            {
                case "":
                case "show":
                    return Execute(() => null);
                case "tap":
                    return Execute(() => Tap(argument));
                case "type":
                    int split = argument.IndexOf(' ');
                    return Execute(() => TypeText(split < 0 ? argument : argument.Substring(0, split), split < 0 ? "" : argument.Substring(split + 1)));
                case "back":
                    return Execute(Back);
                case "menu":
                    return Execute(() =>
                    {
                        FlyoutPage flyout = Flyout() ?? throw new InvalidOperationException("the app has no menu");
                        flyout.IsPresented = !flyout.IsPresented;
                        return null;
                    });
                case "link":
                    return Execute(() =>
                    {
                        App.SendOnAppLinkRequestReceived(new Uri(argument));
                        return null;
                    });
                case "sleep":
                    return Execute(() =>
                    {
                        App.SendSleep();
                        return null;
                    });
                case "resume":
                    return Execute(() =>
                    {
                        App.SendResume();
                        return null;
                    });
                case "quit":
                    Quit = true;
                    return "";
                default:
                    return Help;
            }
        }

        string Execute(Func<Task> work)
        {
            var errors = new List<Exception>();
            HostMainThread.Instance.Run(work, errors);
            HostMainThread.Instance.Run(ShowPage, errors);
            string text = "";
            foreach (Exception error in errors)
            {
                LastError = error is TargetInvocationException && error.InnerException != null ? error.InnerException : error;
                text += "error: " + LastError.Message + "\n";
            }
            return text + Screen.Render();
        }

        // The first visible element with this AutomationId, else whose text equals it, else whose text contains it.
        public static ScreenItem Find(string target, List<ScreenItem> items = null)
        {
            items = items ?? Screen.Items();
            return items.FirstOrDefault(i => i.Element.AutomationId == target)
                ?? items.FirstOrDefault(i => i.Text == target || (i.Line != null && i.Line == target))
                ?? items.FirstOrDefault(i => i.Text != null && i.Text.Contains(target, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("nothing on the screen matches '" + target + "'");
        }

        Task Tap(string target)
        {
            List<ScreenItem> items = Screen.Items();
            ScreenItem item = Find(target, items);
            for (Element element = item.Element; element != null && !(element is Xamarin.Forms.Page); element = element.Parent)
            {
                if (element is MenuItem menuItem)
                {
                    ((IMenuItemController)menuItem).Activate();
                    return null;
                }
                if (element is Cell)
                {
                    ScreenItem row = items.FirstOrDefault(i => i.Element == element);
                    if (row == null)
                    {
                        break;
                    }
                    row.List.NotifyRowTapped(row.Row, (Cell)element);
                    return null;
                }
                MethodInfo send = element.GetType().GetMethod("SendClicked", Type.EmptyTypes) ?? element.GetType().GetMethod("SendTapped", Type.EmptyTypes);
                if (send != null)
                {
                    send.Invoke(element, null);
                    return null;
                }
                TapGestureRecognizer tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)element);
                    return null;
                }
                if (element is Switch toggle)
                {
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                }
            }
            throw new InvalidOperationException("'" + target + "' does not react to a tap");
        }

        Task TypeText(string target, string text)
        {
            List<ScreenItem> items = Screen.Items();
            ScreenItem item = Find(target, items);
            Entry entry = item.Element as Entry ?? items.Select(i => i.Element).OfType<Entry>().FirstOrDefault(e => IsWithin(e, item.Element))
                ?? throw new InvalidOperationException("'" + target + "' is no input field");
            entry.Text = text;
            entry.SendCompleted();
            return null;
        }

        static bool IsWithin(Element element, Element ancestor)
        {
            for (; element != null; element = element.Parent)
            {
                if (element == ancestor)
                {
                    return true;
                }
            }
            return false;
        }

        // The phone's back key: a modal page first, then an open flyout closes, then the pages handle it (a navigation stack pops).
        Task Back()
        {
            Xamarin.Forms.Page main = App.MainPage;
            Xamarin.Forms.Page modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                return modal.SendBackButtonPressed() ? null : main.Navigation.PopModalAsync();
            }
            FlyoutPage flyout = Flyout();
            if (flyout != null && flyout.IsPresented)
            {
                flyout.IsPresented = false;
                return null;
            }
            if (!main.SendBackButtonPressed())
            {
                throw new InvalidOperationException("nothing to go back to");
            }
            return null;
        }

        // As the phone does, tells the page that leaves the screen and the page that comes on it (an open menu hides nothing).
        Task ShowPage()
        {
            Xamarin.Forms.Page page = Screen.TopPage(withMenu: false);
            if (page != _shownPage)
            {
                Xamarin.Forms.Page left = _shownPage;
                _shownPage = page;
                left?.SendDisappearing();
                page?.SendAppearing();
            }
            return null;
        }

        Xamarin.Forms.Page _shownPage;

        FlyoutPage Flyout()
        {
            return App.MainPage as FlyoutPage;
        }
    }
}
