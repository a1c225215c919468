// Stand-in for the third-party ImageButton control: a flat push button showing a caption.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.OutlookControls
{
	public enum FillDirection { Horizontal, Vertical, ForwardDiagonal, BackwardDiagonal }

	public class GradientColor
	{
		Color start, end;
		FillDirection direction;

		public GradientColor(Color startColor, Color endColor, FillDirection fillDirection)
		{
			start = startColor;
			end = endColor;
			direction = fillDirection;
		}
	}

	public class ImageButton : Control, ISupportInitialize
	{
		public enum ButtonType { Normal, Custom, VistaButton, Pressable, Flat, ButtonRaised }

		bool pressed;

		public ImageButton()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BorderEnabled = true;
			TextLocation = new Point(-1, -1);
		}

		public string TextDefault { get { return Text; } set { Text = value; } }
		public ButtonType ButtonStyle { get; set; }
		public bool BorderEnabled { get; set; }
		public bool Checked { get; set; }
		// Look settings kept as given: the button is drawn flat, with a darker face while pressed.
		public Size VistaButtonInflate { get; set; }
		public Size MaxStretchImageSize { get; set; }
		public GradientColor GradientColors { get; set; }
		public GradientColor GradientColorsPressed { get; set; }
		// (-1, -1) centres the caption.
		public Point TextLocation { get; set; }

		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			pressed = e.Button == MouseButtons.Left;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			pressed = false;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
			if (pressed)
				using (SolidBrush b = new SolidBrush(Color.FromArgb(80, Color.Black)))
					g.FillRectangle(b, r);
			if (BorderEnabled)
				g.DrawRectangle(SystemPens.ControlDarkDark, r);
			Color fore = Enabled ? ForeColor : SystemColors.GrayText;
			if (TextLocation.X >= 0 && TextLocation.Y >= 0)
				TextRenderer.DrawText(g, Text, Font, TextLocation, fore);
			else
				TextRenderer.DrawText(g, Text, Font, r, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			base.OnPaint(e);
		}
	}
}
