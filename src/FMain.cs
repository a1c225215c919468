/*
 * The main menu form. The constructor starts a splash thread, touches and hides the module forms,
 * picks a scale factor from the client width, and lays out a 3x3 grid of buttons that each open a
 * module or run an action. FMain_Load loads options, releases the splash, runs the schema upgrades
 * in UpdateBase and checks the database. FMain_Paint draws a bottom banner with the user, product
 * and battery level into an off-screen bitmap, and timerMain repaints it each minute while the
 * form has focus. Coming back to the form after a module was opened can show a one-time licence
 * notice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using System.IO;
using System.Threading;


using System.Net.Sockets;

namespace Pocket_Seller
{
    /// <summary>
    /// Summary description for FMain.
    /// </summary>
    public class FMain : System.Windows.Forms.Form
    {
        #region Splash

        /// <summary>
        /// The splash dialog runs on its own thread, so it stays on screen while the constructor
        /// and FMain_Load do their slower work on the UI thread.
        /// </summary>
        private Thread splashScreenThread;
        /// <summary>
        /// This event is handed to the splash form, and SplashJoin sets it once loading is done.
        /// </summary>
        private AutoResetEvent appInitialized;

        private void SplashScreenThread()
        {
            // The splash form is given appInitialized so it knows when loading is done; 5 is
            // its minimum display time in seconds.
            FSplash frm = new FSplash(appInitialized, 5);
            frm.ShowDialog();
        }

        /// <summary>
        /// This must run before any slow start-up work. SplashJoin uses both fields created here,
        /// so it can only be called after this method.
        /// </summary>
        private void SplashInitialize()
        {            
            appInitialized = new AutoResetEvent(false);
            splashScreenThread = new Thread(new ThreadStart(SplashScreenThread));
            splashScreenThread.Priority = ThreadPriority.AboveNormal;
            splashScreenThread.Start();            
        }

        /// <summary>
        /// Setting the event releases the splash form. This thread's priority is then raised to
        /// match the splash thread, and Join blocks until that thread's dialog has returned.
        /// </summary>
        private void SplashJoin()
        {
            appInitialized.Set();            
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
            splashScreenThread.Join();
        }

        #endregion

        /// <summary>
        /// Holds the last battery reading that fell within 0 to 100. When CPower returns anything
        /// else, the banner keeps showing this value.
        /// </summary>
        int batteryLevel = 0;

        UButtonMain buttonWizyty;
        UButtonMain buttonTowary;
        UButtonMain buttonKlienci;
        UButtonMain buttonUstawienia;
        UButtonMain buttonZestawienia;
        UButtonMain buttonSynchronizacja;
        UButtonMain buttonKalkulator;
        UButtonMain buttonMinimalizuj;
        UButtonMain buttonKoniec;
                
        /// <summary>
        /// These hold the client size captured in the constructor. Height places the banner flush
        /// with the bottom of the form in both FMain_Paint and timerMain_Tick.
        /// </summary>
        static int width, height;

        /// <summary>
        /// rDst is the banner size after scaling. rSrc is the whole image at its stored size, so
        /// DrawImage stretches the image by scale.
        /// </summary>
        private Rectangle rDst;
        private Rectangle rSrc;
        /// <summary>
        /// The off-screen bitmap is as wide as the form and as tall as the scaled banner. Each
        /// paint redraws the banner into it through g and then copies it to the screen in one call.
        /// </summary>
        private Bitmap b;
        private Graphics g;

        /// <summary>
        /// This is the pop-up bubble for the licence notice, which ShowNotifications fills in.
        /// </summary>
        private Microsoft.WindowsCE.Forms.Notification notificationMain;
        private System.Windows.Forms.Timer timerMain;

        public FMain()
        {
            // Started first so the splash is visible during everything else the constructor and
            // FMain_Load do.
            SplashInitialize();

            // Any installer package left next to the executable is deleted. If the delete fails,
            // the exception is caught and start-up continues.
            string cabPath = CTools.GetExePath() + "\\Pocket Seller STD.CAB";
            if (System.IO.File.Exists(cabPath))
            {
                try
                {
                    System.IO.File.Delete(cabPath);
                }
                catch { }
            }

            // Each module form is reached and hidden here, while the splash is showing, so it
            // already exists when a button opens it.
            XArt.frm.Hide();
            XCst.frm.Hide();
            XDoc.frm.Hide();
            XLst.frm.Hide();
            XRoz.frm.Hide();
            XKpw.frm.Hide();
            XArtAdd.frm.Hide();            
            XCstAdd.frm.Hide();
                                    
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // InitializeComponent sets a 240-wide client area, and Dpi auto-scaling changes that
            // width on high-DPI screens. Any width other than 240 gives scale 2, so on a 480-wide
            // screen every coordinate below doubles.
            scale = (this.ClientSize.Width == 240 ? 1 : 2);
            COptions.AppScale = scale;            
            width = this.ClientSize.Width;
            height = this.ClientSize.Height;

            b = new Bitmap(width, Pocket_Seller.Properties.Resources.Main_PPC.Height * scale);
            g = Graphics.FromImage(b);

            rDst = new Rectangle(0, 0, Pocket_Seller.Properties.Resources.Main_PPC.Width * scale, Pocket_Seller.Properties.Resources.Main_PPC.Height * scale);
            rSrc = new Rectangle(0, 0, Pocket_Seller.Properties.Resources.Main_PPC.Width, Pocket_Seller.Properties.Resources.Main_PPC.Height);

            // A 3x3 grid of buttons 78 units apart across and 58 down, multiplied by scale, for
            // example 83*2=166 on a double-resolution screen.
            int buttonX1 = 5 * scale;
            int buttonY1 = 5 * scale;            
            int buttonX2 = 83 * scale;
            int buttonY2 = 63 * scale;            
            int buttonX3 = 161 * scale;
            int buttonY3 = 121 * scale;

            // The X value picks the column and the Y value picks the row. For example,
            // buttonKoniec sits bottom right at (161*scale, 121*scale).
            buttonWizyty = new UButtonMain(this, "Dokumenty", new Point(buttonX1, buttonY1), Pocket_Seller.Properties.Resources.BMWizyty);
            buttonWizyty.Click += new EventHandler(btnDoc_Click);

            buttonTowary = new UButtonMain(this, "Towary", new Point(buttonX2, buttonY1), Pocket_Seller.Properties.Resources.BMTowary);
            buttonTowary.Click += new EventHandler(btnArt_Click);

            buttonKlienci = new UButtonMain(this, "Klienci", new Point(buttonX3, buttonY1), Pocket_Seller.Properties.Resources.BMKlienci);
            buttonKlienci.Click += new EventHandler(btnCst_Click);

            buttonZestawienia = new UButtonMain(this, "Zestawienia", new Point(buttonX1, buttonY2), Pocket_Seller.Properties.Resources.BMZestawienia);
            buttonZestawienia.Click += new EventHandler(btnZst_Click);

            buttonSynchronizacja = new UButtonMain(this, "Synchronizacja", new Point(buttonX2, buttonY2), Pocket_Seller.Properties.Resources.BMSynchronizacja);
            buttonSynchronizacja.Click += new EventHandler(btnSyn_Click);

            buttonUstawienia = new UButtonMain(this, "Ustawienia", new Point(buttonX3, buttonY2), Pocket_Seller.Properties.Resources.BMUstawienia);
            buttonUstawienia.Click += new EventHandler(btnOpt_Click);

            buttonKalkulator = new UButtonMain(this, "Kalkulator", new Point(buttonX1, buttonY3), Pocket_Seller.Properties.Resources.BMKalkulator);
            buttonKalkulator.Click += new EventHandler(buttonKalkulator_Click);

            buttonMinimalizuj = new UButtonMain(this, "Minimalizuj", new Point(buttonX2, buttonY3), Pocket_Seller.Properties.Resources.BMMinimalizuj);
            buttonMinimalizuj.Click += new EventHandler(buttonMinimalizuj_Click);

            buttonKoniec = new UButtonMain(this, "Koniec", new Point(buttonX3, buttonY3), Pocket_Seller.Properties.Resources.BMKoniec);
            buttonKoniec.Click += new EventHandler(btnEnd_Click);
        }

        /// <summary>
        /// CBase.Open runs before the form is built, so the database is already open when
        /// FMain_Load calls UpdateBase and CheckDataBase.
        /// </summary>
        static void Main()
        {
            CBase.Open();
            Application.Run(new FMain());
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        { 
            this.timerMain = new System.Windows.Forms.Timer();
            this.notificationMain = new Microsoft.WindowsCE.Forms.Notification();
            this.SuspendLayout();
            // 
            // timerMain
            // 
            this.timerMain.Interval = 60000;
            this.timerMain.Tick +=new EventHandler(timerMain_Tick);
            // 
            // Notification
            // 
            this.notificationMain.InitialDuration = 30;
            this.notificationMain.Text = "";
            // 
            // FMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new Size(240, 294);
            this.MaximizeBox = false;
            this.Name = "FMain";
            this.Text = "Ładowanie...";
            this.Paint += new PaintEventHandler(FMain_Paint);
            this.Activated += new EventHandler(FMain_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FMain_Closing);
            this.LostFocus += new EventHandler(this.FMain_LostFocus);
            this.GotFocus += new EventHandler(this.FMain_GotFocus);
            this.Load += new EventHandler(this.FMain_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }
        #endregion

        /// <summary>
        /// Every module button sets this flag when it opens its form, and ShowNotifications clears
        /// it. The licence notice can therefore appear at most once per return from a module.
        /// </summary>
        private bool showNotification = true;
        /// <summary>
        /// The value is 1 for a 240-wide client and 2 otherwise. The constructor sets it before
        /// anything is drawn.
        /// </summary>
        private int scale = 1;
        private Font fontBold = new Font("Tahoma", 8, FontStyle.Bold);
        private Font fontRegular = new Font("Tahoma", 7, FontStyle.Regular);
        private SolidBrush brushBlack = new SolidBrush(Color.Black);
        private SolidBrush brushWhite = new SolidBrush(Color.White);

        #region FMain_Load

        /// <summary>
        /// The order matters. Options are loaded first so the title is set, then the splash is
        /// released, then the database is upgraded and checked, and the timer starts last.
        /// </summary>
        private void FMain_Load(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            COptions.ApplicationPath = CTools.GetExePath();
            COptions.LoadOptions();
            COptions.DefaultFont = new Font("Microsoft Sans Serif", 7, FontStyle.Regular);

            this.Text = COptions.AppName;

            // Options must be loaded before the splash closes, so that the title is ready when
            // the main form appears.
            SplashJoin();            
            
            // Pending window messages are processed before the database work below, which may take
            // a while.
            Application.DoEvents();

            UpdateBase();

            // The result of this call is ignored here; btnDoc_Click checks it again before opening
            // documents.
            CBase.CheckDataBase();

            if (!COptions.IsPopulated())
                CMessages.MessageOk("Podczas pierwszego uruchomienia programu należy ustawić opcje.");

            Cursor.Current = Cursors.Default;

            // The timer starts only after loading finishes, so no tick can repaint the banner
            // before the options exist.
            timerMain.Enabled = true;
        }

        #endregion

        #region FMain_Paint

        /// <summary>
        /// Any exception while drawing is swallowed. A failed paint leaves the screen as it was and
        /// does not end the program.
        /// </summary>
        private void FMain_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                g.DrawImage(Pocket_Seller.Properties.Resources.Main_PPC, rDst, rSrc, GraphicsUnit.Pixel);

                g.DrawString(string.Format("Przedstawiciel: {0}", COptions.Usr), fontBold, brushBlack, 56 * scale, 4 * scale);
                g.DrawString(COptions.UsrName, fontBold, brushBlack, 56 * scale, 18 * scale);

                g.DrawString(COptions.GetProductName(), fontRegular, brushWhite, 23 * scale, 60 * scale);

                // A reading outside 0 to 100, such as the 255 passed through for an unknown level,
                // keeps the previous batteryLevel.
                int bl = CPower.GetPower();
                if (bl >= 0 && bl <= 100)
                    batteryLevel = bl;

                // The percent text moves 4 units left at 100% to make room for the extra digit, so
                // x is 200 for "100%" and 204 otherwise, before scaling.
                int x = (batteryLevel == 100 ? 200 : 204);

                g.DrawString(string.Format("{0}%", batteryLevel), fontRegular, brushWhite, x * scale, 59 * scale);
                // The width is the negative of the empty share of a 46-unit bar, measured from x =
                // 232. At 75% it is -(46*25/100) = -11 with integer division, times scale. At 100%
                // it is 0.
                g.FillRectangle(brushWhite, 232 * scale, 77 * scale, (-1 * (46 * (100 - batteryLevel) / 100) * scale), 8 * scale);

                // The bitmap is drawn so its bottom edge meets the bottom of the form: y is the
                // form height minus the scaled banner height.
                e.Graphics.DrawImage(b, 0, height - Pocket_Seller.Properties.Resources.Main_PPC.Height * scale);
            }
            catch
            {
            }
        }

        #endregion

        #region timerMain_Tick

        private void timerMain_Tick(object sender, EventArgs e)
        {
            // The banner with the battery level, at the bottom of the form, is repainted once a
            // minute, and only while the form has focus.
            if (this.Focused)
            {
                // Only the banner strip is invalidated, so the button area is not repainted.
                this.Invalidate(new Rectangle(0, height - rDst.Height, rDst.Width, rDst.Height));
            }
        }

        #endregion

        #region FMain_Closing

        private void FMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The timer is stopped while the form closes, so no tick arrives during shutdown.
            timerMain.Enabled = false;
        }

        #endregion
        
        #region FMain_LostFocus

        private void FMain_LostFocus(object sender, EventArgs e)
        {
            // The timer is paused while another form has focus. FMain_GotFocus starts it again
            // when this form regains focus.
            timerMain.Enabled = false;
        }
        #endregion

        #region FMain_GotFocus
        private void FMain_GotFocus(object sender, EventArgs e)
        {
            // The timer restarts on every return to the form, so the banner refreshes within a
            // minute of coming back.
            CTools.SipShowIM(0);
            timerMain.Enabled = true;
        }
        #endregion

        #region CheckValid
        
        /// <summary>
        /// COptions.Valid holds a one-digit year offset from 2010 followed by a two-digit month.
        /// For example, "512" gives 1 December 2015. Before that date the result is true without
        /// looking at the licence. From that day on, the result is true only if CLicense accepts
        /// COptions.Lic; otherwise expiry is recorded through ValidEnd = 1 and SaveValidEnd. Valid
        /// needs at least three digits, or Substring or int.Parse throws.
        /// </summary>
        private bool CheckValid()
        {
            bool result = true;

            int year = int.Parse(COptions.Valid.Substring(0, 1));
            int month = int.Parse(COptions.Valid.Substring(1, 2));

            DateTime dt = new DateTime(2010 + year, month, 1);

            if (DateTime.Today >= dt)
            {
                if (! CLicense.Success(COptions.Lic))
                {
                    result = false;
                    COptions.ValidEnd = 1;
                    COptions.SaveValidEnd(); 
                }
            }
            return result;
        }
        #endregion

        #region btnDoc_Click

        /// <summary>
        /// Only the documents button is gated. An expired trial shows a message. A failed database
        /// check, or an empty representative code, stops before the list opens, and
        /// showNotification is set only when the list actually opens.
        /// </summary>
        private void btnDoc_Click(object sender, EventArgs e)
        {
            if (CheckValid())
            {
                if (CBase.CheckDataBase())
                {
                    if (COptions.Usr.Length == 0)
                    {
                        CMessages.MessageOk("Wpisz skrót przedstawiciela w ustawieniach!");
                        return;
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    XLst.frm.LoadDoc();
                    XLst.frm.Show();
                    showNotification = true;
                }
            }
            else
            {
                CMessages.MessageOk("Okres testowania aplikacji wygasł!");
            }
        }

        #endregion

        #region btnZst_Click

        /// <summary>
        /// Unlike btnDoc_Click, this button and the other module buttons skip the licence and
        /// database checks and open their forms directly.
        /// </summary>
        private void btnZst_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            XZst.frm.LoadDoc();
            XZst.frm.Show();            
            showNotification = true;
        }

        #endregion

        #region btnOpt_Click

        private void btnOpt_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            XOpt.frm.LoadDoc();
            XOpt.frm.Show();
            showNotification = true;
        }

        #endregion

        #region btnSyn_Click

        private void btnSyn_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            XSyn.frm.LoadDoc();
            XSyn.frm.Show();
            showNotification = true;
        }

        #endregion

        #region btnArt_Click

        private void btnArt_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            XArt.frm.LoadDoc();
            XArt.frm.Show();
            showNotification = true;
        }

        #endregion

        #region btnCst_Click

        private void btnCst_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            XCst.frm.LoadDoc();
            XCst.frm.Show();
            showNotification = true;
        }

        #endregion
      
        #region btnEnd_Click

        /// <summary>
        /// Options are saved and the database is closed before Application.Exit ends the message
        /// loop. Answering No leaves everything running.
        /// </summary>
        private void btnEnd_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes == CMessages.MessageYesNo("Zamknąć aplikację?"))
            {
                COptions.SaveOnExit();
                CBase.Close();
                Application.Exit();
            }
        }

        #endregion

        #region buttonMinimalizuj_Click

        private void buttonMinimalizuj_Click(object sender, EventArgs e)
        {
            CApi.Minimize(this);
        }

        #endregion

        #region buttonKalkulator_Click

        private void buttonKalkulator_Click(object sender, EventArgs e)
        {
            CApi.RunCalculator();
        }

        #endregion

        #region UpdateBase

        /// <summary>
        /// Brings an older database up to date on every start. Each ALTER shares a try block with
        /// the UPDATE that fills the new column. When the column already exists, the ALTER throws,
        /// the UPDATE is skipped and existing values stay as they are. Every failure is ignored.
        /// </summary>
        private void UpdateBase()
        {   
            try
            {
                CBase.ExecuteSql("ALTER TABLE Art ADD Uwagi NVARCHAR(255) NULL");
                CBase.ExecuteSql("UPDATE Art SET Uwagi=''");
            }
            catch
            { }

            try
            {
                CBase.ExecuteSql("ALTER TABLE Cst ADD LimitKredytu NUMERIC(12,2) NULL");
                CBase.ExecuteSql("UPDATE Cst SET LimitKredytu=0");
            }
            catch
            { }

            try
            {
                // This widening of Cst.Uwagi runs again on every start; its result is not checked.
                CBase.ExecuteSql("ALTER TABLE Cst ALTER COLUMN Uwagi NVARCHAR(255) NULL");
            }
            catch
            { }

            try
            {
                CBase.ExecuteSql("ALTER TABLE Art ADD Zakup NUMERIC(10,2) NULL");
                CBase.ExecuteSql("UPDATE Art SET Zakup=0");
            }
            catch
            { }

            try
            {
                CBase.ExecuteSql("ALTER TABLE Art ADD Ean NVARCHAR(32) NULL");
                CBase.ExecuteSql("UPDATE Art SET Ean=''");
            }
            catch
            { }

            // Lookup tables are created only when TableExist reports them missing. Vat starts with
            // five rows keyed by their text name, with Pos ordering them 1 to 5; the 'zw.' row
            // stores -1 in place of a rate.
            if (!CBase.TableExist("Vat"))
            {
                try
                {
                    String sql = "CREATE TABLE Vat (";
                    sql += "Nazwa NVARCHAR(20) NOT NULL,";
                    sql += "Vat NUMERIC(12,2) NOT NULL,";
                    sql += "Pos INT NOT NULL";
                    sql += ")";
                    CBase.ExecuteSql(sql);
                    CBase.ExecuteSql("ALTER TABLE Vat ADD CONSTRAINT PK_Vat PRIMARY KEY (Nazwa)");
                    CBase.ExecuteSql("INSERT INTO Vat VALUES ('22%',22,1)");
                    CBase.ExecuteSql("INSERT INTO Vat VALUES ('7%',7,2)");
                    CBase.ExecuteSql("INSERT INTO Vat VALUES ('3%',3,3)");
                    CBase.ExecuteSql("INSERT INTO Vat VALUES ('0%',0,4)");
                    CBase.ExecuteSql("INSERT INTO Vat VALUES ('zw.',-1,5)");
                }
                catch
                { }
            }

            // Grp is keyed by Grupa, so each group name can have only one Rabat row.
            if (!CBase.TableExist("Grp"))
            {
                try
                {
                    string sql = "CREATE TABLE Grp (";
                    sql += "Grupa NVARCHAR(20) NOT NULL,";
                    sql += "Rabat NUMERIC(12,2) NOT NULL";
                    sql += ")";                    
                    CBase.ExecuteSql(sql);
                    CBase.ExecuteSql("ALTER TABLE Grp ADD CONSTRAINT PK_Grp PRIMARY KEY (Grupa)");
                }
                catch
                { }
            }

            if (!CBase.TableExist("Rab"))
            {
                try
                {
                    string sql = "CREATE TABLE Rab (";
                    sql += "Kod NVARCHAR(20) NOT NULL,";
                    sql += "Cst NVARCHAR(20) NOT NULL,";
                    sql += "Rabat NUMERIC(12,2) NOT NULL,";
                    sql += "Typ INT NOT NULL";
                    sql += ")";
                    CBase.ExecuteSql(sql);
                    // Rab is keyed by the pair Kod and Cst, so each Kod has at most one row per
                    // Cst value.
                    CBase.ExecuteSql("ALTER TABLE Rab ADD CONSTRAINT PK_Rab PRIMARY KEY (Kod,Cst)");
                }
                catch
                { }
            }
        }

        #endregion

        #region ShowNotifications

        /// <summary>
        /// Runs on every activation but acts only when showNotification is set, and clears the flag
        /// first. A licensed install shows nothing. The date shown is the day before the Valid
        /// month starts, so "512" shows 30-11-2015. The CheckValid call here can record expiry just
        /// as btnDoc_Click does.
        /// </summary>
        private void ShowNotifications()
        {
            if (showNotification)
            {
                Application.DoEvents();

                showNotification = false;

                if (! CLicense.Success(COptions.Lic))
                {
                    int year = int.Parse(COptions.Valid.Substring(0, 1));
                    int month = int.Parse(COptions.Valid.Substring(1, 2));

                    DateTime dt = new DateTime(2010 + year, month, 1);
                    dt = dt.AddDays(-1);
                    

                    notificationMain.Caption = "Licencja";

                    if (CheckValid())
                    {
                        notificationMain.Text = GetNotificationMessage("<b>Wersja demonstracyjna!</b><br>Ważna do: " + dt.ToString("dd-MM-yyyy"));
                    }
                    else
                    {
                        notificationMain.Text = GetNotificationMessage("<b>Okres testowania aplikacji wygasł dnia " + dt.ToString("dd-MM-yyyy") + "</b>" +
                            "<br>Jeżeli jesteś zainteresowany zakupem oprogramowania Pocket Seller wejdź na strone www.vendor.example lub " +
                            "<br>skontaktuj się ze sprzedawcą.");
                    }
                    
                    // Setting Visible shows the bubble, which first stays up for the
                    // InitialDuration set in InitializeComponent.
                    notificationMain.Visible = true;
                    
                }
            }
        }

        /// <summary>
        /// Wraps the text in the HTML the bubble displays, adding a horizontal rule and a button
        /// named cmdClose below it.
        /// </summary>
        private string GetNotificationMessage(string message)
        {
            return string.Format("<html><body>" +
                "{0}" +
                "<hr>" +
                 "<form method='POST'><input type=button value='Zamknij' name='cmdClose'>" +
                "</form>" +
                "</body></html>", message);
        }

        #endregion

        #region FMain_Activated

        /// <summary>
        /// Activation happens each time the user comes back from a module form, which is when the
        /// notice is due.
        /// </summary>
        private void FMain_Activated(object sender, System.EventArgs e)
        {
            ShowNotifications();
        }

        #endregion
    }
}
