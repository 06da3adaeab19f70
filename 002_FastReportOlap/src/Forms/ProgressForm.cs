/*
 * Shows a borderless, topmost progress window with a Cancel button while cube work runs. Run
 * starts the form on a thread of its own, waits until the form has been shown, runs the action on
 * the caller's thread, then closes the form through BeginInvoke and joins that thread. Cancel
 * calls Abort on the cube and sets the flag that Run turns into its result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;
using FastReport.Olap.Cube;
using FastReport.Olap.Utils;

namespace FastReport.Olap.Forms
{
    internal class ProgressForm : Form
    {
        private IContainer components = null;
        private Label lblProgress;
        private Button btnCancel;

        private Cube.Cube cube;
        private bool aborted;
        private long ticks;

        public bool Aborted
        {
            get { return aborted; }
        }

        /// <summary>
        /// Abort goes to the cube before the flag is set; Run reads only the flag, so it returns
        /// false even if the action finishes normally after the click.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (cube != null)
                cube.Abort();
            aborted = true;
        }

        private void ProgressForm_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(Color.Gray, 2))
            {
                // Inset keeps the 2-pixel line inside DisplayRectangle, so the border is not
                // clipped at the form's edge.
                pen.Alignment = PenAlignment.Inset;
                e.Graphics.DrawRectangle(pen, this.DisplayRectangle);
            }
        }

        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            // Keeps the left and right margins equal; with the designer sizes this gives 268 - 8 *
            // 2 = 252.
            lblProgress.Width = Width - lblProgress.Left * 2;
        }

        public void ShowProgressMessage(String message)
        {
            lblProgress.Text = message;
            lblProgress.Refresh();
            // Messages are pumped only on the first call and then every 500th (ticks 0, 500, 1000,
            // ...), so the window stays responsive without paying for DoEvents on each update.
            if (ticks++ % 500 == 0) Application.DoEvents();
        }

        /// <summary>
        /// Runs the action (a load or an append of the cube) on the calling thread while the form
        /// shows the message from a thread of its own, so Cancel can abort the cube meanwhile.
        /// Returns false when cancelled.
        /// </summary>
        public static bool Run(Cube.Cube cube, string message, Action action)
        {
            ProgressForm form = null;
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                form = new ProgressForm(cube);
                form.ShowProgressMessage(message);
                form.Shown += (sender, e) => shown.Set();
                Application.Run(form);
            });
            // WinForms windows need a single-threaded apartment; a background thread does not keep
            // the process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // Blocks until Shown fires, so form is assigned and has a window handle before the
            // finally block calls BeginInvoke on it.
            shown.WaitOne();
            try
            {
                action();
            }
            finally
            {
                // Close is marshalled to the form's own thread; closing ends Application.Run,
                // which lets Join return. This runs even when the action throws, and the exception
                // still propagates.
                form.BeginInvoke(new MethodInvoker(form.Close));
                thread.Join();
            }
            return !form.Aborted;
        }

        public ProgressForm(Cube.Cube cube)
        {
            aborted = false;
            this.cube = cube;
            InitializeComponent();
            btnCancel.Text = Res.Get("Strings,sCancelBtn");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblProgress = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(8, 20);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(252, 23);
            this.lblProgress.TabIndex = 0;
            this.lblProgress.Text = "label1";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(96, 56);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(268, 91);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblProgress);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProgressForm";
            this.TopMost = true;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ProgressForm_Paint);
            this.Shown += new System.EventHandler(this.ProgressForm_Shown);
            this.ResumeLayout(false);
        }
    }
}
