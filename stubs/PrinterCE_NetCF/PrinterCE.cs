// Stands in for the graphic printer library: every PrinterCE object draws into one current print
// job, written as readable lines to printout.txt in the program's folder (PAGE n, FONT size [B],
// SCALE unit, TEXT x y text, LINE and RECT x1 y1 x2 y2; positions are the top-left corners in the
// current units, from the margins). Texts are measured with a real font. EndDoc or ShutDown ends the job.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace FieldSoftware.PrinterCE_NetCF
{
	public class PrinterCEException : Exception
	{
		public PrinterCEException(string message) : base(message)
		{
		}
	}

	public class PrinterCE_Base
	{
		public enum ORIENTATION { PORTRAIT = 1 }

		// The value is the number of millimetres in one unit.
		public enum MEASUREMENT_UNITS { MILLIMETERS = 1, CM = 10 }

		public enum JUSTIFY_HORIZ { LEFT = 0, RIGHT = 1, CENTER = 2 }

		// 0 (the default) puts the text's top at y.
		public enum JUSTIFY_VERT { CENTER = 1, BOTTOM = 2 }

		// FLOW_CLIP cuts a word wider than the column.
		public enum FLOW_OPTIONS { FLOW_CLIP = 1 }

		public enum PAPER_SELECTION { A4 = 1 }
	}

	public class PrinterCE : PrinterCE_Base
	{
		private static StreamWriter job;
		private static int page;
		private static bool pageOpen;
		private static string jobFont, jobScale;
		private static Graphics measure;

		private double paperWidth = 210, paperHeight = 297; // millimetres
		private double curX, curY;
		private string[] dialogTexts;

		public ORIENTATION PrOrientation { get; set; } = ORIENTATION.PORTRAIT;
		public MEASUREMENT_UNITS ScaleMode { get; set; } = MEASUREMENT_UNITS.MILLIMETERS;
		public JUSTIFY_HORIZ JustifyHoriz { get; set; }
		public JUSTIFY_VERT JustifyVert { get; set; }
		public double PrLeftMargin { get; set; }
		public double PrTopMargin { get; set; }
		public double PrRightMargin { get; set; }
		public double PrBottomMargin { get; set; }
		public double DrawWidth { get; set; }
		public int FontSize { get; set; } = 10;
		public bool FontBold { get; set; }

		public PrinterCE(string license)
		{
		}

		// A4 is the only paper the program selects.
		public PAPER_SELECTION PrPaperSelection
		{
			get { return PAPER_SELECTION.A4; }
			set { paperWidth = 210; paperHeight = 297; }
		}

		public void SetupPaperCustom(ORIENTATION orientation, double width, double height)
		{
			PrOrientation = orientation;
			paperWidth = width * (int)ScaleMode;
			paperHeight = height * (int)ScaleMode;
		}

		public double PrPgWidth
		{
			get { return paperWidth / (int)ScaleMode - PrLeftMargin - PrRightMargin; }
		}

		public void PrDialogBoxText(string title, string text, string cancel)
		{
			dialogTexts = new string[] { title, text, cancel };
		}

		public void SelectPrinter(bool ask)
		{
		}

		private static string N(double v)
		{
			return v.ToString("0.###", CultureInfo.InvariantCulture);
		}

		private void Out(string line)
		{
			if (job == null)
			{
				string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printout.txt");
				job = new StreamWriter(path, false, new UTF8Encoding(false));
				job.AutoFlush = true;
				page = 0;
				jobFont = jobScale = null;
			}
			if (!pageOpen)
			{
				pageOpen = true;
				job.WriteLine("PAGE " + (++page));
			}
			string scale = ScaleMode == MEASUREMENT_UNITS.CM ? "cm" : "mm";
			if (scale != jobScale)
			{
				jobScale = scale;
				job.WriteLine("SCALE " + scale);
			}
			job.WriteLine(line);
		}

		private Font MakeFont()
		{
			return new Font(FontFamily.GenericSansSerif, FontSize, FontBold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point);
		}

		private static Graphics Measure
		{
			get
			{
				if (measure == null)
				{
					measure = Graphics.FromImage(new Bitmap(1, 1));
				}
				return measure;
			}
		}

		// Pixels of the measuring surface to the current units.
		private double ToUnits(float pixels)
		{
			return pixels / Measure.DpiX * 25.4 / (int)ScaleMode;
		}

		public double GetStringWidth(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				return 0;
			}
			using (Font font = MakeFont())
			using (StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone())
			{
				sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				return ToUnits(Measure.MeasureString(s, font, PointF.Empty, sf).Width);
			}
		}

		public double GetStringHeight
		{
			get
			{
				using (Font font = MakeFont())
				{
					return ToUnits(font.GetHeight(Measure));
				}
			}
		}

		// Draws each line of s with (x, y) placed as JustifyHoriz and JustifyVert say.
		public void DrawText(string s, double x, double y)
		{
			string font = FontSize + (FontBold ? " B" : "");
			double h = GetStringHeight;
			string[] lines = (s ?? "").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				double w = GetStringWidth(lines[i]);
				double left = x - (JustifyHoriz == JUSTIFY_HORIZ.RIGHT ? w : JustifyHoriz == JUSTIFY_HORIZ.CENTER ? w / 2 : 0);
				double top = y + i * h - (JustifyVert == JUSTIFY_VERT.BOTTOM ? h : JustifyVert == JUSTIFY_VERT.CENTER ? h / 2 : 0);
				if (lines[i].Length > 0)
				{
					if (font != jobFont)
					{
						Out("FONT " + font);
						jobFont = font;
					}
					Out("TEXT " + N(left) + " " + N(top) + " " + lines[i]);
				}
				curX = left + w;
				curY = y + i * h;
			}
		}

		// Goes on from where the last text ended.
		public void DrawText(string s)
		{
			DrawText(s, curX, curY);
		}

		public void DrawLine(double x1, double y1, double x2, double y2)
		{
			Out("LINE " + N(x1) + " " + N(y1) + " " + N(x2) + " " + N(y2));
		}

		public void DrawRect(double x1, double y1, double x2, double y2)
		{
			Out("RECT " + N(x1) + " " + N(y1) + " " + N(x2) + " " + N(y2));
		}

		// Flows text into a column: from (left + indent on the first line, top), lines of at most
		// width, broken at spaces (and at '\n'), down to top + height (height < 0: the bottom margin).
		// Returns the number of characters placed. reserved1 and reserved2 are -1 in every call.
		public int DrawTextFlow(string text, double indent, double top, double left, double reserved1, double width,
			double height, double reserved2, FLOW_OPTIONS options)
		{
			double h = GetStringHeight;
			double bottom = height < 0 ? paperHeight / (int)ScaleMode - PrTopMargin - PrBottomMargin : top + height;
			int i = 0;
			for (double y = top; i < text.Length && y + h <= bottom + 1e-9; y += h)
			{
				double x = left + (i == 0 ? indent : 0);
				int end = text.IndexOf('\n', i);
				int j = end < 0 ? text.Length : end;
				while (j > i + 1 && x - left + GetStringWidth(text.Substring(i, j - i)) > width)
				{
					int space = text.LastIndexOf(' ', j - 1, j - 1 - i);
					j = space > i ? space : j - 1;
				}
				DrawText(text.Substring(i, j - i), x, y);
				i = j;
				if (i < text.Length && (text[i] == ' ' || text[i] == '\n'))
				{
					i++;
				}
			}
			return i;
		}

		// Ends the page: what is drawn next goes on a new one.
		public void NewPage()
		{
			pageOpen = false;
		}

		public void EndDoc()
		{
			if (job != null)
			{
				job.Close();
				job = null;
			}
			pageOpen = false;
		}

		public void ShutDown()
		{
			EndDoc();
		}
	}
}
