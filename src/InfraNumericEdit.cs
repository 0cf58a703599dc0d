/*
 * Numeric input control, built on the base numeric edit, that checks its own content and reports
 * problems through three error providers: one for critical custom errors and disallowed zeros, one
 * for missing required values, one for informational messages. _IsOk is the single check. It
 * commits the typed text, clears earlier marks, runs the optional _CustomValidation handlers and
 * then the required and zero rules, and stores the message and icon that _GetDialogBoxErrorMessage
 * and DajIkoneBledu later hand out. It runs on Leave and on every ValueChanged while visible, and
 * the control re-registers with InfraFormExtender on each visibility change so a form can check
 * such controls together. Writes through the redeclared Value and Text briefly lift Enabled and
 * ReadOnly, and an optional key filter limits the digits typed before and after the decimal
 * separator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Input;
using Infra.Konwersje;
using Infra.Properties;

namespace Infra.Formy
{
    public class InfraNumericEdit : C1NumericEdit, IKontrolkaDoWalidacji
    {
        /// <summary>
        /// Message of the last reported problem, read by _GetDialogBoxErrorMessage; emptied by
        /// _ClearErrors.
        /// </summary>
        private string errorProviderText = "";

        /// <summary>
        /// Template for GetErrorMessage, where each occurrence of VALUE is replaced by the current
        /// value.
        /// </summary>
        private string errorText = "Proszę wypełnić poprawną wartością.";
        /// <summary>
        /// Whether an empty value fails _IsOk; when false, only the zero rule can fail the default
        /// checks.
        /// </summary>
        private bool _req = true;
        /// <summary>
        /// Whether messages are put on the error providers; the stored message and icon are set
        /// either way.
        /// </summary>
        private bool bledy = true;
        /// <summary>
        /// Whether failures also paint the background pink; _tlo is used to restore it.
        /// </summary>
        private bool _kolory = false;
        /// <summary>
        /// Background captured in the constructor after designer setup, used as the normal color
        /// when marks are cleared.
        /// </summary>
        private Color _tlo;
        /// <summary>
        /// True means zero counts as a failure; it is stored inverted behind
        /// _PozwalajNaWartoscZerowa, so its false default matches that property's default of true.
        /// </summary>
        private bool _blednezero = false;
        private string nazwaPola = "";
        /// <summary>
        /// Digit limits for the KeyDown filter, read only while kontrolujDlugosc is set.
        /// </summary>
        private int cyfrPrzedPrzecinkiem = 10;
        private int cyfrPoPrzecinku = 2;
        private bool kontrolujDlugosc = false;
        /// <summary>
        /// Re-entry guard: _IsOk clears it while committing text, so a ValueChanged raised by that
        /// commit calls _IsOk again and gets an immediate true instead of recursing.
        /// </summary>
        private bool work = true;
        /// <summary>
        /// Icon of the provider that took the last failure or info message, or null after
        /// _ClearErrors.
        /// </summary>
        private Icon ikona = null;
        /// <summary>
        /// Used for critical custom-validation errors and for the zero error on optional fields.
        /// </summary>
        private System.Windows.Forms.ErrorProvider erpShowError;
        /// <summary>
        /// Used for missing required values and for any exception inside _IsOk.
        /// </summary>
        private System.Windows.Forms.ErrorProvider erpShowRequired;
        /// <summary>
        /// Used for non-critical custom-validation messages.
        /// </summary>
        private System.Windows.Forms.ErrorProvider erpShowInfo;
        /// <summary>
        /// Lets a validating form show the same icon as this control's last reported problem; null
        /// once marks are cleared.
        /// </summary>
        public Icon DajIkoneBledu()
        {
            return ikona;
        }

        [DefaultValue("")]
        public string _NazwaPola
        {
            get
            {
                return nazwaPola;
            }

            set
            {
                nazwaPola = value;
            }
        } // NazwaPola 

        [DefaultValue(true)]
        public bool _Wymagane
        {
            get
            {
                return _req;
            }

            set
            {
                _req = value;
            }
        } // Wymagane 

        [DefaultValue(true)]
        public bool _WyswietlajBledy
        {
            get
            {
                return bledy;
            }

            set
            {
                bledy = value;
            }
        } // WyswietlajBledy 

        [DefaultValue(true)]
        public bool _PozwalajNaWartoscZerowa
        {
            get
            {
                return !_blednezero;
            }

            set
            {
                _blednezero = !value;
            }
        } // PozwalajNaWartoscZerowa 

        [DefaultValue(false)]
        public bool _WyruzniajBledyKolorem
        {
            get
            {
                return _kolory;
            }

            set
            {
                _kolory = value;
            }
        } // WyruzniajBledyKolorem 

        [DefaultValue(10)]
        public int _CyfrPrzedPrzecinkiem
        {
            get
            {
                return cyfrPrzedPrzecinkiem;
            }

            set
            {
                cyfrPrzedPrzecinkiem = value;
            }
        } // CyfrPrzedPrzecinkiem 

        [DefaultValue(2)]
        public int _CyfrPoPrzecinku
        {
            get
            {
                return cyfrPoPrzecinku;
            }

            set
            {
                cyfrPoPrzecinku = value;
            }
        } // CyfrPoPrzecinku 

        [DefaultValue(false)]
        public bool _KontrolujDlugosc
        {
            get
            {
                return kontrolujDlugosc;
            }

            set
            {
                kontrolujDlugosc = value;
            }
        } // KontrolujDlugosc 

        /// <summary>
        /// Redeclared only to give the designer a default of true, the same value
        /// InitializeComponent assigns; reads and writes go straight to the base.
        /// </summary>
        [DefaultValue(true)]
        public new bool EmptyAsNull
        {
            get
            {
                return base.EmptyAsNull;
            }

            set
            {
                base.EmptyAsNull = value;
            }
        }

        /// <summary>
        /// When empty is not mapped to null, a DBNull value is reported as a zero of the configured
        /// DataType so callers get a number, e.g. DataType Int32 yields an int 0, and any type not
        /// listed yields Decimal.Zero. Otherwise the base value, possibly DBNull, is returned.
        /// </summary>
        public new object Value
        {
            get
            {
                if ((!EmptyAsNull) && base.ValueIsDbNull)
                {
                    if (this.DataType == typeof(Byte)) return Byte.Parse("0");
                    else if (this.DataType == typeof(Decimal)) return Decimal.Parse("0");
                    else if (this.DataType == typeof(Int16)) return Int16.Parse("0");
                    else if (this.DataType == typeof(Int32)) return Int32.Parse("0");
                    else if (this.DataType == typeof(Int64)) return Int64.Parse("0");
                    else if (this.DataType == typeof(float)) return float.Parse("0");
                    else return Decimal.Zero;
                }
                else
                {
                    return base.Value;
                }
            }

            // Clears the DBNull flag first, then writes with the control enabled and editable
            // whatever its current state, and puts the caller's Enabled and ReadOnly back
            // afterwards.
            set
            {
                bool enabledB = base.Enabled;
                bool readOnlyB = base.ReadOnly;

                base.ValueIsDbNull = false;

                base.Enabled = true;
                base.ReadOnly = false;

                base.Value = value;

                base.Enabled = enabledB;
                base.ReadOnly = readOnlyB;
            }
        } // Value 

        /// <summary>
        /// Same pattern as the Value setter: the DBNull flag is cleared and Enabled/ReadOnly are
        /// lifted only for the duration of the write; reading goes straight to the base.
        /// </summary>
        public new string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                bool enabledB = base.Enabled;
                bool readOnlyB = base.ReadOnly;

                base.ValueIsDbNull = false;

                base.Enabled = true;
                base.ReadOnly = false;

                base.Text = value;

                base.Enabled = enabledB;
                base.ReadOnly = readOnlyB;
            }
        } // Text 

        /// <summary>
        /// Preset formats applied by _InfraFormat; Decimal2 is a fixed two-decimal format.
        /// </summary>
        public enum InfraNumericFormatEnum
        {
            None = 0,
            Decimal2 = 1
        }

        private InfraNumericFormatEnum infraFormat = InfraNumericFormatEnum.None;

        [DefaultValue(InfraNumericFormatEnum.None)]
        public InfraNumericFormatEnum _InfraFormat
        {
            // Decimal2 switches the control, display and edit formats to custom format F2, so
            // 3.14159 shows as 3.14 and 5 as 5.00. None does not reset the format type; it only
            // copies a non-empty control-level CustomFormat into the display and edit formats when
            // FormatType is already custom.
            set
            {
                switch (value)
                {
                    case InfraNumericFormatEnum.None:
                        if (FormatType == FormatTypeEnum.CustomFormat && !String.IsNullOrEmpty(CustomFormat))
                        {
                            base.DisplayFormat.CustomFormat = base.EditFormat.CustomFormat = CustomFormat;
                        }
                        break;
                    case InfraNumericFormatEnum.Decimal2:
                        FormatType = base.DisplayFormat.FormatType = base.EditFormat.FormatType = FormatTypeEnum.CustomFormat;
                        base.DisplayFormat.CustomFormat = base.EditFormat.CustomFormat = "F2";
                        break;
                }

                infraFormat = value;
            }

            get
            {
                return infraFormat;
            }
        } 

        /// <summary>
        /// Raised by _IsOk before the default rules; a handler sets ErrorMessage, and CriticalError
        /// decides whether the message fails the check or is only shown as information.
        /// </summary>
        public event ValidateControl _CustomValidation = null;

        /// <summary>
        /// Fills the VALUE placeholder in errorText with the current value; any exception while
        /// formatting, such as a null Value, falls back to the raw template.
        /// </summary>
        private string GetErrorMessage()
        {
            try
            {
                return errorText.Replace("VALUE", Value.ToString());
            }
            catch
            {
                return errorText;
            }
        }

        /// <summary>
        /// Returns whether the content passes and leaves at most one mark of the outcome on the
        /// providers, in the stored message and in ikona. Order: commit typed text, clear old
        /// marks, custom validation, default rules. A critical custom error stops at once; a
        /// non-critical one is shown, but the default rules still run and may replace it.
        /// </summary>
        public bool _IsOk()
        {
            try
            {
                #region Jezeli aplikacja nie ma zwalidowac
                if (work == false)
                {
                    return true;
                }
                #endregion

                #region KoniecEdycji
                // The commit runs with the control enabled and editable, and both flags are
                // restored after; an exception from it is swallowed so the rules below still judge
                // the text.
                bool enabledB = base.Enabled;
                bool readOnlyB = base.ReadOnly;

                base.Enabled = true;
                base.ReadOnly = false;

                // Only non-empty text is committed, so an empty box keeps its current value for
                // the DBNull test below.
                if (this.Text != "")
                {
                    work = false;
                    try
                    {
                        base.UpdateValueWithCurrentText();
                    }
                    catch
                    {
                    }
                    work = true;
                }

                base.ReadOnly = readOnlyB;
                base.Enabled = enabledB;
                #endregion

                // Ustawianie poczatkowe
                _ClearErrors();

                #region Deklarowane wyrazenie
                if (_CustomValidation != null)
                {
                    CustomValidationEventArgs e = new CustomValidationEventArgs();
                    _CustomValidation(this, e);

                    // Mamy wyslane info
                    if (e.ErrorMessage != "")
                    {
                        // Informacja Krytyczna
                        if (e.CriticalError == true)
                        {
                            // Critical: the message goes on the error provider, the background
                            // optionally turns pink, and the check fails at once, skipping the
                            // required and zero rules.
                            if (bledy)
                            {
                                erpShowError.SetError(this, e.ErrorMessage);
                            }
                            if (_kolory)
                            {
                                this.BackColor = System.Drawing.Color.Pink;
                            }
                            ikona = erpShowError.Icon;
                            errorProviderText = e.ErrorMessage;

                            return false;
                        }
                        else
                        {
                            // Non-critical: shown as information, but execution continues; if the
                            // default rules pass, this message and icon stay in place.
                            if (bledy)
                            {
                                erpShowInfo.SetError(this, e.ErrorMessage);
                            }
                            if (_kolory)
                            {
                                this.BackColor = System.Drawing.Color.Pink;
                            }
                            ikona = erpShowInfo.Icon;
                            errorProviderText = e.ErrorMessage;
                        }
                    }
                }
                #endregion

                #region Domyslne
                // Optional field: only a zero can fail it, and only when zero is disallowed, e.g.
                // a zero value with _PozwalajNaWartoscZerowa false gives the zero error, while an
                // empty box passes.
                if (_req == false)
                {
                    if (_blednezero)
                    {
                        // Emptiness is checked first so decimal.Parse never sees an empty string;
                        // text that does not parse throws into the catch below and is reported as
                        // a required-field error.
                        if (Text != "" && decimal.Parse(Text) == Decimal.Zero)
                        {
                            string err = "Pole " + _NazwaPola + " nie przyjmuje wartości 0!";
                            erpShowInfo.SetError(this, "");
                            erpShowError.SetError(this, "");
                            if (bledy)
                            {
                                erpShowError.SetError(this, err);
                            }
                            if (_kolory)
                            {
                                this.BackColor = System.Drawing.Color.Pink;
                            }
                            ikona = erpShowError.Icon;
                            errorProviderText = err;

                            return false;
                        }
                    }
                    else
                    {
                        if (_kolory)
                        {
                            this.BackColor = _tlo;
                        }
                    }

                    return true;
                }

                // A required field fails on DBNull, on empty text, or on zero when zero is
                // disallowed; && binds tighter than ||, so the zero test applies only with
                // _blednezero set. A null Value throws on GetType and ends in the same required
                // error through the catch.
                if (Value.GetType() == typeof(DBNull) || this.Text == "" || decimal.Parse(this.Text) == Decimal.Zero && _blednezero)
                {
                    string err = "Pole " + _NazwaPola + " jest wymagane!";
                    // Any custom-validation marks are cleared so only the required mark remains.
                    erpShowError.SetError(this, "");
                    erpShowInfo.SetError(this, "");
                    if (bledy)
                    {
                        erpShowRequired.SetError(this, err);
                    }
                    if (_kolory)
                    {
                        this.BackColor = System.Drawing.Color.Pink;
                    }
                    ikona = erpShowRequired.Icon;
                    errorProviderText = err;

                    return false;
                }

                return true;
                #endregion
            }
            catch
            {
                // Any exception during the checks is reported as a required-field error; the icon
                // shows only while errors are shown, as in the other branches.
                _ClearErrors();

                string err = "Pole " + _NazwaPola + " jest wymagane!";
                if (bledy)
                {
                    erpShowRequired.SetError(this, err);
                }
                ikona = erpShowRequired.Icon;
                errorProviderText = err;

                return false;
            }
        } // IsOk 

        /// <summary>
        /// Resets every mark _IsOk may have left: the background (only when coloring is on), all
        /// three providers, the stored message and the icon.
        /// </summary>
        public void _ClearErrors()
        {
            if (_kolory)
            {
                this.BackColor = _tlo;
            }
            erpShowInfo.SetError(this, "");
            erpShowRequired.SetError(this, "");
            erpShowError.SetError(this, "");
            errorProviderText = "";
            ikona = null;
        }

        /// <summary>
        /// Message for a summary dialog as field name, colon, last message; with nothing reported
        /// it is the name followed by " : ".
        /// </summary>
        public string _GetDialogBoxErrorMessage()
        {
            return nazwaPola + " : " + errorProviderText;
        } // DialogBoxErrorMessage

        #region Funkcje wymagane formularzem walidacji pol formularza
        /// <summary>
        /// Dodaje pole na formularz walidacji pól
        /// </summary>
        public void RejestrujKontrolke()
        {
            InfraFormExtender.Rejestruj(this);
        }
        /// <summary>
        /// Usuwa pole z formularza walidacji pól
        /// </summary>
        public void WyrejestrujKontrolke()
        {
            InfraFormExtender.Wyrejestruj(this);
        }
        #endregion Funkcje wymagane formularzem walidacji pol formularza

        #region Zdarzenia kontrolki
        private void InfraNumericEdit_ValueChanged(object sender, EventArgs e)
        {
            // Hidden controls are not revalidated on value changes; exceptions are swallowed so a
            // value change never fails from validation.
            if (this.Visible == true)
            {
                try
                {
                    _IsOk();
                }
                catch
                {
                }
            }
        }

        private void InfraNumericEdit_VisibleChanged(object sender, EventArgs e)
        {
            // LicenseManager.UsageMode detects design time during construction, and DesignMode
            // detects it after the control is sited; in either case nothing is registered.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime || DesignMode)
            {
                // Kontrolka jest w trybie projektowania formy
            }
            else
            {
                // Removes any earlier registration and adds the control again on every visibility
                // change, whether shown or hidden.
                WyrejestrujKontrolke();
                RejestrujKontrolke();
            }
        }

        private void InfraNumericEdit_DropDownOpened(object sender, EventArgs e)
        {
            // An empty box opens the calculator from zero; the assignment goes through the
            // redeclared Value setter, which also clears the DBNull flag.
            if (Text=="")
            {
                Value = Decimal.Zero;
            }
        }

        private void InfraNumericEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // The length filter only looks at digit keys from the top row and the keypad;
            // separators, signs and editing keys pass through.
            if (kontrolujDlugosc == true)
            {
                Keys key = e.KeyCode;
                bool isNumeric
                  = (key >= Keys.D0 && key <= Keys.D9) || (key >= Keys.NumPad0 && key <= Keys.NumPad9);
                if (!isNumeric)
                {
                    // nie jest cyfra, nie obsluguj tego zdarzenia
                }
                else
                {
                    try
                    {
                        // The absolute value drops the sign so a minus is not counted as a digit;
                        // empty or unparsable text throws, and the catch lets the key through.
                        string txt = Math.Abs(Decimal.Parse(this.Text)).ToString();
                        // Example with separator "," and limits 10 and 2: text 12,34 splits into
                        // 12 and 34. With the caret after the comma, 34 already has 2 digits, so
                        // the key is dropped. With the caret before it, 12 has fewer than 10
                        // digits, so the key is accepted.
                        if (Text.IndexOf(this.CultureInfo.NumberFormat.CurrencyDecimalSeparator) > -1)
                        {
                            string[] s = txt.Split(this.CultureInfo.NumberFormat.CurrencyDecimalSeparator[0]);
                            if (s.Length > 1)
                            {
                                if (s[0].Length >= cyfrPrzedPrzecinkiem &&
                                    SelectionStart <= Text.IndexOf(this.CultureInfo.NumberFormat.CurrencyDecimalSeparator))
                                {
                                    e.SuppressKeyPress = true;
                                }
                                if (s[1].Length >= cyfrPoPrzecinku &&
                                    SelectionStart > Text.IndexOf(this.CultureInfo.NumberFormat.CurrencyDecimalSeparator))
                                {
                                    e.SuppressKeyPress = true;
                                }
                            }
                            else
                            {
                                // Reached when the text shows a separator but the parsed number
                                // has none, e.g. text 12, becomes 12; the whole digit count is
                                // then held against the integer limit while the caret is before
                                // the separator.
                                if (txt.Length >= cyfrPrzedPrzecinkiem &&
                                    SelectionStart <= Text.IndexOf(this.CultureInfo.NumberFormat.CurrencyDecimalSeparator))
                                {
                                    e.SuppressKeyPress = true;
                                }
                            }
                        }
                        else
                        {
                            // No separator: every digit belongs to the integer part, so once
                            // cyfrPrzedPrzecinkiem digits are present, further digits are blocked.
                            if (txt.Length >= cyfrPrzedPrzecinkiem)
                            {
                                e.SuppressKeyPress = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void InfraNumericEdit_Leave(object sender, EventArgs e)
        {
            // Each time focus leaves the control, its content is validated and marked.
            _IsOk();
        }

        /// <summary>
        /// When the dropdown posts its changes, the calculator's button named btnEqual is clicked
        /// from code; only buttons directly inside Calculator.Controls are searched.
        /// </summary>
        void DropDownForm_PostChanges(object sender, EventArgs e)
        {
            foreach (Control c in Calculator.Controls)
            {
                Button b = c as Button;
                if (b != null)
                {
                    if (b.Name=="btnEqual")
                    {
                        b.PerformClick();
                    }
                }
            }
        }

        /// <summary>
        /// After any calculator button click, the dropdown form is left with no active control.
        /// </summary>
        void btnWKalkulatorze_Click(object sender, EventArgs e)
        {
            ((ContainerControl)DropDownForm).ActiveControl = null;
        }
        #endregion Zdarzenia kontrolki

        public InfraNumericEdit()
        {
            // Designer setup must come first: it creates the providers and sets EmptyAsNull, and
            // _tlo is read after it so it holds the configured background.
            InitializeComponent();

            _tlo = base.BackColor;
            #region Obsluga rozwijanej kalkulatorki. Uaktualnienie wszystkich przycisków.

            // Only Buttons directly inside Calculator.Controls get the click handler; buttons
            // nested deeper are not hooked.
            this.DropDownForm.PostChanges += new EventHandler(DropDownForm_PostChanges);
            foreach (Control c in Calculator.Controls)
            {
                Button b = c as Button;
                if (b != null)
                {
                    b.Click += new EventHandler(btnWKalkulatorze_Click);
                }
            }
            #endregion
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Unregisters unconditionally, matching the unconditional registration on visibility
            // changes.
            WyrejestrujKontrolke();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfraNumericEdit));
            this.erpShowError = new System.Windows.Forms.ErrorProvider(this.components);
            this.erpShowRequired = new System.Windows.Forms.ErrorProvider(this.components);
            this.erpShowInfo = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.erpShowError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // erpShowError
            // 
            this.erpShowError.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowError.Icon")));
            // 
            // erpShowRequired
            // 
            this.erpShowRequired.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowRequired.Icon")));
            // 
            // erpShowInfo
            // 
            this.erpShowInfo.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowInfo.Icon")));
            // 
            // InfraNumericEdit
            // 
            this.ButtonImages.DropImage = ((System.Drawing.Image)(Resources.Kalkulator_8_10));
            this.EmptyAsNull = true;
            this.DropDownOpened += new System.EventHandler(this.InfraNumericEdit_DropDownOpened);
            this.ValueChanged += new System.EventHandler(this.InfraNumericEdit_ValueChanged);
            this.VisibleChanged += new System.EventHandler(this.InfraNumericEdit_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InfraNumericEdit_KeyDown);
            this.Leave += new System.EventHandler(this.InfraNumericEdit_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.erpShowError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
