/*
 * Text input control, built on the base text box, that validates itself in the same way as the
 * numeric edit. _IsOk clears earlier marks, runs the optional _CustomValidation handlers, then
 * checks that a required field is non-empty and, when text is kept apart from the value, that the
 * text commits to a non-empty value. Results go to three error providers, a stored message and an
 * icon, which a validating form reads through _GetDialogBoxErrorMessage and DajIkoneBledu.
 * Validation runs on Leave, after optional capitalization of the first letter and a deferred
 * tooltip refresh that shows the full text when it does not fit. Registration with
 * InfraFormExtender happens on every visibility change and removal on dispose, both only while
 * _WalidacjaAutomatyczna is on.
 */
using System;
using C1.Win.C1Input;
using System.Windows.Forms;
using System.ComponentModel;
using Infra.Konwersje;
using Infra.Properties;
using System.Drawing;

namespace Infra.Formy
{
    [Serializable]
    public class InfraTextBox : C1TextBox, IKontrolkaDoWalidacji
    {
        /// <summary>
        /// Whether an empty text fails _IsOk; when false, only a critical custom error can fail.
        /// </summary>
        private bool _req = true;
        /// <summary>
        /// Whether the first letter is upper-cased on Leave.
        /// </summary>
        private bool _powiekszaj = false;
        /// <summary>
        /// Template for the message shown when the committed value is empty; VALUE in it is
        /// replaced by GetErrorMessage.
        /// </summary>
        private string errorText = "Proszę wypełnić poprawną wartością.";
        private string nazwaPola = "";
        private string errorProviderText = "";
        /// <summary>
        /// Controls both registration on visibility changes and unregistration on dispose.
        /// </summary>
        private bool walidacjaAuto = true;
        /// <summary>
        /// Icon of the provider used for the last reported problem; set only while errors are
        /// shown, null after _ClearErrors.
        /// </summary>
        private System.Drawing.Icon ikona = null;
        public System.Drawing.Icon DajIkoneBledu()
        {
            return ikona;
        }

        /// <summary>
        /// Read by the EditMask setter to decide whether the mask is translated first.
        /// </summary>
        private bool maskaInfra = false;
        private bool bledy = true;
        /// <summary>
        /// Whether TextChanged rebuilds Value from the text and _IsOk checks the committed value.
        /// </summary>
        private bool aktualizujWartosc = true;
        public event ValidateControl _CustomValidation = null;
        /// <summary>
        /// Set when the text changes while focused; Leave then refreshes the tooltip once.
        /// </summary>
        private bool toolTipWymagaAktualizacji = false;

        public InfraTextBox()
        {
            InitializeComponent();
            // Text is kept detached from Value by default; _IsOk checks the committed value only
            // in this mode.
            base.TextDetached = true;
        }

