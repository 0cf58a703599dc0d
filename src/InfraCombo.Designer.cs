 namespace Infra.Formy
{
    partial class InfraCombo
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            WyrejestrujKontrolke();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfraCombo));
            this.erpShowRequired = new System.Windows.Forms.ErrorProvider(this.components);
            this.erpShowError = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnSzukaj = new System.Windows.Forms.Button();
            this.erpShowInfo = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.erpShowRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // erpShowRequired
            // 
            this.erpShowRequired.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowRequired.Icon")));
            // 
            // erpShowError
            // 
            this.erpShowError.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowError.Icon")));
            // 
            // btnSzukaj
            // 
            this.btnSzukaj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSzukaj.Location = new System.Drawing.Point(0, 0);
            this.btnSzukaj.Name = "btnSzukaj";
            this.btnSzukaj.Size = new System.Drawing.Size(24, 19);
            this.btnSzukaj.TabIndex = 0;
            this.btnSzukaj.TabStop = false;
            this.btnSzukaj.Text = "...";
            this.btnSzukaj.UseVisualStyleBackColor = true;
            this.btnSzukaj.Visible = false;
            this.btnSzukaj.Click += new System.EventHandler(this.btnSzukaj_Click);
            // 
            // erpShowInfo
            // 
            this.erpShowInfo.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowInfo.Icon")));
            // 
            // InfraCombo
            // 
            this.TextChanged += new System.EventHandler(this.InfraCombo_TextChanged);
            this.VisibleChanged += new System.EventHandler(this.InfraCombo_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.erpShowRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowInfo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ErrorProvider erpShowRequired;
        private System.Windows.Forms.ErrorProvider erpShowError;
        private System.Windows.Forms.Button btnSzukaj;
        private System.Windows.Forms.ErrorProvider erpShowInfo;

    }
}
