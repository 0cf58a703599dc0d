using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infra.Formy
{
    /// <summary>
    /// Text field with Dodaj and Szukaj buttons, each docked right in its own panel; hiding a
    /// button hides its panel, so the text box fills the freed width.
    /// </summary>
    public class InfraDopisywanieTextBox : System.Windows.Forms.UserControl, IKontrolkaDoWalidacji
    {
        private System.Windows.Forms.Panel pnlTekst;
        private System.Windows.Forms.Panel pnlDodaj;
        private System.Windows.Forms.Panel pnlSzukaj;
        private System.Windows.Forms.TextBox txtTekst;
        private System.Windows.Forms.Button btnDodaj;
        private System.Windows.Forms.Button btnSzukaj;
        private bool readOnly = false;
        private string tekst = string.Empty;
        private string nazwaPola = null;
        private bool wymagane = true;
        private System.Windows.Forms.ErrorProvider erpBlad;
        private System.Windows.Forms.ErrorProvider erpWymagany;
        private System.Windows.Forms.ErrorProvider erpInfo;
        private string errorProviderText = string.Empty;
        private System.Windows.Forms.ErrorProvider aktywnyErrorProvider = null;
        private Icon ikona = null;
        private bool dodajWidoczny = true;
        private bool szukajWidoczny = true;
        private bool dodajWlaczony = true;
        private bool szukajWlaczony = true;
        public Icon DajIkoneBledu()
        {
            return ikona;
        }

        private bool walidacjaAutomatyczna = true;
        [Category("INFRA")]
        public event ValidateControl _CustomValidation;

        private System.ComponentModel.IContainer components = null;

        public InfraDopisywanieTextBox()
        {
            InitializeComponent();
        }

        #region Opcje Kontrolki

        #region ReadOnly

        /// ReadOnlyChanged Event.
        /// Occurs when the user changes readOnly mode.
        [Category("INFRA")]
        [Description("Zmiana trybu tylko do odczytu")]
        public event EventHandler ReadOnlyChanged;

        /// OnReadOnlyChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnReadOnlyChanged event procedures.
        protected virtual void OnReadOnlyChanged()
        {
            if (ReadOnlyChanged != null)
                ReadOnlyChanged(this, EventArgs.Empty);
        }

        /// ReadOnly Property.
        /// Read-only mode of the InfraDopisywanieTextBox.
        [Category("INFRA")]
        [Description("Kontrolka tylko do odczytu")]
        [DefaultValue(false)]
        public virtual bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    UstawReadonly();
                    OnReadOnlyChanged();
                }
            }
        }

        #endregion

        #region ButtonsClick

        /// SzukajClick Event.
        /// Occurs when the user clicks on the Szukaj button.
        [Category("INFRA")]
        [Description("Klikniecie przycisku Szukaj")]
        public event EventHandler SzukajClick;

        /// OnSzukajClick Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnSzukajClick event procedures.
        protected virtual void OnSzukajClick()
        {
            if (SzukajClick != null)
                SzukajClick(this, EventArgs.Empty);
        }

        /// DodajClick Event.
        /// Occurs when the user clicks on the Dodaj button.
        [Category("INFRA")]
        [Description("Klikniecie przycisku Dodaj")]
        public event EventHandler DodajClick;

        /// OnDodajClick Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnDodajClick event procedures.
        protected virtual void OnDodajClick()
        {
            if (DodajClick != null)
                DodajClick(this, EventArgs.Empty);
        }

        #endregion

        #region Text

        /// TextChanged Event.
        /// Occurs when the Text of the Kontrolka changes.
        [Category("INFRA")]
        [Description("Zmiana tekstu w kontrolce")]
        public event EventHandler TextChanged;

        /// OnTextChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnTextChanged event procedures.
        protected virtual void OnTextChanged()
        {
            if (TextChanged != null)
                TextChanged(this, EventArgs.Empty);
        }

        /// Text Property.
        /// Przechowuje tekst w kontrolce.
        [Category("INFRA")]
        [Description("Tekst w polu tekstowym kontrolki")]
        [DefaultValue("")]
        public override string Text
        {
            get { return tekst; }
            set
            {
                // The equality guard ends the round trip with txtTekst_TextChanged; without it
                // setting Text would recurse.
                if (tekst != value)
                {
                    tekst = value;
                    txtTekst.Text = value;
                    OnTextChanged();
                }
            }
        }

        #endregion

        #region DodajVisibleChanged

        /// DodajVisibleChanged Event.
        /// Occurs when the user changes the visibility of btnDodaj.
        [Category("INFRA")]
        [Description("Zmiana widocznosci przycisku Dodaj")]
        public event EventHandler DodajVisibleChanged;

        /// OnDodajVisibleChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnDodajVisibleChanged event procedures.
        protected virtual void OnDodajVisibleChanged()
        {
            if (DodajVisibleChanged != null)
                DodajVisibleChanged(this, EventArgs.Empty);
        }

        /// DodajWidoczny Property.
        /// Visibility of the dodaj control (button).
        [Category("INFRA")]
        [Description("Czy przycisk dodawania ma byc widoczny")]
        [DefaultValue(true)]
        public virtual bool DodajWidoczny
        {
            get { return pnlDodaj.Visible; }
            set
            {
                // The panel reads not visible while the form is hidden, so the value set is kept
                // and compared instead.
                if (dodajWidoczny != value)
                {
                    dodajWidoczny = value;
                    pnlDodaj.Visible = value;
                    OnDodajVisibleChanged();
                }
            }
        }

        #endregion

        #region SzukajVisibleChanged

        /// SzukajVisibleChanged Event.
        /// Occurs when the user changes the visibility of btnSzukaj.
        [Category("INFRA")]
        [Description("Zmiana widocznosci przycisku Szukaj")]
        public event EventHandler SzukajVisibleChanged;

        /// OnSzukajVisibleChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnSzukajVisibleChanged event procedures.
        protected virtual void OnSzukajVisibleChanged()
        {
            if (SzukajVisibleChanged != null)
                SzukajVisibleChanged(this, EventArgs.Empty);
        }

        /// SzukajWidoczny Property.
        /// Visibility of the szukaj control (button).
        [Category("INFRA")]
        [Description("Czy przycisk wyszukiwania ma byc widoczny")]
        [DefaultValue(true)]
        public virtual bool SzukajWidoczny
        {
            get { return pnlSzukaj.Visible; }
            set
            {
                // The panel reads not visible while the form is hidden, so the value set is kept
                // and compared instead.
                if (szukajWidoczny != value)
                {
                    szukajWidoczny = value;
                    pnlSzukaj.Visible = value;
                    OnSzukajVisibleChanged();
                }
            }
        }

        #endregion

        #region DodajEnabledChanged

        /// DodajEnabledChanged Event.
        /// Occurs when the user changes Enabled Property of btnDodaj.
        [Category("INFRA")]
        [Description("Zmiana wlasciwosci wlaczony przycisku Dodaj")]
        public event EventHandler DodajEnabledChanged;

        /// OnDodajEnabledChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnDodajEnabledChanged event procedures.
        protected virtual void OnDodajEnabledChanged()
        {
            if (DodajEnabledChanged != null)
                DodajEnabledChanged(this, EventArgs.Empty);
        }

        /// DodajWlaczony Property.
        /// Enabled Property of btnDodaj.
        [Category("INFRA")]
        [Description("Czy przycisk dodawania ma byc wlaczony")]
        [DefaultValue(true)]
        public virtual bool DodajWlaczony
        {
            get { return btnDodaj.Enabled; }
            set
            {
                // Kept for ReadOnly; the event is raised by the button's EnabledChanged.
                dodajWlaczony = value;
                if (btnDodaj.Enabled != value)
                {
                    btnDodaj.Enabled = value;
                }
            }
        }

        #endregion

        #region SzukajEnabledChanged

        /// SzukajEnabledChanged Event.
        /// Occurs when the user changes Enabled Property of btnSzukaj.
        [Category("INFRA")]
        [Description("Zmiana wlasciwosci wlaczony przycisku Szukaj")]
        public event EventHandler SzukajEnabledChanged;

        /// OnSzukajEnabledChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnSzukajEnabledChanged event procedures.
        protected virtual void OnSzukajEnabledChanged()
        {
            if (SzukajEnabledChanged != null)
                SzukajEnabledChanged(this, EventArgs.Empty);
        }

        /// SzukajWlaczony Property.
        /// Enabled Property of btnSzukaj.
        [Category("INFRA")]
        [Description("Czy przycisk wyszukiwania ma byc wlaczony")]
        [DefaultValue(true)]
        public virtual bool SzukajWlaczony
        {
            get { return btnSzukaj.Enabled; }
            set
            {
                // Kept for ReadOnly; the event is raised by the button's EnabledChanged.
                szukajWlaczony = value;
                if (btnSzukaj.Enabled != value)
                {
                    btnSzukaj.Enabled = value;
                }
            }
        }

        #endregion

        #region NazwaPolaChanged

        /// NazwaPolaChanged Event.
        /// Occurs when the _NazwaPola property changes.
        [Category("INFRA")]
        [Description("Zmiana wlasciwosci _NazwaPola")]
        public event EventHandler NazwaPolaChanged;

        /// OnNazwaPolaChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnNazwaPolaChanged event procedures.
        protected virtual void OnNazwaPolaChanged()
        {
            if (NazwaPolaChanged != null)
                NazwaPolaChanged(this, EventArgs.Empty);
        }

        /// _NazwaPola Property.
        /// Name of the field on the form.
        [Category("INFRA")]
        [Description("Nazwa, pod jaka kontrolka funkcjonuje na formie")]
        [DefaultValue("")]
        public virtual string _NazwaPola
        {
            get { return nazwaPola; }
            set
            {
                if (nazwaPola != value)
                {
                    nazwaPola = value;
                    OnNazwaPolaChanged();
                }
            }
        }

        #endregion

        #region _Wymagane

        /// WymaganeChanged Event.
        /// Occurs when the user changes _Wymagane property.
        [Category("INFRA")]
        [Description("Zmiana wlasciwosci _Wymagane")]
        public event EventHandler WymaganeChanged;

        /// OnWymaganeChanged Method.
        /// Force the parent to execute the InfraDopisywanieTextBox.OnWymaganeChanged event procedures.
        protected virtual void OnWymaganeChanged()
        {
            if (WymaganeChanged != null)
                WymaganeChanged(this, EventArgs.Empty);
        }

        /// _Wymagane Property.
        /// Czy pole jest wymagane.
        [Category("INFRA")]
        [Description("Czy pole musi byc wypelnione")]
        [DefaultValue(true)]
        public virtual bool _Wymagane
        {
            get { return wymagane; }
            set
            {
                if (wymagane != value)
                {
                    wymagane = value;
                    OnWymaganeChanged();
                }
            }
        }

        #endregion

        #region _WalidacjaAutomatyczna

        /// _WalidacjaAutomatyczna Property.
        /// Czy wykonywac automatyczna walidacje kontroki przy wywolaniu InfraFormExtender.Validate
        [DefaultValue(true)]
        [Description("Czy przeprowadzac automatyczna walidacje kontroli gdy straci focus i przy wywolanu InfraFormExtender.Validate(Form)")]
        [Category("Infra")]
        public virtual bool WalidacjaAutomatyczna
        {
            get
            {
                return walidacjaAutomatyczna;
            }
            set
            {
                if (walidacjaAutomatyczna != value)
                {
                    walidacjaAutomatyczna = value;
                }
            }
        }

        #endregion

        #region PoleTekstowe Property

        /// PoleTekstowe Property.
        /// Referencja do pola tekstowego w kontrolce.
        [Category("INFRA")]
        [Description("Referencja do pola tekstowego kontrolki")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public virtual System.Windows.Forms.TextBox PoleTekstowe
        {
            get { return txtTekst; }
        }

        #endregion

        #endregion

        #region Metody

        /// <summary>
        /// Read-only also disables both buttons, which raises the button EnabledChanged handlers.
        /// Switched off, it enables only the buttons that DodajWlaczony and SzukajWlaczony left on.
        /// </summary>
        private void UstawReadonly()
        {
            txtTekst.ReadOnly = readOnly;
            btnDodaj.Enabled = !readOnly && dodajWlaczony;
            btnSzukaj.Enabled = !readOnly && szukajWlaczony;
        }

        private void OdswiezErrorProvider()
        {
            // ikona follows the active provider; once errors are cleared there is no icon.
            if (aktywnyErrorProvider != null)
                ikona = aktywnyErrorProvider.Icon;
            else
                ikona = null;

            // Only the active provider gets the message; the other two are cleared so exactly one
            // icon shows. With no active provider all three are cleared, which is how _ClearErrors
            // removes every icon.
            if (aktywnyErrorProvider == erpBlad)
            {
                erpBlad.SetError(this, errorProviderText);
                erpWymagany.SetError(this, string.Empty);
                erpInfo.SetError(this, string.Empty);
            }
            else if (aktywnyErrorProvider == erpWymagany)
            {
                erpBlad.SetError(this, string.Empty);
                erpWymagany.SetError(this, errorProviderText);
                erpInfo.SetError(this, string.Empty);
            }
            else if (aktywnyErrorProvider == erpInfo)
            {
                erpBlad.SetError(this, string.Empty);
                erpWymagany.SetError(this, string.Empty);
                erpInfo.SetError(this, errorProviderText);
            }
            else
            {
                erpBlad.SetError(this, string.Empty);
                erpWymagany.SetError(this, string.Empty);
                erpInfo.SetError(this, string.Empty);
            }
        }

        #endregion

        #region Zdarzenia komponentu

        private void txtTekst_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                // F5 runs a search only under the same conditions in which the button could be
                // used: not read-only, control enabled, Szukaj panel visible and button enabled.
                if ((!ReadOnly) && (this.Enabled) && (pnlSzukaj.Visible) && (btnSzukaj.Enabled))
                    btnSzukaj_Click(btnSzukaj, System.EventArgs.Empty);
            }                
        }

        private void btnDodaj_Click(object sender, System.EventArgs e)
        {
            OnDodajClick();
        }

        private void btnSzukaj_Click(object sender, System.EventArgs e)
        {
            OnSzukajClick();
        }

        /// <summary>
        /// Syncs the panel to the button's visibility so hiding the button directly hides the whole
        /// panel and raises DodajVisibleChanged. A form being hidden hides the panel with the
        /// button, and that is not followed.
        /// </summary>
        private void btnDodaj_VisibleChanged(object sender, System.EventArgs e)
        {
            if (btnDodaj.Visible != pnlDodaj.Visible)
                DodajWidoczny = btnDodaj.Visible;
        }

        private void btnSzukaj_VisibleChanged(object sender, System.EventArgs e)
        {
            if (btnSzukaj.Visible != pnlSzukaj.Visible)
                SzukajWidoczny = btnSzukaj.Visible;
        }

        /// <summary>
        /// Every change of btnDodaj.Enabled, through DodajWlaczony, ReadOnly or directly, raises
        /// DodajEnabledChanged.
        /// </summary>
        private void btnDodaj_EnabledChanged(object sender, System.EventArgs e)
        {
            OnDodajEnabledChanged();
        }

        private void btnSzukaj_EnabledChanged(object sender, System.EventArgs e)
        {
            OnSzukajEnabledChanged();
        }

        /// <summary>
        /// Mirrors typed text into tekst; the Text setter writes the same value back to txtTekst,
        /// but the equality check stops the echo from looping.
        /// </summary>
        private void txtTekst_TextChanged(object sender, System.EventArgs e)
        {
            Text = txtTekst.Text;
        }

        #endregion

        #region Zdarzenia

        /// <summary>
        /// Focus leaving the control validates it immediately and refreshes its error icons, while
        /// WalidacjaAutomatyczna is on.
        /// </summary>
        private void InfraDopisywanieTextBox_Leave(object sender, System.EventArgs e)
        {           
            if (walidacjaAutomatyczna)
                _IsOk();
        }

        private void InfraDopisywanieTextBox_VisibleChanged(object sender, System.EventArgs e)
        {
            // Registration runs only at runtime, never in the designer, and is redone on every
            // visibility change, first removing the control so it is not registered twice.
            if (LicenseManager.UsageMode == LicenseUsageMode.Runtime)
            {
                if (walidacjaAutomatyczna)
                {
                    WyrejestrujKontrolke();
                    RejestrujKontrolke();
                }
            }
        }

        #endregion

        #region Walidacja

        /// <summary>
        /// Clears previous errors first, then checks required before custom validation; a required
        /// empty field never reaches _CustomValidation. Returns false only for a missing required
        /// value or a critical custom error.
        /// </summary>
        public bool _IsOk()
        {
            bool error = false;
            _ClearErrors();

            // Null and empty both count as missing; whitespace such as "  " passes the required
            // check.
            if (wymagane && string.IsNullOrEmpty(Text))
            {
                error = true;
                aktywnyErrorProvider = erpWymagany;
                errorProviderText = "To pole jest wymagane";
                OdswiezErrorProvider();
            }
            else
            {
                // Custom validation shows an icon only when a handler sets a non-empty
                // ErrorMessage; an empty message leaves the control without errors.
                if (_CustomValidation != null)
                {
                    CustomValidationEventArgs e = new CustomValidationEventArgs();
                    _CustomValidation(this, e);
                    if (!string.IsNullOrEmpty(e.ErrorMessage))
                    {
                        // CriticalError defaults to true in CustomValidationEventArgs, so a
                        // handler that sets only a message marks the field invalid.
                        if (e.CriticalError)
                        {
                            error = true;
                            aktywnyErrorProvider = erpBlad;
                        }
                        else
                        {
                            aktywnyErrorProvider = erpInfo;
                        }
                        errorProviderText = e.ErrorMessage;
                        OdswiezErrorProvider();
                   
                    }
                }
            }

            return !error;                        
        }

        public void _ClearErrors()
        {
            aktywnyErrorProvider = null;
            OdswiezErrorProvider();
        }

        /// <summary>
        /// Builds "name : message"; with nazwaPola null the result begins with " : ", and after a
        /// clear it still holds the last message text.
        /// </summary>
        public string _GetDialogBoxErrorMessage()
        {
            return nazwaPola + " : " + errorProviderText;
        }

        public void RejestrujKontrolke()
        {
            InfraFormExtender.Rejestruj(this);
        }
        public void WyrejestrujKontrolke()
        {
            InfraFormExtender.Wyrejestruj(this);
        }


        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kod generowany przez Projektant składników

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfraDopisywanieTextBox));
            this.pnlTekst = new System.Windows.Forms.Panel();
            this.txtTekst = new System.Windows.Forms.TextBox();
            this.pnlDodaj = new System.Windows.Forms.Panel();
            this.pnlSzukaj = new System.Windows.Forms.Panel();
            this.btnSzukaj = new System.Windows.Forms.Button();
            this.erpBlad = new System.Windows.Forms.ErrorProvider(this.components);
            this.erpWymagany = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnDodaj = new System.Windows.Forms.Button();
            this.erpInfo = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlTekst.SuspendLayout();
            this.pnlDodaj.SuspendLayout();
            this.pnlSzukaj.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.erpBlad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpWymagany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTekst
            // 
            this.pnlTekst.Controls.Add(this.txtTekst);
            this.pnlTekst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTekst.Location = new System.Drawing.Point(0, 0);
            this.pnlTekst.Name = "pnlTekst";
            this.pnlTekst.Size = new System.Drawing.Size(172, 20);
            this.pnlTekst.TabIndex = 0;
            // 
            // txtTekst
            // 
            this.txtTekst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTekst.Location = new System.Drawing.Point(0, 0);
            this.txtTekst.Name = "txtTekst";
            this.txtTekst.Size = new System.Drawing.Size(172, 20);
            this.txtTekst.TabIndex = 0;
            this.txtTekst.TextChanged += new System.EventHandler(this.txtTekst_TextChanged);
            this.txtTekst.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTekst_KeyDown);
            // 
            // pnlDodaj
            // 
            this.pnlDodaj.Controls.Add(this.btnDodaj);
            this.pnlDodaj.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlDodaj.Location = new System.Drawing.Point(172, 0);
            this.pnlDodaj.Name = "pnlDodaj";
            this.pnlDodaj.Size = new System.Drawing.Size(30, 20);
            this.pnlDodaj.TabIndex = 0;
            // 
            // pnlSzukaj
            // 
            this.pnlSzukaj.Controls.Add(this.btnSzukaj);
            this.pnlSzukaj.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSzukaj.Location = new System.Drawing.Point(202, 0);
            this.pnlSzukaj.Name = "pnlSzukaj";
            this.pnlSzukaj.Size = new System.Drawing.Size(30, 20);
            this.pnlSzukaj.TabIndex = 1;
            // 
            // btnSzukaj
            // 
            this.btnSzukaj.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.btnSzukaj.Location = new System.Drawing.Point(4, 0);
            this.btnSzukaj.Name = "btnSzukaj";
            this.btnSzukaj.Size = new System.Drawing.Size(26, 20);
            this.btnSzukaj.TabIndex = 0;
            this.btnSzukaj.TabStop = false;
            this.btnSzukaj.Text = "F5";
            this.btnSzukaj.UseVisualStyleBackColor = true;
            this.btnSzukaj.EnabledChanged += new System.EventHandler(btnSzukaj_EnabledChanged);
            this.btnSzukaj.VisibleChanged += new System.EventHandler(this.btnSzukaj_VisibleChanged);
            this.btnSzukaj.Click += new System.EventHandler(this.btnSzukaj_Click);
            // 
            // erpBlad
            // 
            this.erpBlad.ContainerControl = this;
            this.erpBlad.Icon = ((System.Drawing.Icon)(resources.GetObject("erpBlad.Icon")));
            // 
            // erpWymagany
            // 
            this.erpWymagany.ContainerControl = this;
            this.erpWymagany.Icon = ((System.Drawing.Icon)(resources.GetObject("erpWymagany.Icon")));
            this.btnDodaj.Image = global::Infra.Properties.Resources.Add;
            this.btnDodaj.Location = new System.Drawing.Point(4, 0);
            this.btnDodaj.Name = "btnDodaj";
            this.btnDodaj.Size = new System.Drawing.Size(26, 20);
            this.btnDodaj.TabIndex = 0;
            this.btnDodaj.UseVisualStyleBackColor = true;
            this.btnDodaj.EnabledChanged += new System.EventHandler(this.btnDodaj_EnabledChanged);
            this.btnDodaj.VisibleChanged += new System.EventHandler(this.btnDodaj_VisibleChanged);
            this.btnDodaj.Click += new System.EventHandler(this.btnDodaj_Click);
            // 
            // erpInfo
            // 
            this.erpInfo.ContainerControl = this;
            this.erpInfo.Icon = ((System.Drawing.Icon)(resources.GetObject("erpInfo.Icon")));
            // 
            // InfraDopisywanieTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlTekst);
            this.Controls.Add(this.pnlDodaj);
            this.Controls.Add(this.pnlSzukaj);
            this.Name = "InfraDopisywanieTextBox";
            this.Size = new System.Drawing.Size(232, 20);
            this.VisibleChanged += new System.EventHandler(this.InfraDopisywanieTextBox_VisibleChanged);
            this.Leave += new System.EventHandler(this.InfraDopisywanieTextBox_Leave);
            this.pnlTekst.ResumeLayout(false);
            this.pnlTekst.PerformLayout();
            this.pnlDodaj.ResumeLayout(false);
            this.pnlSzukaj.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.erpBlad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpWymagany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpInfo)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }
}
