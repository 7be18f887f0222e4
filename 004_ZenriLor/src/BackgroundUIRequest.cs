/*
 * Holds one request to the user interface, with a dialog title fixed at construction, an input
 * object and an output object. A new instance starts as UIRequest.Message with no input and no
 * output.
 */
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using PicSureDataObjects;

namespace ZenriLor
{
	internal class BackgroundUIRequest
	{
		#region Properties ////////////////////////////////////////////////////////////////////////

		private UIRequest			request;
		internal UIRequest Request
		{
			get
			{
				return this.request;
			}
			set
			{
				this.request = value;
			}
		}

		private string				dialogTitle;
		internal string DialogTitle
		{
			get
			{
				return this.dialogTitle;
			}
		}

		private object input;
		internal object Input
		{
			get
			{
				return this.input;
			}
			set
			{
				// Setting Input also clears Output, so a result left from an earlier request is
				// never read back as the answer to the new input.
				this.input = value;
				this.output = null;
			}
		}

		private object output;
		internal object Output
		{
			get
			{
				return this.output;
			}
			set
			{
				this.output = value;
			}
		}

		#endregion

		#region Constructor ///////////////////////////////////////////////////////////////////////

		internal BackgroundUIRequest(string dialogTitle)
		{
			this.dialogTitle = dialogTitle;
			this.request = UIRequest.Message;
			this.input = null;
			this.output = null;
		}
		#endregion
	}
}
