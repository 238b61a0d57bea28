// Stand-in for the Acr.UserDialogs NuGet package (not served here): UserDialogs.Instance with the
// dialogs the app calls. Nothing is drawn on this machine, so each dialog is recorded in
// UserDialogs.Shown (kind, title, message, answer) and a question takes the answer queued beforehand
// in UserDialogs.Answers (bool for confirm/alert, string for an action sheet button or prompt text,
// false to cancel a prompt), else its first choice / OK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs.Infrastructure;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new StandInUserDialogs();

        /// <summary>Every dialog shown, in order (loading indicators included).</summary>
        public static readonly List<ShownDialog> Shown = new List<ShownDialog>();

        /// <summary>Answers for the next questions, taken in order.</summary>
        public static readonly Queue<object> Answers = new Queue<object>();

        /// <summary>True while a loading indicator is shown.</summary>
        public static bool IsLoading { get; internal set; }

        internal static object NextAnswer()
        {
            lock (Answers)
                return Answers.Count > 0 ? Answers.Dequeue() : null;
        }

        internal static void Record(string kind, string title, string message, string answer)
        {
            lock (Shown)
                Shown.Add(new ShownDialog(kind, title, message, answer));
        }
    }

    public class ShownDialog
    {
        public ShownDialog(string kind, string title, string message, string answer)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Answer = answer;
        }

        /// <summary>"Loading", "Alert", "Error", "Confirm", "ActionSheet" or "Prompt".</summary>
        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public string Answer { get; }

        public override string ToString() => $"{Kind}: {Title} | {Message} -> {Answer}";
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);
        IDisposable Alert(string message, string title = null, string okText = null);
        IDisposable Alert(AlertConfig config);
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        void ShowError(string message, int timeoutMillis = 2000);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null);
    }

    public interface IProgressDialog : IDisposable
    {
        string Title { get; set; }
    }

    public enum MaskType
    {
        None,
        Black,
        Gradient
    }

    public enum InputType
    {
        Default
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";

        public ConfirmConfig SetTitle(string title) { Title = title; return this; }
        public ConfirmConfig SetMessage(string message) { Message = message; return this; }
        public ConfirmConfig SetOkText(string text) { OkText = text; return this; }
        public ConfirmConfig SetCancel(string text) { CancelText = text; return this; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        /// <summary>The text the entry starts with.</summary>
        public string Text { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public InputType InputType { get; set; } = InputType.Default;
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
    }

    class StandInUserDialogs : IUserDialogs
    {
        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            UserDialogs.IsLoading = true;
            UserDialogs.Record("Loading", title, null, null);
        }

        public void HideLoading()
        {
            UserDialogs.IsLoading = false;
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            var dialog = new ProgressDialog { Title = title };
            if (show)
                ShowLoading(title, maskType);
            return dialog;
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        public IDisposable Alert(AlertConfig config)
        {
            UserDialogs.Record("Alert", config.Title, config.Message, config.OkText ?? config.CancelText ?? "Ok");
            // The returned disposable does nothing, whereas disposing an alert from the real
            // library dismisses it.
            return new DisposableAction(() => { });
        }

        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
        {
            Alert(config);
            return Task.CompletedTask;
        }

        public void ShowError(string message, int timeoutMillis = 2000)
        {
            UserDialogs.Record("Error", null, message, null);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            return ConfirmAsync(new ConfirmConfig { Message = message, Title = title, OkText = okText ?? "Ok", CancelText = cancelText ?? "Cancel" }, cancelToken);
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            var answer = UserDialogs.NextAnswer();
            // The real library waits for the user's tap, but this returns at once. A queued bool
            // is the answer, and a queued string counts as OK only when it equals OkText. An empty
            // queue or any other value gives true.
            bool ok = answer is bool b ? b : answer is string s ? s == config.OkText : true;
            UserDialogs.Record("Confirm", config.Title, config.Message, ok ? config.OkText : config.CancelText);
            return Task.FromResult(ok);
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var choices = (buttons ?? new string[0]).Concat(new[] { destructive, cancel }).Where(c => c != null);
            // No sheet is shown, unlike the real library, which returns the tapped button's text.
            // A queued string is returned even if it matches no choice. Otherwise the result is
            // the first button, or destructive then cancel when buttons is empty.
            var answer = UserDialogs.NextAnswer() as string ?? choices.FirstOrDefault();
            UserDialogs.Record("ActionSheet", title, string.Join(" | ", choices), answer);
            return Task.FromResult(answer);
        }

        public Task<PromptResult> PromptAsync(PromptConfig config, CancellationToken? cancelToken = null)
        {
            var answer = UserDialogs.NextAnswer();
            // Returns at once instead of waiting for input. A queued false cancels and keeps the
            // starting Text, and a queued string becomes the entered text. Anything else accepts
            // the starting Text unchanged.
            var result = answer is bool ok && !ok
                ? new PromptResult(false, config.Text)
                : new PromptResult(true, answer as string ?? config.Text);
            UserDialogs.Record("Prompt", config.Title, config.Message, result.Ok ? result.Text : config.CancelText);
            return Task.FromResult(result);
        }
    }

    class ProgressDialog : IProgressDialog
    {
        public string Title { get; set; }

        public void Dispose()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
