// Stand-in for the FreshMvvm NuGet package (not served here): resolves a page model type to its page
// by name ("...PageModels.X.YPageModel" -> "...Pages.X.YPage", looked up in the page model's
// assembly), creates both, sets the BindingContext, wires CurrentPage/CoreMethods and calls Init.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>(object data = null) where T : FreshBasePageModel
        {
            return Resolve(typeof(T), data, null);
        }

        /// <summary>The page type for a page model type: "PageModel" replaced by "Page" in the full name.</summary>
        internal static Type GetPageTypeName(Type pageModelType)
        {
            var pageName = pageModelType.FullName.Replace("PageModel", "Page");
            var pageType = pageModelType.Assembly.GetType(pageName);
            if (pageType == null)
                throw new InvalidOperationException($"FreshMvvm: no page {pageName} for page model {pageModelType.FullName}");
            return pageType;
        }

        internal static Page Resolve(Type pageModelType, object data, FreshBasePageModel previous)
        {
            var pageModel = (FreshBasePageModel)Create(pageModelType);
            var page = (Page)Create(GetPageTypeName(pageModelType));

            page.BindingContext = pageModel;
            pageModel.CurrentPage = page;
            pageModel.PreviousPageModel = previous;
            pageModel.CoreMethods = new PageModelCoreMethods(page, pageModel);
            pageModel.WirePageEvents(page);
            pageModel.Init(data);
            return page;
        }

        static object Create(Type type)
        {
            try
            {
                return Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
