using System;
using Xamarin.Forms;

namespace Renmetor.Helpers
{
    /// <summary>
    /// A command that runs an action with the command parameter.
    /// </summary>
    public class RelayCommand : Command
    {
        public RelayCommand(Action<object> execute) : base(execute)
        {
        }
    }
}
