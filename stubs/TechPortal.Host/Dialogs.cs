// Stand-in for the Android platform's dialogs: the alerts and action sheets that pages ask for
// (DisplayAlert, DisplayActionSheet) and the device's own dialogs are printed, and the next line typed
// answers them, by number or by button text. An empty line or the closed input dismisses the dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TechPortal.Host
{
    public static class Dialogs
    {
        static Input input;

        public static void Init(Input answers)
        {
            input = answers;

            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Dialogs), Page.AlertSignalName, async (page, arguments) =>
            {
                var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).ToList();
                var choice = await AskAsync("alert", arguments.Title, arguments.Message, buttons);
                arguments.SetResult(choice != null && choice == arguments.Accept);
            });

            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Dialogs), Page.ActionSheetSignalName, async (page, arguments) =>
            {
                var buttons = new[] { arguments.Destruction }.Concat(arguments.Buttons ?? Enumerable.Empty<string>())
                    .Concat(new[] { arguments.Cancel }).Where(b => b != null).ToList();
                var choice = await AskAsync("action sheet", arguments.Title, null, buttons);
                arguments.SetResult(choice ?? arguments.Cancel);
            });
        }

        /// <summary>
        /// Prints the dialog and waits for the answer: the text of the button chosen, or null when it
        /// is dismissed.
        /// </summary>
        public static async Task<string> AskAsync(string kind, string title, string message, IList<string> buttons)
        {
            Console.WriteLine($"[{kind}] {title}");
            if (!string.IsNullOrEmpty(message))
                Console.WriteLine($"  {message}");
            Console.WriteLine("  answer: " + string.Join(", ", buttons.Select((b, i) => $"{i + 1} = {b}")));

            while (true)
            {
                var line = (await input.NextAnswerAsync())?.Trim();
                if (string.IsNullOrEmpty(line))
                {
                    Console.WriteLine($"[{kind}] dismissed");
                    return null;
                }

                var chosen = int.TryParse(line, out var number) && number >= 1 && number <= buttons.Count
                    ? buttons[number - 1]
                    : buttons.FirstOrDefault(b => string.Equals(b, line, StringComparison.OrdinalIgnoreCase));
                if (chosen != null)
                {
                    Console.WriteLine($"[{kind}] {chosen}");
                    return chosen;
                }

                Console.WriteLine($"  answer with 1 to {buttons.Count}, or an empty line to dismiss");
            }
        }
    }
}
