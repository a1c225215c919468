// Stand-in for the third-party DetailView namespace: a form file imports it but uses none of its
// types, so it only holds this empty placeholder.
namespace Resco.Controls.DetailView
{
	public class DetailViewPlaceholder
	{
	}
}
