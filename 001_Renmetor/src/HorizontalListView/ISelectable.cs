/*
 * Contract for list items that hold a selection flag and a command to select them.
 */
using System.Windows.Input;

namespace HorizontalListView
{
	public interface ISelectable
	{
		bool IsSelected { get; set; }

		ICommand SelectCommand { get; set; }
	}
}
