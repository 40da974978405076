// Stand-in for Acr.UserDialogs: alerts, confirms, prompts and action sheets that wait for the user's answer
// (the device reads it from the console, a test gives it by a call), the loading overlay and toasts (recorded).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Acr.UserDialogs
{
    public enum InputType { Default, Email, Name, Number, DecimalNumber, Password, NumericPassword, Phone, Url }
    public enum MaskType { None, Clear, Black, Gradient }

    public class PromptTextChangedArgs
    {
        public string Value { get; set; }
        public bool IsValid { get; set; } = true;
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
        public string Value => Text;
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string Text { get; set; }
        public string Placeholder { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public bool IsCancellable { get; set; } = true;
        public int? MaxLength { get; set; }
        public InputType InputType { get; set; }
        public Action<PromptTextChangedArgs> OnTextChanged { get; set; }
        public Action<PromptResult> OnAction { get; set; }
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
    }

    public interface IUserDialogs
    {
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);
        IDisposable Prompt(PromptConfig config);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        void Toast(string message, TimeSpan? dismissTimer = null);
    }

    public sealed class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>The text of the loading overlay while it shows, else null (the device shows it).</summary>
        public static string LoadingTitle { get; private set; }

        /// <summary>
        /// In this stub every cancelToken is ignored; in Acr.UserDialogs a cancelled token
        /// dismisses the dialog.
        /// </summary>
        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            return Dialogs.Show(new Dialog(title, null, cancel, new[] { destructive }.Concat(buttons).Where(x => x != null).ToArray()));
        }

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            return Dialogs.Show(new Dialog(title, message, okText ?? "Ok"));
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            okText = okText ?? "Ok";
            return await Dialogs.Show(new Dialog(title, message, cancelText ?? "Cancel", okText)) == okText;
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            var dialog = new Dialog(config.Title, config.Message, config.IsCancellable ? config.CancelText : null, config.OkText)
            {
                HasInput = true,
                Text = config.Text ?? "",
                Placeholder = config.Placeholder,
                // Checked as the user types (the accept button follows IsValid); the first text is not checked.
                TextChanged = x =>
                {
                    if (config.MaxLength.HasValue && x.Text.Length > config.MaxLength.Value)
                    {
                        x.Text = x.Text.Substring(0, config.MaxLength.Value);
                    }
                    if (config.OnTextChanged != null)
                    {
                        var args = new PromptTextChangedArgs { Value = x.Text };
                        config.OnTextChanged(args);
                        x.Text = args.Value;
                        x.CanAccept = args.IsValid;
                    }
                },
            };
            string answer = await Dialogs.Show(dialog);
            var result = new PromptResult(answer == config.OkText, dialog.Text);
            config.OnAction?.Invoke(result);
            return result;
        }

        public IDisposable Prompt(PromptConfig config)
        {
            // The prompt is started but not awaited, and disposing the returned handle only hides
            // the loading overlay; the real handle closes the prompt.
            PromptAsync(config);
            return new Loader(null);
        }

        public void ShowLoading(string title = null, MaskType? maskType = null) => LoadingTitle = title ?? "";

        public void HideLoading() => LoadingTitle = null;

        /// <summary>
        /// The onCancel and cancelText arguments are ignored here, so no cancel button is offered
        /// as in the real overlay.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            if (show)
            {
                ShowLoading(title);
            }
            return new Loader(title);
        }

        sealed class Loader : IProgressDialog
        {
            public Loader(string title)
            {
                Title = title;
            }

            /// <summary>
            /// Setting Title changes only this object, not LoadingTitle, whereas the real dialog
            /// updates its shown text.
            /// </summary>
            public string Title { get; set; }

            public void Dispose() => Instance.HideLoading();
        }

        /// <summary>The text of every toast shown, in order (the device shows each once).</summary>
        public static List<string> Toasts { get; } = new List<string>();

        public void Toast(string message, TimeSpan? dismissTimer = null) => Toasts.Add(message);
    }
}
