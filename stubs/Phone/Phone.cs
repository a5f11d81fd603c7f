// The launcher: it plays the Android phone, screen and finger, for the app. It points HOME at the
// app's data folder, starts the activity marked MainLauncher as Android would, prints the screen, then
// takes one command a line from standard input (tap N, press TEXT, type N TEXT, toggle N, menu, tab N,
// back) and prints the screen again once the app's work has settled. A dialog prints
// "? title: message [buttons]" and takes the next line as the button pressed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Activity = Android.App.Activity;
using ActivityAttribute = Android.App.ActivityAttribute;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

public static class Phone
{
    static readonly Queue<Action<string>> Dialogs = new Queue<Action<string>>();
    static long _hostTimers, _hostThreads;

    static Phone()
    {
        MessagingCenter.Subscribe<Page, AlertArguments>(Dialogs, "Xamarin.SendAlert", (page, alert) =>
        {
            Console.WriteLine($"? {alert.Title}: {alert.Message} [{Buttons(alert.Accept, alert.Cancel)}]");
            // An alert with only a cancel button resolves as false at once, without reading input,
            // whereas on Android it waits until the user taps that button.
            if (alert.Accept == null) alert.SetResult(false);
            else lock (Dialogs) Dialogs.Enqueue(answer => alert.SetResult(answer == alert.Accept));
        });
        MessagingCenter.Subscribe<Page, ActionSheetArguments>(Dialogs, "Xamarin.ShowActionSheet", (page, sheet) =>
        {
            Console.WriteLine($"? {sheet.Title}: [{Buttons(sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).ToArray())}]");
            lock (Dialogs) Dialogs.Enqueue(answer => sheet.SetResult(answer));
        });
    }

    public static void Main() => Run();

