/*
 * Splash form that shows a picture and a moving progress bar until the minimum display time has
 * passed and the given AutoResetEvent is signalled. timerProgress cycles the bar while the
 * one-shot timerMain counts the time. When timerMain ticks, it blocks on the event, fills the bar
 * and closes the form. On load the picture and the bar are scaled by the screen width divided by
 * 240, and the form is centred on the screen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Pocket_Seller
{
	/// <summary>
	/// Summary description for FSplash.
	/// </summary>
	public class FSplash : System.Windows.Forms.Form
	{
		private System.Threading.AutoResetEvent mainAppInitialized;
		private int minDisplayTime;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ProgressBar progressMain;
		private System.Windows.Forms.Timer timerMain;
		private System.Windows.Forms.PictureBox pictureMain;
		private System.Windows.Forms.Timer timerProgress;

		/// <summary>
		/// timerMain is replaced with a one-shot timer set to the minimum display time in seconds,
		/// so 3 gives 3000 ms. The designer's 200 ms timer is never enabled; timerProgress moves
		/// the bar until then.
		/// </summary>
		public FSplash(System.Threading.AutoResetEvent appInitialized, int minimumDisplayTime)
		{
			InitializeComponent();
			mainAppInitialized = appInitialized;
			minDisplayTime     = minimumDisplayTime;
			
			timerMain = new System.Windows.Forms.Timer();
			timerMain.Interval  = minimumDisplayTime * 1000;
			timerMain.Tick     += new EventHandler(timerMain_Tick);
			timerMain.Enabled   = true;
			timerProgress.Enabled = true;
		}

		private void FSplash_Load(object sender, System.EventArgs e)
		{
			int ratio;
			Rectangle screenRect = Screen.PrimaryScreen.Bounds;
			// This is integer division: a screen 480 pixels wide gives 2, so the 222-pixel picture
			// becomes 444. Screens narrower than 240 pixels give 0.
			ratio = screenRect.Width /  240;
            			pictureMain.Width = pictureMain.Width * ratio;
			pictureMain.Height = pictureMain.Height * ratio;
			this.Bounds = new System.Drawing.Rectangle((Screen.PrimaryScreen.Bounds.Width - pictureMain.Width) / 2,(Screen.PrimaryScreen.Bounds.Height - pictureMain.Height) / 2, pictureMain.Width, pictureMain.Height);
			progressMain.Bounds = new Rectangle(progressMain.Bounds.X*ratio, progressMain.Bounds.Y*ratio, progressMain.Bounds.Width*ratio, progressMain.Bounds.Height*ratio);
		}

		private void timerMain_Tick(object sender, EventArgs e)
		{
			timerMain.Enabled = false;
			timerMain.Tick   -= new EventHandler(timerMain_Tick);
			timerMain.Dispose();
				// WaitOne runs on the UI thread, so the form stops updating until the event is
				// signalled. Because it is an AutoResetEvent, this wait consumes the signal.
				mainAppInitialized.WaitOne();
			progressMain.Value = 100; 
			timerProgress.Enabled = false;
			timerProgress.Dispose();
			this.Close();
		}

		private void timerProgress_Tick(object sender, EventArgs e)
		{
			// The bar gains 4 per 200 ms tick and goes back to 0 once it reaches 100, so one sweep
			// takes 25 ticks, about 5 seconds.
			progressMain.Value = (progressMain.Value < 100) ? progressMain.Value + 4 : 0;
			Application.DoEvents();
		}

		private void FSplash_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timerMain.Enabled     = false;
			timerProgress.Enabled = false;		
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FSplash));
            this.progressMain = new System.Windows.Forms.ProgressBar();
            this.timerMain = new System.Windows.Forms.Timer();
            this.pictureMain = new System.Windows.Forms.PictureBox();
            this.timerProgress = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // progressMain
            // 
            this.progressMain.Location = new System.Drawing.Point(4, 191);
            this.progressMain.Name = "progressMain";
            this.progressMain.Size = new System.Drawing.Size(214, 25);
            // 
            // timerMain
            // 
            this.timerMain.Interval = 200;
            this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
            // 
            // pictureMain
            // 
            this.pictureMain.Image = ((System.Drawing.Image)(resources.GetObject("pictureMain.Image")));
            this.pictureMain.Location = new System.Drawing.Point(0, 0);
            this.pictureMain.Name = "pictureMain";
            this.pictureMain.Size = new System.Drawing.Size(222, 222);
            this.pictureMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // timerProgress
            // 
            this.timerProgress.Interval = 200;
            this.timerProgress.Tick += new System.EventHandler(this.timerProgress_Tick);
            // 
            // FSplash
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.progressMain);
            this.Controls.Add(this.pictureMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(26, 0);
            this.MinimizeBox = false;
            this.Name = "FSplash";
            this.Tag = "";
            this.Text = "Ładowanie...";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FSplash_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FSplash_Closing);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
