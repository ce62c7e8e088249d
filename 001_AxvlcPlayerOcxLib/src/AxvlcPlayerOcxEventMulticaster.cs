using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace AxvlcPlayerOcxLib
{
	/// <summary>
	/// This delegates events recevied from Com Activex to our Avtive X Server control  
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public class AxvlcPlayerOcxEventMulticaster  : vlcPlayerOcxLib._DvlcPlayerOcxEvents
	{
		


		private AxvlcPlayerOcx parent;
		
		/// <summary>
		/// A null parent fails only when the first double-click arrives.
		/// </summary>
		public AxvlcPlayerOcxEventMulticaster(AxvlcPlayerOcx parent)
		{
			this.parent = parent;
		}
		  
		
		public virtual void DBClick()
		{
			EventArgs e = new EventArgs();
			// Sender is the wrapper control, not this multicaster.
			parent.RaiseOnDBClick(parent,e);
		}
		   
		   
	}
}