    /// <summary>Starts the app and runs the commands on standard input; returns the activity started.</summary>
    public static Activity Run()
    {
        SynchronizationContext.SetSynchronizationContext(null);
        // The host's own timers and busy threads: the least seen over a tenth of a second.
        _hostTimers = _hostThreads = long.MaxValue;
        for (int i = 0; i < 10; i++, Thread.Sleep(10))
        {
            _hostTimers = Math.Min(_hostTimers, Timer.ActiveCount);
            _hostThreads = Math.Min(_hostThreads, BusyThreads());
        }
        var home = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".bible");
        Environment.SetEnvironmentVariable("HOME", home);
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
        var type = typeof(Bible.Droid.FileAccessHelper).Assembly.GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (Activity)Activator.CreateInstance(type);
        type.GetMethod("OnCreate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activity, new object[] { null });
        Settle();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Do(line.Split(' ', 3));
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            Settle();
            while (Dialogs.Count > 0 && (line = Console.ReadLine()) != null)
            {
                Action<string> answer;
                lock (Dialogs) answer = Dialogs.Dequeue();
                answer(line);
                Settle();
            }
            Print();
        }
        return activity;
    }

    static void Do(string[] words)
    {
        int Number() => int.Parse(words[1]) - 1;
        switch (words[0])
        {
            case "tap":
                var list = Walk(Shown()).OfType<ListView>().First();
                list.NotifyRowTapped(Number(), Cells(list)[Number()]);
                break;
            case "press":
                var text = string.Join(" ", words.Skip(1));
                var item = Chain().SelectMany(p => p.ToolbarItems).FirstOrDefault(t => t.Text == text);
                var button = Walk(Shown()).OfType<Button>().FirstOrDefault(b => b.Text == text);
                if (item?.IsEnabled == true) ((IMenuItemController)item).Activate();
                else if (item == null && (button ?? throw new ArgumentException("nothing to press: " + text)).IsEnabled)
                    ((IButtonController)button).SendClicked();
                break;
            case "type":
                var field = Walk(Shown()).Where(e => e is InputView || e is Picker || e is DatePicker).ElementAt(Number());
                if (field is InputView input) input.Text = words[2];
                if (field is Picker picker) picker.SelectedIndex = picker.Items.IndexOf(words[2]);
                if (field is DatePicker date) date.Date = DateTime.ParseExact(words[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                break;
            case "toggle":
                var toggle = Walk(Cells(Walk(Shown()).OfType<ListView>().First())[Number()]).OfType<Switch>().First();
                if (toggle.IsEnabled) toggle.IsToggled = !toggle.IsToggled;
                break;
            case "menu":
                Chain().OfType<MasterDetailPage>().First().IsPresented = true;
                break;
            case "tab":
                var tabs = Chain().OfType<TabbedPage>().First();
                tabs.CurrentPage = tabs.Children[Number()];
                break;
            case "back":
                var master = Chain().OfType<MasterDetailPage>().FirstOrDefault(m => m.IsPresented);
                var main = Application.Current.MainPage;
                if (master != null) master.IsPresented = false;
                else if (main.Navigation.ModalStack.Count > 0) main.Navigation.PopModalAsync();
                else (main as NavigationPage)?.PopAsync();
                break;
            default:
                Console.WriteLine("! unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>Waits until no work is queued, running or timed (beyond the host's own) for a while.</summary>
    static void Settle()
    {
        for (int quiet = 0, i = 0; quiet < 5 && i < 1000; i++)
        {
            var main = Application.Current?.MainPage;
            if (main != null) main.IsPlatformEnabled = true;
            Thread.Sleep(10);
            var idle = ThreadPool.PendingWorkItemCount == 0 && Timer.ActiveCount <= _hostTimers && BusyThreads() <= _hostThreads;
            quiet = idle ? quiet + 1 : 0;
        }
    }

    static long BusyThreads()
    {
        ThreadPool.GetMaxThreads(out var most, out _);
        ThreadPool.GetAvailableThreads(out var available, out _);
        return most - available;
    }

    /// <summary>The pages on screen, from the main page down to the one whose views are shown.</summary>
    static List<Page> Chain()
    {
        var main = Application.Current.MainPage;
        var chain = new List<Page>();
        for (var page = main.Navigation.ModalStack.LastOrDefault() ?? main; page != null;)
        {
            chain.Add(page);
            page = page is NavigationPage navigation ? navigation.CurrentPage
                : page is MasterDetailPage master ? (master.IsPresented ? master.Master : master.Detail)
                : page is TabbedPage tabs ? tabs.CurrentPage : null;
        }
        return chain;
    }

    static Page Shown() => Chain().Last();

    static void Print()
    {
        foreach (var page in Chain().Where(p => !(p is NavigationPage)))
        {
            if (!string.IsNullOrEmpty(page.Title)) Console.WriteLine(page.Title);
            if (page.ToolbarItems.Count > 0)
                Console.WriteLine(string.Join(" ", page.ToolbarItems.Select(t => $"[{t.Text}]" + (t.IsEnabled ? "" : " (disabled)"))));
            if (page is TabbedPage tabs) Console.WriteLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => c.Title)));
        }
        foreach (var line in Lines(Shown())) Console.WriteLine(line);
        Console.WriteLine();
    }

    static IEnumerable<string> Lines(Element element)
    {
        if (element is ListView list)
            return Cells(list).Select((cell, i) => $"{i + 1}. " + string.Join(" ", Walk(cell).Select(Text).Where(t => t != null)));
        if (element is VisualElement visual && !visual.IsVisible) return Enumerable.Empty<string>();
        var text = Text(element);
        return text != null ? new[] { text } : Children(element).SelectMany(Lines);
    }

    /// <summary>What a view shows, or null for a view that shows nothing of its own.</summary>
    static string Text(Element element)
    {
        var off = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : "";
        switch (element)
        {
            case Label label:
                var colour = label.TextColor.IsDefault || label.TextColor == Color.Black ? "" : $" ({label.TextColor.ToHex()})";
                return string.IsNullOrEmpty(label.Text) ? null : label.Text + colour;
            case Image image: return image.Source is FileImageSource file ? $"(image {file.File})" : null;
            case Button button: return $"<{button.Text}>{off}";
            case Switch toggle: return (toggle.IsToggled ? "(on)" : "(off)") + off;
            case InputView input: return $"{{{input.Text}}}{off}";
            case Picker picker: return $"{{{picker.SelectedItem}}}{off}";
            case DatePicker date: return $"{{{date.Date:yyyy-MM-dd}}}{off}";
            case TextCell cell: return string.Join(" ", new[] { cell.Text, cell.Detail }.Where(t => !string.IsNullOrEmpty(t)));
            default: return null;
        }
    }

    /// <summary>The visible views inside an element, in order, itself first; a list's rows included.</summary>
    static IEnumerable<Element> Walk(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible) return Enumerable.Empty<Element>();
        return new[] { element }.Concat(Children(element).SelectMany(Walk));
    }

    static IEnumerable<Element> Children(Element element)
    {
        if (element is ListView list) return Cells(list);
        if (element is ViewCell cell) return new[] { cell.View };
        return ((IElementController)element).LogicalChildren;
    }

    static IList<Cell> Cells(ListView list)
    {
        var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        return Enumerable.Range(0, cells.Count).Select(i => cells[i]).ToList();
    }

    static string Buttons(params string[] buttons) => string.Join("|", buttons.Where(b => !string.IsNullOrEmpty(b)));
}
