/*
 * A Windows Forms combo box with a read-only mode, required-field and custom validation shown
 * through three error providers, and an optional small search button that F5 or a click turns into
 * a BtnSzukajClick event. Every text change clears the error markers and runs _IsOk again. The
 * last message and icon are kept for _GetDialogBoxErrorMessage and DajIkoneBledu. When the control
 * is first shown at run time it applies the _PierwszaWartosc default index. On each visibility
 * change it re-registers itself with InfraFormExtender, and Dispose unregisters it. ReadOnly swaps
 * the base style to Simple and the colors to the read-only pair, saving the previous colors so
 * they can be restored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infra.Formy
{
	/// <summary>
	/// Combo ze wsparciem rozszerzen
	/// </summary>
	public partial class InfraCombo : ComboBox, IKontrolkaDoWalidacji
	{
        /// <summary>
        /// Starts true, so an empty, enabled combo fails _IsOk unless _Wymagane is cleared.
        /// </summary>
        private bool _wymagane = true;
        /// <summary>
        /// -1 means no default index. Any other value is applied once, on the first run-time
        /// visibility change, if nothing is selected then.
        /// </summary>
        private int _pierwszaWartosc = -1;

        #region Implementacja IKontrolkaDoWalidacji

        /// <summary>
        /// Ikona, z której jest wzięty error
        /// </summary>
        private System.Drawing.Icon ikona = null;
        /// <summary>
        /// Returns the icon of the provider last used by _IsOk. It is null before any validation
        /// and after _ClearErrors.
        /// </summary>
        public System.Drawing.Icon DajIkoneBledu()
        {
            return ikona;
        }

        #endregion

        /// <summary>
        /// With a ValueMember set, the getter returns SelectedValue as a string; when nothing is
        /// selected that value is null, the call throws, and the catch turns it into null. Without
        /// a ValueMember it returns Text, or null when Text is empty. Setting null clears the
        /// selection.
        /// </summary>
        public string NullText
        {
            get
            {
                try
                {
                    if (this.ValueMember != "")
                        return this.SelectedValue.ToString();
                    else if (this.Text != "")
                        return this.Text;
                    else
                        return null;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                if (value != null)
                    if (this.ValueMember != "")
                        this.SelectedValue = value;
                    else
                        this.Text = value;
                else
                    this.SelectedIndex = -1;
            }
        }

        #region Atrybuty ReadOnly
            /// <summary>
            /// Holds the style wanted while editable; the base style stays Simple for as long as
            /// ReadOnly is true.
            /// </summary>
            private ComboBoxStyle dropDownStyle = ComboBoxStyle.DropDown;

            /// <summary>
            /// Gets or sets the drop-down style used when the combo box is not read-only
            /// </summary>
            public ComboBoxStyle DropDownStyle
            {
                get
                {
                    return dropDownStyle;
                }
                set
                {
                    if (dropDownStyle != value)
                    {
                        dropDownStyle = value;
                        
                        // While read-only the new style is only stored, and it takes effect when
                        // ReadOnly is switched off.
                        if (!ReadOnly)
                            base.DropDownStyle = value;
                    }
                }
            }

            /// <summary>
            /// Applied only at the moment ReadOnly turns true, so changing it while already
            /// read-only shows nothing until ReadOnly is toggled.
            /// </summary>
            private Color readOnlyBackColor = SystemColors.Control;

            /// <summary>
            /// Gets or sets the background color for the control in ReadOnly mode
            /// </summary>
            public Color ReadOnlyBackColor
            {
                get
                {
                    return readOnlyBackColor;
                }
                set
                {
                    readOnlyBackColor = value;
                }
            }

            private Color readOnlyForeColor = SystemColors.WindowText;

            /// <summary>
            /// Gets or sets the foreground color for the control in ReadOnly mode
            /// </summary>
            public Color ReadOnlyForeColor
            {
                get
                {
                    return readOnlyForeColor;
                }
                set
                {
                    readOnlyForeColor = value;
                }
            }
            private bool readOnly = false;

            /// <summary>
            /// Occurs when the ReadOnly property has changed
            /// </summary>
            public event EventHandler ReadOnlyChanged = null;
            
            /// <summary>
            /// Gets or sets a value indicating whether the combo box is read-only
            /// </summary>
            [DefaultValue(false)]
            public bool ReadOnly
            {
                get
                {
                    return readOnly;
                }
                set
                {
                    if (readOnly != value)
                    {
                        readOnly = value;

                        if (value)
                        {
                            // Simple style has no drop-down list; together with the key overrides
                            // below, the selection cannot be changed.
                            base.DropDownStyle = ComboBoxStyle.Simple;

                            // The current colors are saved before being overwritten so that
                            // leaving read-only can put them back.
                            tBackColor = BackColor;
                            tForeColor = ForeColor;

                            base.BackColor = ReadOnlyBackColor;
                            base.ForeColor = ReadOnlyForeColor;
                        }
                        else
                        {
                            this.ContextMenu = null;

                            base.DropDownStyle = dropDownStyle;
                            base.BackColor = tBackColor;
                            base.ForeColor = tForeColor;
                        }

                        if (this.ReadOnlyChanged != null)
                            ReadOnlyChanged(this, EventArgs.Empty);
                    }
                    // Recomputed even when ReadOnly did not change: the button stays hidden while
                    // read-only and shows only if BtnSzukajVisible is also true.
                    btnSzukaj.Visible = _btnszukajvisible && !readOnly;
                    if (btnSzukaj.Visible) btnSzukaj.BringToFront();
                }
            }
        #endregion

        /// <summary>
        /// Pokazanie formy
        /// </summary>
        private bool pokazane = false;

        private Color tBackColor;
        private Color tForeColor;

        public InfraCombo()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Replaces the designer caption "..." with "F5", the key that triggers the same action
            // through btnSzukaj_KeyDown.
            btnSzukaj.Text = "F5";
            btnSzukaj.TabStop  = false;
            btnSzukaj.Font = new System.Drawing.Font(btnSzukaj.Font.FontFamily,6.75f,btnSzukaj.Font.Style,btnSzukaj.Font.Unit,btnSzukaj.Font.GdiCharSet,btnSzukaj.Font.GdiVerticalFont);
            KeyDown += new KeyEventHandler(btnSzukaj_KeyDown);
            // Making the button a child of the combo draws it inside the combo's own area, 45 px
            // from the right edge.
            btnSzukaj.Parent = this;
            // Places the button near the right edge of the control and keeps it there when the
            // control's size changes.
            btnSzukaj.Left = Size.Width - 45;
            SizeChanged += new EventHandler(InfraCombo_SizeChanged);
            btnSzukaj.Top = 1;
            btnSzukaj.BringToFront();
            if ((_pierwszaWartosc != -1) && (SelectedIndex == -1)) SelectedIndex = _pierwszaWartosc;
        }
        /// <summary>
        /// F5 raises the search action only when the combo is editable and enabled, whether or not
        /// the button is visible.
        /// </summary>
        private void btnSzukaj_KeyDown(object sender,KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                if ((!ReadOnly) && (this.Enabled))
                {
                    btnSzukaj_Click(this,EventArgs.Empty);
                }
            }
        }
        #region Pola i metody IKontrolkaDoWalidacji

        public bool _Wymagane
        {
            get
            {
                return _wymagane;
            }
            set
            {
                _wymagane = value;
            }
        }
        public int _PierwszaWartosc
        {
            get
            {
                return _pierwszaWartosc;
            }
            set
            {
                _pierwszaWartosc = value;
            }
        }
        private string errorProviderText = "";
        private string _nazwaPola = "";

        public string _NazwaPola
        {
            get
            {
                return _nazwaPola;
            }
            set
            {
                _nazwaPola = value;
            }
        }
        /// <summary>
        /// Disabled controls always pass. Empty text on a required field shows the required marker
        /// and fails. Otherwise the handlers of _CustomValidation decide: a non-empty critical
        /// message shows the error marker and fails. A non-critical message shows only the info
        /// marker and still returns true.
        /// </summary>
        public bool _IsOk()
        {
            if (!Enabled)
            {
                return true;
            }
            if (this.Text == "" && _wymagane)
            {
                erpShowRequired.SetError(this, "To pole jest wymagane!");
                ikona = erpShowRequired.Icon;
                errorProviderText = "To pole jest wymagane!";
                return false;

            }
            if (_CustomValidation != null)
            {
                // Handlers report through these args by setting ErrorMessage and CriticalError.
                CustomValidationEventArgs e = new CustomValidationEventArgs();
                _CustomValidation(this, e);
                if (e.ErrorMessage != "")
                {
                    if (e.CriticalError)
                    {
                        erpShowError.SetError(this, e.ErrorMessage);
                        errorProviderText = e.ErrorMessage;
                        ikona = erpShowError.Icon;
                        return false;
                    }
                    erpShowInfo.SetError(this, e.ErrorMessage);
                    errorProviderText = e.ErrorMessage;
                    ikona = erpShowInfo.Icon;

                }

            }
            return true;

        }
        /// <summary>
        /// Clears all three providers, so only the marker from the latest _IsOk remains after a
        /// revalidation.
        /// </summary>
        public void _ClearErrors()
        {
            erpShowRequired.SetError(this, "");
            erpShowError.SetError(this, "");
            erpShowInfo.SetError(this, "");
            errorProviderText = "";
            ikona = null;
        }
        /// <summary>
        /// For example, with _NazwaPola "Kod" after a failed required check, this returns "Kod : To
        /// pole jest wymagane!".
        /// </summary>
        public string _GetDialogBoxErrorMessage()
        {
            return _NazwaPola + " : " + errorProviderText;
        }
        public event ValidateControl _CustomValidation;

        #endregion
        #region Pola i metody IRejestrację
            public void RejestrujKontrolke()
            {
                InfraFormExtender.Rejestruj(this);
            }

            /// <summary>
            /// Also called from Dispose, so a disposed combo is taken off the extender.
            /// </summary>
            public void WyrejestrujKontrolke()
            {
                InfraFormExtender.Wyrejestruj(this);
            }
        #endregion

		protected override void OnKeyDown(KeyEventArgs e)
		{
            // In read-only mode Up, Down and Delete are swallowed, because they would otherwise
            // change the selection or the text.
            if (ReadOnly && ((e.KeyCode == Keys.Up) || (e.KeyCode == Keys.Down) || (e.KeyCode == Keys.Delete)))
            {
                e.Handled = true;
            }
            else
            {
                // Explicitly lets every other key through to the base combo.
                e.SuppressKeyPress = false;
                e.Handled = false;

                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Every typed character is swallowed while read-only, but Enter still clicks the
            // form's AcceptButton if there is one.
            if (ReadOnly)
            {
                e.Handled = true;

                // Naśladujemy zachowanie IControl1.KeyPress, które przekazuje potwierdzenie 
                // (wciśnięcie klawisza Enter) do przycisku domyślnego
                if (e.KeyChar == '\r')
                {
                    Form f = FindForm();
                    if (f != null)
                    {
                        if (f.AcceptButton != null)
                        {
                            f.AcceptButton.PerformClick();
                        }
                    }
                }
            }
            else
                base.OnKeyPress(e);
        }

        private void InfraCombo_VisibleChanged(object sender, EventArgs e)
        {
            // Zabezpieczenie, żeby w projektancie nie było inicjacji, ani rejestracji.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime || this.DesignMode)
                return;

            // The default index is tried only on the first run-time visibility change; pokazane
            // blocks later attempts.
            if (!pokazane)
            {
                // ustawienie domyślnej wartości na formatce, jak ktoś zadeklarował
                if (_pierwszaWartosc != -1 && SelectedIndex == -1)
                    try
                    {
                        // An index beyond the item count throws ArgumentOutOfRangeException, which
                        // is ignored. Because pokazane is still set, the default is not tried
                        // again.
                        SelectedIndex = _pierwszaWartosc;
                    }
                    catch (ArgumentOutOfRangeException )
                    {
                    }
                pokazane = true;
            }
            btnSzukaj.BringToFront();
            // Each visibility change unregisters the control before registering it again.
            WyrejestrujKontrolke();
            RejestrujKontrolke();

        }

        /// <summary>
        /// Validation runs on every text change, so the markers follow the text as the user types
        /// or selects.
        /// </summary>
        private void InfraCombo_TextChanged(object sender, EventArgs e)
        {
            _ClearErrors();
            _IsOk();

        }

        private void InfraCombo_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the button 45 px from the right edge; for example, a width of 200 puts it at
            // Left 155.
            btnSzukaj.Left = Size.Width - 45;
        }

        private bool _btnszukajvisible = false;

        [DefaultValue(false)]
        public bool BtnSzukajVisible
        {
            get { return _btnszukajvisible; }
            set 
            {
                _btnszukajvisible=value;
                // The button stays hidden while ReadOnly is true, even if this property is set to
                // true.
                btnSzukaj.Visible=_btnszukajvisible && !readOnly;
                btnSzukaj.BringToFront();
            }
        }

        public event EventHandler BtnSzukajClick = null;

        /// <summary>
        /// Raised both by a click on the button and by F5, always with the combo itself as the
        /// sender.
        /// </summary>
        private void btnSzukaj_Click(object sender, System.EventArgs e)
        {
            if (BtnSzukajClick != null)
                BtnSzukajClick(this, new EventArgs());
        }
	}
}
