using System.Windows.Forms;

namespace Tether_Control_Fixed_Speed
{
	//////////////////////////////////////////////////////////////////////////////
	// Asks whether automatic control resumes the ascent or goes to the descent when the balloon
	// is already above its start point
	//////////////////////////////////////////////////////////////////////////////
	public partial class AutomaticResumeDialog : Form
	{
		public AutomaticResumeDialog()
		{
			InitializeComponent();
		}

		public bool ResumeAscent
		{
			get
			{
				return resumeAscentRadioButton.Checked;
			}
		}
	}
}