        #region Zdarzenia kontrolki
        /// <summary>
        /// Description: Zwalnia kontrolke i jej walidacje.
        /// </summary>
        /// <param name="disposing">
        /// true, to zwolnić zasoby zarządzane i zasoby niezarządzane; w przeciwnym razie false, aby zwolnić tylko zasoby niezarządzane.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            #region jesli jest wlaczona walidacja to wyrejestruj
            // Mirrors VisibleChanged, which registers only while automatic validation is on.
            if (walidacjaAuto)
            {
                WyrejestrujKontrolke();
            }
            #endregion
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider erpShowRequired;
        private System.Windows.Forms.ErrorProvider erpShowError;
        /// <summary>
        /// Shows the full text when it does not fit; maintained by AktualizujToolTip.
        /// </summary>
        private System.Windows.Forms.ToolTip tltTip;
        private System.Windows.Forms.ErrorProvider erpShowInfo;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfraTextBox));
            this.erpShowRequired = new System.Windows.Forms.ErrorProvider(this.components);
            this.erpShowError = new System.Windows.Forms.ErrorProvider(this.components);
            this.tltTip = new System.Windows.Forms.ToolTip(this.components);
            this.erpShowInfo = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.erpShowRequired)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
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
            // erpShowInfo
            // 
            this.erpShowInfo.Icon = ((System.Drawing.Icon)(resources.GetObject("erpShowInfo.Icon")));
            // 
            // InfraTextBox
            // 
            base.ErrorInfo.ErrorMessage = "Wartość nie pasuje do maski";
            base.ErrorInfo.ErrorMessageCaption = "Błąd maski";
            base.ErrorInfo.ShowErrorMessage = false;
            this.TextChanged += new System.EventHandler(this.InfraTextBox_TextChanged);
            this.VisibleChanged += new System.EventHandler(this.InfraTextBox_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InfraTextBox_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.InfraTextBox_KeyPress);
            this.Leave += new System.EventHandler(this.InfraTextBox_Leave);
            this.MouseHover += new System.EventHandler(this.InfraTextBox_MouseHover);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.InfraTextBox_Validating);
            ((System.ComponentModel.ISupportInitialize)(this.erpShowRequired)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erpShowInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Zdarzenia kontrolki
        #region Pola kontrolki

        public bool _PoleWymagane
        {
            get
            {
                return _req;
            }
            set
            {
                _req = value;
            }
        }
        /// <summary>
        /// //3 dopisek do wlasciwosci ktura zwraca null gdy pole jest puste
        /// </summary>
        public string NullText
        {
            // Commits the current text first, then returns the value as a string, or null when it
            // prints as empty (e.g. DBNull) or when anything fails, such as a value that is not a
            // string.
            get
            {
                base.UpdateValueWithCurrentText();
                try
                {
                    if (base.Value.ToString() == "") return null;
                    else return (string)base.Value;
                }
                catch
                {
                    return null;
                }
            }
            set
            {
                // Setting goes through Text, so Value follows through TextChanged when
                // _AktualizujWartosc is on.
                Text = value;
            }
        } // NullText

        /// <summary>
        /// Redeclared only to give the designer a default of true, matching the constructor.
        /// </summary>
        [DefaultValue(true)]
        public new bool TextDetached
        {
            get
            {
                return base.TextDetached;
            }
            set
            {
                base.TextDetached = value;
            }
        }

        public bool _PowiekszajPierwszaLitere
        {
            get
            {
                return _powiekszaj;
            }
            set
            {
                _powiekszaj= value;
            }
        } 


        #endregion Pola kontrolki


        #region Public Function

        ///<summary>
        ///<para>Metoda sprawdza poprawnosc tekstu wprowadzonego to kontrolki i w </para>
        ///<para>przypadku blad wyswietla odpowiedni komunikat</para>
        ///</summary>
        public bool _IsOk()
        {
            #region Ustawianie poczatkowe
            // Old marks are cleared first, so every return below leaves only what this pass
            // reported.
            _ClearErrors();
            #endregion
            #region Deklarowane wyrazenie
            // A critical custom error fails at once without the required checks; a non-critical
            // one is shown as information and the default rules still run.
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
                        // The icon is set only while errors are shown; otherwise DajIkoneBledu
                        // returns none.
                        if (bledy)
                        {
                            erpShowError.SetError(this, e.ErrorMessage);
                            ikona = erpShowError.Icon;
                        }
                        errorProviderText = e.ErrorMessage;

                        return false;
                    }
                    else
                    {
                        if (bledy)
                        {
                            erpShowInfo.SetError(this, e.ErrorMessage);
                            ikona = erpShowInfo.Icon;
                        }
                        errorProviderText = e.ErrorMessage;
                    }
                }
            }
            #endregion
            #region Domyslne
            // An optional field passes whatever its text, keeping any non-critical custom message.
            if (_req == false) return true;

            // Required and empty: the other providers are cleared so only the required mark shows.
            if (this.Text == "")
            {
                string err = "Pole " + _NazwaPola + " jest wymagane!";

                if (bledy)
                {
                    erpShowError.SetError(this, "");
                    erpShowInfo.SetError(this, "");
                    erpShowRequired.SetError(this, err);
                    ikona = erpShowRequired.Icon;
                }
                errorProviderText = err;

                return false;
            }
            else
            {
                // The value is checked only when automatic update is on and text is detached;
                // otherwise a non-empty text passes.
                if (_AktualizujWartosc && TextDetached == true)
                {
                    #region KoniecEdycji
                    // The commit runs with the control enabled and editable, then both flags are
                    // restored.
                    bool enabledB = base.Enabled;
                    bool readOnlyB = base.ReadOnly;

                    base.Enabled = true;
                    base.ReadOnly = false;

                    base.UpdateValueWithCurrentText();

                    base.ReadOnly = readOnlyB;
                    base.Enabled = enabledB;
                    #endregion

                    // Text that commits to DBNull or an empty value fails; with the default
                    // errorText, which has no VALUE placeholder, the message is the template
                    // unchanged.
                    if (base.Value.GetType() == typeof(DBNull) || base.Value.ToString() == "")
                    {
                        if (bledy)
                        {
                            erpShowError.SetError(this, "");
                            erpShowInfo.SetError(this, "");
                            erpShowRequired.SetError(this, "");
                            erpShowRequired.SetError(this, GetErrorMessage());
                            ikona = erpShowRequired.Icon;
                        }
                        errorProviderText = GetErrorMessage();

                        return false;
                    }

                }
                else
                {
                    // this kontrola jas na TextDetached=false nigdy nie aktualizuje wartosci
                    // i jako ta nie jest null w bazie danych.
                    return true;
                }
            }
            #endregion
            return true;
        } // Spr_Poprawnosc

        /// <summary>
        /// Clears all three providers, the stored message and the icon; unlike the numeric edit,
        /// there is no background to restore.
        /// </summary>
        public void _ClearErrors()
        {
            erpShowRequired.SetError(this, "");
            erpShowError.SetError(this, "");
            erpShowInfo.SetError(this, "");
            errorProviderText = "";
            ikona = null;
        }

        #endregion Public Function
        private void InfraTextBox_Leave(object sender, EventArgs e)
        {
            #region Od dpwoednich zdarzen
            if (_powiekszaj == true)
            {
                if (Text.Length > 0)
                {
                    // The first character is upper-cased and the rest kept: kowalski becomes
                    // Kowalski, a becomes A. Writing Text raises TextChanged, so the value
                    // follows.
                    Text = Text.Substring(0, 1).ToUpper() + (Text.Length < 2 ? "" : Text.Substring(1));
                }
            }
            // A tooltip refresh deferred while typing is done here, after capitalization, so it
            // shows the final text.
            if (toolTipWymagaAktualizacji)
            {
                AktualizujToolTip();
            }
            _IsOk();
            #endregion
        }
        #region Deklaracje i pola kontrolki

        /// <summary>
        ///<para> Zawiera opis bledu</para>
        ///<para> Mozna uzyc AddRequired Value z VALUE w celu wypisania aktualne wartosci.</para>
        ///<para> (np errorText.Replace("VALUE", Value.ToString())</para>
        ///</summary>
        public string _ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                errorText = value;
            }
        }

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
        /// Field name used in the required message and as the prefix of the dialog message.
        /// </summary>
        public string _NazwaPola { get { return nazwaPola; } set { nazwaPola = value; } } // NazwaPola 

        [DefaultValue(true)]
        public bool _WalidacjaAutomatyczna { get { return walidacjaAuto; } set { walidacjaAuto = value; } }
        [DefaultValue(false)]
        public bool _MaskaINFRA { get { return maskaInfra; } set { maskaInfra = value; } }
        /// <summary>
        /// _MaskaINFRA is read at assignment time: with it set, the mask is translated by
        /// InfraMask2C1Mask before reaching the base. The flag must therefore be set before the
        /// mask, and changing it later does not retranslate; the getter returns the translated
        /// form.
        /// </summary>
        [Category("Format"), DefaultValue("")]
        public new string EditMask
        {
            get { return base.EditMask; }
            set
            {
                if (_MaskaINFRA)
                    base.EditMask = value.InfraMask2C1Mask();
                else
                    base.EditMask = value;
            }
        }

        [DefaultValue(true)]
        public bool _WyswietlajBledy { get { return bledy; } set { bledy = value; } } // WyswietlajBledy 

        [DefaultValue(true),Description("Czy automatycznie aktualizowac wartosc przy zmianie tekstu. Wylaczenie tej wlasciwosci ma sens zwykle przy ustawieniu TextDetached na false.")]
        public bool _AktualizujWartosc { get { return aktualizujWartosc; } set { aktualizujWartosc = value; } } // AktualizujWartosc 

        #endregion Deklaracje i pola kontrolki


        #region Komunikaty

        /// <summary>
        /// Komunikat danego pola do pokazania w oknie komunikatu
        /// </summary>
        public string _GetDialogBoxErrorMessage()
        {
            // Name, colon, last message; just the name and " : " when nothing is reported.
            return nazwaPola + " : " + errorProviderText;
        } // DialogBoxErrorMessage

        #endregion Komunikaty

        #region Funkcje wymagane formularzem walidacji pol formularza
        /// <summary>
        ///  Dodaje pole na formularz walidacji pol
        /// </summary>
        public void RejestrujKontrolke()
        {
            InfraFormExtender.Rejestruj(this);
        }
        /// <summary>
        /// Usuwa pole z formularza walidacji pol
        /// </summary>
        public void WyrejestrujKontrolke()
        {
            InfraFormExtender.Wyrejestruj(this);
        }
        #endregion Funkcje wymagane formularzem walidacji pol formularza

        #region Zdarzenia kontrolki

        private void InfraTextBox_ParentChanged(object sender, EventArgs e)
        {
        }

        private void InfraTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void InfraTextBox_VisibleChanged(object sender, EventArgs e)
        {
            // Design-time instances are skipped; at run time the control is removed and added
            // again on each visibility change, but only with automatic validation on.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime || DesignMode)
            {
                // Kontrolka jest w trybie projektowania formy
            }
            else
            {
                if (walidacjaAuto==true)
                {
                    WyrejestrujKontrolke();
                    RejestrujKontrolke();
                }
            }
        }

        #endregion Zdarzenia kontrolki
        private void InfraTextBox_TextChanged(object sender, EventArgs e)
        {
            if (aktualizujWartosc)
            {
                // Value is reset to null and rebuilt from the current text, so it follows every
                // edit rather than waiting for Leave.
                base.Value = null;
                base.UpdateValueWithCurrentText();
            }
            if (Focused)
            {
                // Nie aktualizuje dopoki uzytkownik nie wyjdzie z pola
                toolTipWymagaAktualizacji = true;
            }
            else
            {
                // Text set from code while the control is unfocused refreshes the tooltip at once.
                AktualizujToolTip();
            }
        }

        private void InfraTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // ReadOnly blocks key input at both stages: SuppressKeyPress here stops the KeyPress,
            // and Handled in KeyPress drops any character that still arrives.
            if (ReadOnly == true)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void InfraTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (ReadOnly == true)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Measures the text wrapped to the control width with typographic spacing, so overflow
        /// shows up as extra height; the bitmap exists only to get a Graphics. The text fits when
        /// the height is at least measured height plus 5: height 22 with a 16-pixel line fits (22
        /// &gt;= 21), while two lines of 32 do not (22 &lt; 37).
        /// </summary>
        public bool CzyCalyTekstWidoczny()
        {
            Bitmap bmp = new Bitmap(Width, Height);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp);
            SizeF stringSize = graphics.MeasureString(this.Text, this.Font, this.Width, StringFormat.GenericTypographic);
            graphics.Dispose();
            bmp.Dispose();
            if (this.Height < (int)stringSize.Height + 5)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private void AktualizujToolTip()
        {
            // The flag is cleared first so a pending refresh is done only once.
            toolTipWymagaAktualizacji = false;

            if (!CzyCalyTekstWidoczny())
            {
                // The full text becomes the tooltip only when it does not fit; otherwise the
                // tooltip is removed.
                tltTip.SetToolTip(this, Text);
            }
            else
            {
                tltTip.SetToolTip(this, "");
            }
        }

        private void InfraTextBox_MouseHover(object sender, EventArgs e)
        {
        }
    }
}
