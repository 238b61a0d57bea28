// Stand-in for the Xamarin.Forms platform (what the Android head's Forms.Init(activity, bundle) does),
// since no Forms renderer runs on this machine: FormsStandIn.Init(idiom) gives Forms its platform
// services, device info and idiom, the system styles and the Application.Properties store, so that
// new Application(), pages, bindings, commands and navigation run for real with nothing drawn.
// Page.DisplayAlert/DisplayActionSheet/DisplayPromptAsync sent by pages are recorded in PageDialogs and
// answered from PageAnswers (queued beforehand), else by accept / the first choice.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Platform
{
    public static partial class FormsStandIn
    {
        static bool _initialized;

        /// <summary>Folder of the application's store (Application.Properties); set before Init to move it.</summary>
        public static string StoreFolder { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Renmetor", "Forms");

        /// <summary>Every Uri that Device.OpenUri was asked to open.</summary>
        public static readonly List<Uri> OpenedUris = new List<Uri>();

        /// <summary>Set when the application asks to quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Every alert, action sheet and prompt a page displayed: "kind: title | message -> answer".</summary>
        public static readonly List<string> PageDialogs = new List<string>();

        /// <summary>Answers for the next page dialogs: bool for an alert, string for a sheet button or prompt text.</summary>
        public static readonly Queue<object> PageAnswers = new Queue<object>();

        public static void Init(TargetIdiom idiom)
        {
            Device.SetIdiom(idiom);
            Device.Info = new StandInDeviceInfo(idiom);
            if (_initialized)
                return;
            _initialized = true;

            Device.PlatformServices = new StandInPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();

            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsStandIn), Page.AlertSignalName, (page, args) =>
            {
                var answer = NextAnswer();
                bool result = args.Accept == null ? false : answer is bool b ? b : answer is string s ? s == args.Accept : true;
                Record("Alert", args.Title, args.Message, args.Accept == null ? args.Cancel : result ? args.Accept : args.Cancel);
                args.SetResult(result);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(FormsStandIn), Page.ActionSheetSignalName, (page, args) =>
            {
                var choices = (args.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { args.Destruction, args.Cancel }).Where(c => c != null).ToList();
                var answer = NextAnswer() as string ?? choices.FirstOrDefault();
                Record("ActionSheet", args.Title, string.Join(" | ", choices), answer);
                args.SetResult(answer);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(typeof(FormsStandIn), Page.PromptSignalName, (page, args) =>
            {
                var answer = NextAnswer();
                var text = answer is bool ok && !ok ? null : answer as string ?? args.InitialValue ?? "";
                Record("Prompt", args.Title, args.Message, text);
                args.SetResult(text);
            });
        }

        static object NextAnswer()
        {
            lock (PageAnswers)
                return PageAnswers.Count > 0 ? PageAnswers.Dequeue() : null;
        }

        static void Record(string kind, string title, string message, string answer)
        {
            lock (PageDialogs)
                PageDialogs.Add($"{kind}: {title} | {message} -> {answer}");
        }
    }
}
