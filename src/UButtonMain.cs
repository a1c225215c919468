/*
 * An owner-drawn button control. When it is built, it renders two bitmaps the size of the control:
 * an unpressed one with the image, a black frame and black text, and a pressed one with a white
 * frame and dark grey text. Mouse down and mouse up flip the pressed flag and invalidate the
 * control. OnPaint then draws one of the two bitmaps. The button's size comes from
 * COptions.AppScale.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Pocket_Seller
{
    public class UButtonMain : System.Windows.Forms.Control
    {
        private Bitmap imageUnpressed;
        private bool pressed;
        private Pen selection;
        private Pen deselection;
        private SolidBrush fontBrush;
        private SolidBrush fontBrushSel;
        private Rectangle selRec;
        private Bitmap bUnselected;
        private Bitmap bSelected;
        private float strLeft;
        private int scale = 1;
        private System.ComponentModel.Container components = null;

        public UButtonMain(Control ParentCtrl, string ButtonText, System.Drawing.Point point, Bitmap image)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            scale = COptions.AppScale;

            //Assign control properties
            Parent = ParentCtrl;
            Text = ButtonText;
            // The bounds are 74x54 at scale 1 and 148x108 at scale 2. Init sizes both bitmaps from
            // these bounds, so they must be set before Init runs.
            Bounds = new Rectangle(point.X,point.Y,74*scale,54*scale);
            Font = new Font("Tahoma", 8, FontStyle.Regular);
            ForeColor = Color.White;

            //Assign images
            imageUnpressed = image;
            // The frame surrounds the image area, and the text is drawn at y = 40*scale, just
            // below it.
            selRec = new Rectangle(0, 0, 73*scale, 39*scale);
            selection = new Pen(Color.White);
            deselection = new Pen(Color.Black);
            fontBrush = new SolidBrush(Color.Black);
            fontBrushSel = new SolidBrush(Color.DarkGray);

            //Set the offscreen buffers
            Init();
        }

        private void Init()
        {
            int height = Height;
            int width = Width;
            bSelected = new Bitmap(width,height);
            bUnselected = new Bitmap(width,height);

            //Set the bitmaps
            Graphics g = Graphics.FromImage(bUnselected);
            g.Clear(Color.White);
            // The source rectangle is the control's width x height, and the destination is that
            // size multiplied by scale. At scale 1, the top-left 74x54 pixels of the image are
            // copied unscaled.
            g.DrawImage(imageUnpressed,new Rectangle(0,0,width*scale,height*scale),new Rectangle(0,0,width,height),GraphicsUnit.Pixel);
            // The offset is computed only while strLeft is 0, so the text is centred once. For
            // example, width 74 and text width 40 give (74 - 40) / 2 = 17.
            if (strLeft == 0)
                strLeft = (width - g.MeasureString(Text, Font).Width)/2;
            g.DrawRectangle(deselection, selRec);
            g.DrawString(Text, Font, fontBrush,  strLeft, 40*scale);
            g.Dispose();
            // The pressed bitmap starts as a copy of the unpressed one. The grey text and white
            // frame are then drawn over the black ones.
            g = Graphics.FromImage(bSelected);
            g.DrawImage(bUnselected,0,0);
            g.DrawString(Text, Font, fontBrushSel, strLeft, 40*scale);
            g.DrawRectangle(selection, selRec);

            g.Dispose();
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown (e);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp (e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (pressed)
                e.Graphics.DrawImage(bSelected, 0, 0);
            else
                e.Graphics.DrawImage(bUnselected, 0, 0);
            base.OnPaint (e);
        }

        /// <summary>
        /// The background is left unpainted because OnPaint covers the whole control with a bitmap
        /// of the control's full size.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

		protected override void Dispose(bool disposing)
     {   
			if (disposing && components != null) components.Dispose();
			if (disposing)
			{
				selection.Dispose(); deselection.Dispose(); fontBrush.Dispose(); fontBrushSel.Dispose();
				// The Font assigned in the constructor is disposed here along with the pens,
				// brushes and buffers.
				bSelected.Dispose(); bUnselected.Dispose(); Font.Dispose();
			}
         base.Dispose(disposing);
     }   

     /// <summary>
     /// The 50x20 size and font set here are replaced by the constructor.
     /// </summary>
     private void InitializeComponent() { this.SuspendLayout();   
			this.Font = new Font( "Tahoma", 8, FontStyle.Regular );
         this.Size = new System.Drawing.Size( 50, 20 );
         this.ResumeLayout( false );   
		}

    }
}
