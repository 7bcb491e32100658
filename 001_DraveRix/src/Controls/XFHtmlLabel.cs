/*
 * A plain Label subclass that adds no members or behaviour.
 */
using Xamarin.Forms;

namespace DraveRix.Controls
{
	public class XFHtmlLabel : Label
	{
		public XFHtmlLabel()
		{
		}	
	}
}
