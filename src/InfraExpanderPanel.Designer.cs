namespace Infra.Formy
{
    partial class InfraExpanderPanel
    {
        private InfraRoundButton btnZwinRozwin;
        private System.Windows.Forms.Panel pnlZawartoscRozwinieta;
        private System.Windows.Forms.Panel pnlZawartoscGora;
        private System.Windows.Forms.TableLayoutPanel pnlGora;

        #region Kod generowany przez Projektanta składników

        /// <summary>
        /// Metoda wymagana do obsługi projektanta — nie należy modyfikować
        /// jej zawartości w edytorze kodu.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlZawartoscRozwinieta = new System.Windows.Forms.Panel();
            this.pnlGora = new System.Windows.Forms.TableLayoutPanel();
            this.pnlZawartoscGora = new System.Windows.Forms.Panel();
            this.btnZwinRozwin = new InfraRoundButton();
            this.SuspendLayout();
            // 
            // pnlZawartoscRozwinieta
            // 
            this.pnlZawartoscRozwinieta.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlZawartoscRozwinieta.Location = new System.Drawing.Point(0, 0);
            this.pnlZawartoscRozwinieta.Margin = new System.Windows.Forms.Padding(0);
            this.pnlZawartoscRozwinieta.Name = "pnlZawartoscRozwinieta";
            this.pnlZawartoscRozwinieta.Size = new System.Drawing.Size(200, 100);
            this.pnlZawartoscRozwinieta.TabIndex = 1;
            this.pnlZawartoscRozwinieta.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlZawartoscRozwinieta_Paint);
            // 
            // pnlGora
            // 
            this.pnlGora.AutoSize = true;
            this.pnlGora.ColumnCount = 2;
            this.pnlGora.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlGora.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlGora.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlGora.Location = new System.Drawing.Point(0, 0);
            this.pnlGora.Margin = new System.Windows.Forms.Padding(0);
            this.pnlGora.Name = "pnlGora";
            this.pnlGora.RowCount = 1;
            this.pnlGora.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlGora.Size = new System.Drawing.Size(200, 1);
            this.pnlGora.TabIndex = 0;
            this.pnlGora.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlGora_Paint);
            // 
            // pnlZawartoscGora
            // 
            this.pnlZawartoscGora.BackColor = System.Drawing.Color.Transparent;
            this.pnlZawartoscGora.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlZawartoscGora.Location = new System.Drawing.Point(0, 0);
            this.pnlZawartoscGora.Margin = new System.Windows.Forms.Padding(0);
            this.pnlZawartoscGora.Name = "pnlZawartoscGora";
            this.pnlZawartoscGora.Size = new System.Drawing.Size(1, 1);
            this.pnlZawartoscGora.TabIndex = 0;
            this.pnlZawartoscGora.DoubleClick += new System.EventHandler(this.pnlZawartoscGora_DoubleClick);
            // 
            // btnZwinRozwin
            // 
            this.btnZwinRozwin.Image = global::Infra.Properties.Resources.ExpandPanel;
            this.btnZwinRozwin.Location = new System.Drawing.Point(0, 0);
            this.btnZwinRozwin.Margin = new System.Windows.Forms.Padding(0);
            this.btnZwinRozwin.Name = "btnZwinRozwin";
            this.btnZwinRozwin.Size = new System.Drawing.Size(30, 30);
            this.btnZwinRozwin.TabIndex = 1;
            this.btnZwinRozwin.UseVisualStyleBackColor = true;
            this.btnZwinRozwin.Click += new System.EventHandler(this.btnZwinRozwin_Click);
            // 
            // InfraExpanderPanel
            // 
            this.ResumeLayout(false);
        }

        #endregion
    }
}
