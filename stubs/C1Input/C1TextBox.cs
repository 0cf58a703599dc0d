// Stand-in for the ComponentOne C1Input library (C1.Win.C1Input), which no registry serves here:
// a TextBox that keeps a typed Value beside its Text, with only the members the project calls.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public enum FormatTypeEnum
    {
        DefaultFormat,
        CustomFormat
    }

    public class ErrorInfo
    {
        private string errorMessage = "";
        private string errorMessageCaption = "";
        private bool showErrorMessage = false;

        public string ErrorMessage { get { return errorMessage; } set { errorMessage = value; } }
        public string ErrorMessageCaption { get { return errorMessageCaption; } set { errorMessageCaption = value; } }
        public bool ShowErrorMessage { get { return showErrorMessage; } set { showErrorMessage = value; } }
    }

    public class C1TextBox : TextBox, ISupportInitialize
    {
        private object value = DBNull.Value;
        private Type dataType = typeof(string);
        private bool textDetached = false;
        private bool emptyAsNull = false;
        private string editMask = "";
        private CultureInfo cultureInfo = CultureInfo.CurrentCulture;
        private ErrorInfo errorInfo = new ErrorInfo();
        private bool pokazywanieWartosci = false;

        public event EventHandler ValueChanged;

        public object Value
        {
            get { return value; }
            set { UstawWartosc(value ?? DBNull.Value, !textDetached); }
        }

        public bool ValueIsDbNull
        {
            get { return value is DBNull; }
            set
            {
                if (value)
                {
                    Value = DBNull.Value;
                }
            }
        }

        public Type DataType { get { return dataType; } set { dataType = value; } }

        public bool TextDetached { get { return textDetached; } set { textDetached = value; } }

        public bool EmptyAsNull { get { return emptyAsNull; } set { emptyAsNull = value; } }

        public string EditMask { get { return editMask; } set { editMask = value ?? ""; } }

        public CultureInfo CultureInfo { get { return cultureInfo; } set { cultureInfo = value; } }

        public ErrorInfo ErrorInfo { get { return errorInfo; } }

        /// <summary>
        /// Reads Text as DataType (through EditMask where one is set); text that does not fit
        /// gives DBNull.Value.
        /// </summary>
        public void UpdateValueWithCurrentText()
        {
            object nowa = DBNull.Value;
            // Empty text always gives DBNull.Value here, whatever EmptyAsNull holds, because this
            // stub stores EmptyAsNull but never reads it; in C1Input, EmptyAsNull is the setting
            // that decides whether empty text is read as a null value.
            if (Text != "" && !Czytaj(Text, out nowa))
            {
                nowa = DBNull.Value;
                if (errorInfo.ShowErrorMessage)
                {
                    MessageBox.Show(errorInfo.ErrorMessage, errorInfo.ErrorMessageCaption);
                }
            }
            UstawWartosc(nowa, false);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private bool Czytaj(string tekst, out object wynik)
        {
            wynik = DBNull.Value;
            if (editMask != "")
            {
                MaskedTextProvider maska = new MaskedTextProvider(MaskaProvidera(editMask), cultureInfo);
                if (!maska.Set(tekst) || !maska.MaskCompleted)
                {
                    return false;
                }
                tekst = maska.ToString(false, true);
            }
            try
            {
                wynik = Convert.ChangeType(tekst, dataType, cultureInfo);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return false;
            }
        }

        /// <summary>
        /// Other characters than 0 9 # L ? A &amp; &gt; and \ are literals in this mask, so those that
        /// MaskedTextProvider would read as mask characters get escaped.
        /// </summary>
        private static string MaskaProvidera(string maska)
        {
            System.Text.StringBuilder wynik = new System.Text.StringBuilder();
            for (int i = 0; i < maska.Length; i++)
            {
                char znak = maska[i];
                if (znak == '\\' && i + 1 < maska.Length)
                {
                    wynik.Append(znak).Append(maska[++i]);
                }
                else
                {
                    if ("09#L?A&>".IndexOf(znak) < 0 && "aC<|.,:/$".IndexOf(znak) >= 0)
                    {
                        wynik.Append('\\');
                    }
                    wynik.Append(znak);
                }
            }
            return wynik.ToString();
        }

        protected void UstawWartosc(object nowa, bool pokazTekst)
        {
            bool zmiana = !Equals(value, nowa);
            value = nowa;
            if (pokazTekst)
            {
                PokazWartosc();
            }
            if (zmiana && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        protected void PokazWartosc()
        {
            pokazywanieWartosci = true;
            Text = FormatujWartosc(value);
            pokazywanieWartosci = false;
        }

        protected virtual string FormatujWartosc(object wartosc)
        {
            return Convert.ToString(wartosc, cultureInfo);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!textDetached && !pokazywanieWartosci)
            {
                UpdateValueWithCurrentText();
            }
            base.OnTextChanged(e);
        }
    }
}
