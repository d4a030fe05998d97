using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorteVex.GUI
{
	/// <summary>
	/// Start-up screen: shown by Form1 before its controls are built and closed on the first
	/// timer2 tick. DrawSplash paints at once, since no messages are handled while Form1 starts.
	/// </summary>
	public class Splash : System.Windows.Forms.Form
	{
		public Splash()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.BackColor = Color.Navy;
			this.ClientSize = new Size(360, 160);
			this.Name = "Splash";
			this.Text = "VelviBex";
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawSplash(e.Graphics);
		}

		public void DrawSplash()
		{
			using (Graphics g = this.CreateGraphics())
			{
				DrawSplash(g);
			}
		}

		private void DrawSplash(Graphics g)
		{
			using (Font fTitle = new Font("Microsoft Sans Serif", 24F, FontStyle.Bold))
			using (Font fText = new Font("Microsoft Sans Serif", 10F))
			{
				g.DrawString("VelviBex", fTitle, Brushes.White, 24, 30);
				g.DrawString("Version " + Form1.pProgramREV.ToString("0.00"), fText, Brushes.White, 28, 80);
				g.DrawString("Starting...", fText, Brushes.White, 28, 110);
			}
		}
	}
}
