// Stand-in for the FreshMvvm NuGet package (not served here): the base of the app's page models
// (TextLanguage : FreshBasePageModel). Holds the page, the previous page model and the navigation
// methods that FreshPageModelResolver wires in; Init/ReverseInit are the app's entry points.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The page resolved for this page model (its BindingContext is this).</summary>
        public Page CurrentPage { get; set; }

        /// <summary>The page model that pushed this one, if any.</summary>
        public FreshBasePageModel PreviousPageModel { get; set; }

        public IPageModelCoreMethods CoreMethods { get; set; }

        /// <summary>Called once after the page model and its page are created, with the data pushed.</summary>
        public virtual void Init(object initData) { }

        /// <summary>Called on the previous page model when a page model pops with data.</summary>
        public virtual void ReverseInit(object returnedData) { }

        protected virtual void ViewIsAppearing(object sender, EventArgs e) { }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e) { }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void WirePageEvents(Page page)
        {
            page.Appearing += (s, e) => ViewIsAppearing(s, e);
            page.Disappearing += (s, e) => ViewIsDisappearing(s, e);
        }
    }
}
