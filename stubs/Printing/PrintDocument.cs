// Stand-in for Silverlight's print API (System.Windows.Printing), which WPF lacks: a printer that
// asks for pages until the document has no more. It sends nothing to a device.
using System;

namespace System.Windows.Printing
{
	public class PrintDocument
	{
		/// <summary>
		/// A US Letter page at 96 pixels an inch.
		/// </summary>
		private static readonly Size PrintableArea = new Size(816, 1056);

		public event EventHandler<BeginPrintEventArgs> BeginPrint;

		public event EventHandler<PrintPageEventArgs> PrintPage;

		public event EventHandler<EndPrintEventArgs> EndPrint;

		/// <summary>
		/// Raises BeginPrint, then PrintPage for each page while HasMorePages is set, then EndPrint.
		/// </summary>
		public void Print(string documentName)
		{
			if (BeginPrint != null) BeginPrint(this, new BeginPrintEventArgs());
			PrintPageEventArgs page;
			do
			{
				page = new PrintPageEventArgs(PrintableArea);
				if (PrintPage != null) PrintPage(this, page);
			}
			while (page.HasMorePages);
			if (EndPrint != null) EndPrint(this, new EndPrintEventArgs());
		}
	}

	public class BeginPrintEventArgs : EventArgs { }

	public class EndPrintEventArgs : EventArgs { }

	public class PrintPageEventArgs : EventArgs
	{
		internal PrintPageEventArgs(Size printableArea)
		{
			PrintableArea = printableArea;
		}

		public Size PrintableArea { get; private set; }

		public UIElement PageVisual { get; set; }

		public bool HasMorePages { get; set; }
	}
}
