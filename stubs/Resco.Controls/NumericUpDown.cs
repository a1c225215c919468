// Stand-in for the third-party NumericUpDown control: a number box with a minus button on the
// left and a plus button on the right; values are kept in range and rounded to DecimalPlaces.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Resco.Controls.NumericUpDown
{
	public enum RescoBorderStyle { None, FixedSingle, Flat }

	// The minus or plus button of a NumericUpDown, as the forms set it up.
	public class SpinButton
	{
		Button button;
		internal bool shown = true;

		internal SpinButton(Button button) { this.button = button; }

		public RescoBorderStyle BorderStyle
		{
			get { return button.FlatStyle == FlatStyle.Standard ? RescoBorderStyle.FixedSingle : button.FlatAppearance.BorderSize == 0 ? RescoBorderStyle.None : RescoBorderStyle.Flat; }
			set
			{
				button.FlatStyle = value == RescoBorderStyle.FixedSingle ? FlatStyle.Standard : FlatStyle.Flat;
				button.FlatAppearance.BorderSize = value == RescoBorderStyle.None ? 0 : 1;
			}
		}

		public bool Visible
		{
			get { return shown; }
			set { button.Visible = shown = value; button.Parent.PerformLayout(); }
		}
	}

	public class NumericUpDown : UserControl
	{
		TextBox box = new TextBox();
		Button minus = new Button(), plus = new Button();
		SpinButton minusButton, plusButton;
		decimal value, minimum, maximum = 100;
		int places;
		bool showing;

		public NumericUpDown()
		{
			minus.Text = "-";
			plus.Text = "+";
			minus.Click += delegate { Spin(-Increment); };
			plus.Click += delegate { Spin(Increment); };
			minusButton = new SpinButton(minus);
			plusButton = new SpinButton(plus);
			box.TextAlign = HorizontalAlignment.Right;
			box.TextChanged += delegate
			{
				decimal v;
				if (!showing && AutoUpdateValue && Parse(box.Text, out v))
					SetValue(v, false);
			};
			box.KeyPress += delegate(object sender, KeyPressEventArgs e)
			{
				e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && "-,. ".IndexOf(e.KeyChar) < 0;
			};
			box.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
					UpdateValue();
				else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
					Spin(e.KeyCode == Keys.Up ? Increment : -Increment);
			};
			box.Leave += delegate { UpdateValue(); };
			Controls.Add(box);
			Controls.Add(minus);
			Controls.Add(plus);
			Increment = 1;
			Size = new System.Drawing.Size(80, 20);
			SetValue(0, true);
		}

		public event EventHandler ValueChanged;

		public decimal Value { get { return value; } set { SetValue(value, true); } }
		public decimal Minimum { get { return minimum; } set { minimum = value; SetValue(this.value, true); } }
		public decimal Maximum { get { return maximum; } set { maximum = value; SetValue(this.value, true); } }
		public int DecimalPlaces { get { return places; } set { places = value; SetValue(this.value, true); } }
		public decimal Increment { get; set; }
		public bool ReadOnly { get { return box.ReadOnly; } set { box.ReadOnly = value; } }
		// Value follows the text while it is typed, not only on UpdateValue.
		public bool AutoUpdateValue { get; set; }
		public SpinButton MinusButton { get { return minusButton; } }
		public SpinButton PlusButton { get { return plusButton; } }

		// Takes the typed text as the value; text that is not a number gives way to the current value.
		public void UpdateValue()
		{
			decimal v;
			SetValue(Parse(box.Text, out v) ? v : value, true);
		}

		void Spin(decimal step)
		{
			if (ReadOnly)
				return;
			UpdateValue();
			Value += step;
		}

		void SetValue(decimal v, bool show)
		{
			v = Math.Round(Math.Max(minimum, Math.Min(maximum, v)), places, MidpointRounding.AwayFromZero);
			if (show)
			{
				showing = true;
				box.Text = v.ToString("F" + places, CultureInfo.CurrentCulture);
				showing = false;
			}
			if (v == value)
				return;
			value = v;
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		// Accepts both ',' and '.' as the decimal separator; spaces between digits are ignored.
		static bool Parse(string text, out decimal v)
		{
			string s = text.Replace(" ", "").Replace("\u00a0", "").Replace(',', '.');
			return decimal.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int w = Math.Min(ClientSize.Height, 12), h = ClientSize.Height, left = minusButton.shown ? w : 0, right = plusButton.shown ? w : 0;
			minus.SetBounds(0, 0, w, h);
			plus.SetBounds(ClientSize.Width - w, 0, w, h);
			box.SetBounds(left, 0, ClientSize.Width - left - right, h);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box.Focus();
		}
	}
}
