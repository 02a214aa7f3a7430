using System.Windows.Forms;

namespace DrareNo.SETLINE2
{
	/// <summary>
	/// Page of a FacadeViewer: the facade, live (not editable).
	/// </summary>
	public class FacadeViewerUI : UserControl
	{
		private readonly FacadeRenderer renderer = new FacadeRenderer();

		public FacadeViewerUI(FacadeViewer a)
		{
			Controls.Add(renderer);
		}

		public FacadeRenderer Renderer
		{
			get { return renderer; }
		}

		/// <summary>
		/// Import has bound the widgets; they are repainted with the values they now show.
		/// </summary>
		public void FinalizeXML()
		{
			renderer.Invalidate(true);
		}
	}
}
