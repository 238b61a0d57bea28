/*
 * Shows chat messages with two cell layouts: IncomingViewCell builds its view from compiled XAML,
 * and MyDataTemplateSelector picks, for each item, the incoming or the outgoing cell template
 * based on the message's IsIncoming flag.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            InitializeComponent();
        }
    }

    internal class MyDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate incomingDataTemplate;
        private readonly DataTemplate outgoingDataTemplate;

        /// <summary>
        /// Both templates are built once here and the same two instances are returned for every
        /// item.
        /// </summary>
        public MyDataTemplateSelector()
        {
            incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
            outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var messageVm = item as ModelView.Message;
            // Items that are not Message view models get no template.
            if (messageVm == null)
                return null;

            return messageVm.IsIncoming ? incomingDataTemplate : outgoingDataTemplate;
        }
    }
}
