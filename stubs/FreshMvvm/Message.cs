// Stand-in for the FreshMvvm NuGet package (not served here): the app names FreshMvvm.Message in a using
// alias; here it is the record of one dialog shown through CoreMethods (see PageModelCoreMethods.Shown).
namespace FreshMvvm
{
    public class Message
    {
        public Message(string kind, string title, string text, string[] buttons)
        {
            Kind = kind;
            Title = title;
            Text = text;
            Buttons = buttons;
        }

        /// <summary>"Alert", "Question" or "ActionSheet".</summary>
        public string Kind { get; }
        public string Title { get; }
        public string Text { get; }
        public string[] Buttons { get; }
        /// <summary>The button that answered it (a plain alert: its only button).</summary>
        public string Answer { get; set; }

        public override string ToString() => $"{Kind}: {Title} | {Text} -> {Answer}";
    }
}
