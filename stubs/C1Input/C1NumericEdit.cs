// Stand-in for the ComponentOne C1Input library (C1.Win.C1Input): a numeric C1TextBox with edit and
// display formats and a drop-down calculator, with only the members the project calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public class FormatInfo
    {
        private FormatTypeEnum formatType = FormatTypeEnum.DefaultFormat;
        private string customFormat = "";

        public FormatTypeEnum FormatType { get { return formatType; } set { formatType = value; } }
        public string CustomFormat { get { return customFormat; } set { customFormat = value; } }
    }

    public class ButtonImages
    {
        private Button przycisk;

        internal ButtonImages(Button przycisk)
        {
            this.przycisk = przycisk;
        }

        public Image DropImage { get { return przycisk.Image; } set { przycisk.Image = value; } }
    }

    /// <summary>
    /// The form the calculator drops down in; PostChanges is raised when the user accepts.
    /// </summary>
    public class DropDownForm : Form
    {
        public event EventHandler PostChanges;

        internal void OnPostChanges()
        {
            if (PostChanges != null)
            {
                PostChanges(this, EventArgs.Empty);
            }
        }
    }

    public class C1NumericEdit : C1TextBox
    {
        private FormatTypeEnum formatType = FormatTypeEnum.DefaultFormat;
        private string customFormat = "";
        private FormatInfo editFormat = new FormatInfo();
        private FormatInfo displayFormat = new FormatInfo();
        private bool edycja = false;
        private Button przyciskRozwijania = new Button();
        private ButtonImages buttonImages;
        private DropDownForm dropDownForm = new DropDownForm();
        private Calculator calculator = new Calculator();

        public event EventHandler DropDownOpened;

        public C1NumericEdit()
        {
            DataType = typeof(decimal);
            buttonImages = new ButtonImages(przyciskRozwijania);
            przyciskRozwijania.Dock = DockStyle.Right;
            przyciskRozwijania.Width = 18;
            przyciskRozwijania.TabStop = false;
            przyciskRozwijania.Cursor = Cursors.Default;
            przyciskRozwijania.Click += delegate { OtworzListe(); };
            Controls.Add(przyciskRozwijania);

            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.Click += delegate { Zatwierdz(); };
            Button anuluj = new Button();
            anuluj.Click += delegate { dropDownForm.Hide(); };
            calculator.Dock = DockStyle.Fill;
            dropDownForm.Controls.Add(calculator);
            dropDownForm.Controls.Add(ok);
            dropDownForm.AcceptButton = ok;
            dropDownForm.CancelButton = anuluj;
            dropDownForm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            dropDownForm.ShowInTaskbar = false;
            dropDownForm.StartPosition = FormStartPosition.Manual;
            dropDownForm.ClientSize = new Size(calculator.Width, calculator.Height + ok.Height);
        }

        public FormatTypeEnum FormatType { get { return formatType; } set { formatType = value; } }
        public string CustomFormat { get { return customFormat; } set { customFormat = value; } }
        public FormatInfo EditFormat { get { return editFormat; } }
        public FormatInfo DisplayFormat { get { return displayFormat; } }
        public ButtonImages ButtonImages { get { return buttonImages; } }
        public DropDownForm DropDownForm { get { return dropDownForm; } }
        public Calculator Calculator { get { return calculator; } }

        /// <summary>
        /// Raises DropDownOpened, then shows the calculator under the box, started from Value.
        /// </summary>
        private void OtworzListe()
        {
            if (DropDownOpened != null)
            {
                DropDownOpened(this, EventArgs.Empty);
            }
            calculator.Value = ValueIsDbNull ? 0m : Convert.ToDecimal(Value, CultureInfo);
            dropDownForm.Location = PointToScreen(new Point(0, Height));
            dropDownForm.Show(FindForm());
        }

        private void Zatwierdz()
        {
            dropDownForm.OnPostChanges();
            Value = calculator.Value;
            dropDownForm.Hide();
        }

        protected override string FormatujWartosc(object wartosc)
        {
            FormatInfo format = edycja ? editFormat : displayFormat;
            IFormattable liczba = wartosc as IFormattable;
            if (liczba == null)
            {
                return base.FormatujWartosc(wartosc);
            }
            FormatTypeEnum typ = format.FormatType != FormatTypeEnum.DefaultFormat ? format.FormatType : formatType;
            string wzor = format.CustomFormat != "" ? format.CustomFormat : customFormat;
            return liczba.ToString(typ == FormatTypeEnum.CustomFormat ? wzor : null, CultureInfo);
        }

        protected override void OnEnter(EventArgs e)
        {
            edycja = true;
            if (!TextDetached && !ValueIsDbNull)
            {
                PokazWartosc();
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            edycja = false;
            if (!TextDetached)
            {
                UpdateValueWithCurrentText();
                if (!ValueIsDbNull)
                {
                    PokazWartosc();
                }
            }
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dropDownForm.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The plainest calculator: a display, digits, the decimal separator, + - * / and "=".
    /// </summary>
    public class Calculator : UserControl
    {
        private TextBox wyswietlacz = new TextBox();
        private decimal akumulator = 0m;
        private char operacja = '\0';
        private bool nowaLiczba = true;

        public Calculator()
        {
            wyswietlacz.ReadOnly = true;
            wyswietlacz.TextAlign = HorizontalAlignment.Right;
            wyswietlacz.SetBounds(4, 4, 152, 20);
            Controls.Add(wyswietlacz);
            string separator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string[] klawisze = { "7", "8", "9", "/", "4", "5", "6", "*", "1", "2", "3", "-", "0", separator, "=", "+" };
            for (int i = 0; i < klawisze.Length; i++)
            {
                Button b = new Button();
                b.Text = klawisze[i];
                b.Name = klawisze[i] == "=" ? "btnEqual" : "btn" + i;
                b.SetBounds(4 + (i % 4) * 38, 28 + (i / 4) * 26, 36, 24);
                b.Click += Klawisz_Click;
                Controls.Add(b);
            }
            Size = new Size(160, 134);
        }

        public decimal Value
        {
            get { return decimal.Parse(wyswietlacz.Text); }
            set
            {
                wyswietlacz.Text = value.ToString();
                operacja = '\0';
                nowaLiczba = true;
            }
        }

        private void Klawisz_Click(object sender, EventArgs e)
        {
            string klawisz = ((Button)sender).Text;
            if (char.IsDigit(klawisz[0]) || !"+-*/=".Contains(klawisz))
            {
                if (nowaLiczba)
                {
                    wyswietlacz.Text = char.IsDigit(klawisz[0]) ? "" : "0";
                    nowaLiczba = false;
                }
                if (char.IsDigit(klawisz[0]) || !wyswietlacz.Text.Contains(klawisz))
                {
                    wyswietlacz.Text += klawisz;
                }
                return;
            }
            if (operacja != '\0' && !nowaLiczba)
            {
                decimal b = Value;
                wyswietlacz.Text = (operacja == '+' ? akumulator + b : operacja == '-' ? akumulator - b
                    : operacja == '*' ? akumulator * b : b == 0m ? 0m : akumulator / b).ToString();
            }
            akumulator = Value;
            operacja = klawisz == "=" ? '\0' : klawisz[0];
            nowaLiczba = true;
        }
    }
}
