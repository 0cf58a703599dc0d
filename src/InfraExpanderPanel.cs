/*
 * A panel with a top strip that always shows (the ZawartoscGora content plus a round toggle
 * button) and a content area below it that can be collapsed. The button, or a double-click on the
 * top content, flips Rozwiniety. That calls UstawRozwiniecie to resize the panel and then raises
 * RozwinietyChaged. The height to restore is captured once, by EndInit or OnCreateControl,
 * whichever runs first. Collapsing pins the panel's height to the top strip through MinimumSize
 * and MaximumSize. The designer class lets both inner panels be edited on a form at design time.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Infra.Formy
{
    [Designer(typeof(InfraExpanderPanelDesigner))]
    public partial class InfraExpanderPanel : Panel, ISupportInitialize
    {          
        #region Skladowe klasy

        /// <summary>
        /// Height restored on expanding. It stays null until first captured, and UstawRozwiniecie
        /// does nothing while it is null. It is assigned only once, so every expand returns to that
        /// captured height.
        /// </summary>
        private int? wysokoscPrzedZwinieciem = null;
        /// <summary>
        /// Starts collapsed; OnCreateControl applies this state the first time the control is
        /// created.
        /// </summary>
        private bool rozwiniety=false;
        private bool rysowacRamke = true;        
        
        #endregion
        
        public InfraExpanderPanel()
        {
            InitializeComponent();
            // The first column is 100% wide and takes the content; the second is auto-sized and
            // takes the button.
            pnlGora.Controls.Add(this.pnlZawartoscGora, 0, 0);
            pnlGora.Controls.Add(this.btnZwinRozwin, 1, 0);
      
            // The fill-docked panel is added first so that pnlGora, added last, is docked to the
            // top first. The lower panel then fills only the space left below the strip.
            this.Controls.Add(this.pnlZawartoscRozwinieta);
            this.Controls.Add(this.pnlGora);

        }

       
        #region Opcje komponentu

        #region _ZawartoscGora

        [Category("INFRA")]
        [Description("Zawartość w zawsze widocznej części panelu")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel ZawartoscGora
        {
            get { return pnlZawartoscGora; }
        }
                
        #endregion

        #region _ZawartoscRozwinieta

        [Category("INFRA")]
        [Description("Zawartość w zwijalnej części panelu")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel ZawartoscRozwinieta
        {
            get { return pnlZawartoscRozwinieta; }
        }

        #endregion

        #region Rozwiniety

        /// Rozwinitychanged Event.
        /// Occurs when the user changes rozwiniety property.
        [Category("INFRA")]
        [Description("Zdarzenie wywolywane gdy panel zostanie rozwiniety lub zwiniety")]
        public event EventHandler RozwinietyChaged;

        /// OnRozwinietyChanged Method.
        /// Force the parent to execute the InfraExpanderPanel.OnRozwinietyChanged event procedures.
        protected virtual void OnRozwinietyChanged()
        {
            if (RozwinietyChaged != null)
                RozwinietyChaged(this, EventArgs.Empty);
        }

        /// _Rozwiniety Property.
        /// Czy panel jest rozwiniety.
        [Category("INFRA")]
        [Description("Czy panel jest rozwiniety")]
        [DefaultValue(false)]
        public bool Rozwiniety
        {
            get { return rozwiniety; }           
            set
            {
                // Assigning the current value does nothing and raises no event.
                if (rozwiniety != value)
                {
                    rozwiniety = value;
                   
                    // Resizing runs before the event, so handlers already see the new height.
                    UstawRozwiniecie();

                    OnRozwinietyChanged();
                }
            }
        }

        #endregion

        #region _RysowacRamke

        /// _RysowacRamke Property.
        /// Czy rysowac ramki
        [Category("INFRA")]
        [Description("Czy rysowac ramke wokol panelu")]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool RysowacRamke
        {
            get { return rysowacRamke; }
            set
            {
                if (rysowacRamke != value)
                {
                    rysowacRamke = value;
                    // Repaints at once so the Paint handlers draw or drop the border.
                    this.Refresh();
                }
            }
        }
        
        #endregion

        #region _PozwolNaZwijanieRozwijanie

        /// _PozwolNaZwijanieRozwijanie Property.
        /// Czy pozwalac na zwijanie / rozwijanie panelu
        [Category("INFRA")]
        [Description("Czy pozwalac na zwijanie lub rozwijanie panelu przez uzytkownika")]
        [DefaultValue(true)]        
        public bool PozwolNaZwijanieRozwijanie
        {
            set
            {
                // Also blocks the double-click toggle, which checks this property; setting
                // Rozwiniety in code still works.
                btnZwinRozwin.Enabled = value;
            }

            get
            {
                return btnZwinRozwin.Enabled;
            }            
        }

        #endregion

        #region _PokazPrzyciskZwijaniaRozwijania

        /// _PokazPrzyciskZwijaniaRozwijania Property.
        /// Czy pokazac przycisk zwijania / rozwijania panelu.
        [Category("INFRA")]
        [Description("Czy pokazac przycisk zwijania / rozwijania panelu")]
        [DefaultValue(true)]
        public bool PokazPrzyciskZwijaniaRozwijania
        {
            get
            {
                return btnZwinRozwin.Visible;
            }
            set
            {
                // Hiding the button does not stop toggling: the double-click still works while
                // PozwolNaZwijanieRozwijanie is true.
                btnZwinRozwin.Visible = value;
            }
        }

        #endregion

        #endregion
        
        #region Metody
                
        private void UstawRozwiniecie()
        {
            // At design time the panel keeps the height the designer gives it, so both areas stay
            // editable.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime || this.DesignMode)
                return;

            if (wysokoscPrzedZwinieciem != null)
            {
                if (rozwiniety)
                {
                    btnZwinRozwin.Image = global::Infra.Properties.Resources.CollapsePanel;
                    // The limits are cleared before Height is set. Otherwise the collapsed
                    // MaximumSize would clamp the restored height to the strip's height.
                    this.MaximumSize = new System.Drawing.Size(Int32.MaxValue, Int32.MaxValue);
                    this.MinimumSize = new System.Drawing.Size(0, 0);
                    this.Height = (int)wysokoscPrzedZwinieciem;
                }
                else
                {
                    btnZwinRozwin.Image = global::Infra.Properties.Resources.ExpandPanel;
                    // Example: with a strip 30 high and a saved height of 200, collapsing sets
                    // Height to 30 and pins the min and max height to 30. Expanding clears the
                    // limits and sets 200.
                    this.Height = pnlGora.Height;
                    this.MinimumSize = new System.Drawing.Size(0, pnlGora.Height);
                    this.MaximumSize = new System.Drawing.Size(Int32.MaxValue, pnlGora.Height);
                }
            }
            
        }

        #endregion

        #region Zdarzenia komponentu

        #region ISupportInitialize

        public void BeginInit()
        {

        }

        /// <summary>
        /// When form designer code calls EndInit after setting properties, Height here is the
        /// designed height.
        /// </summary>
        public void EndInit()
        {
            if (wysokoscPrzedZwinieciem == null)
            {
                wysokoscPrzedZwinieciem = this.Height;
            }
        }
        #endregion

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Covers panels that never went through BeginInit/EndInit, such as those created in
            // code.
            if (wysokoscPrzedZwinieciem == null)
            {
                wysokoscPrzedZwinieciem = this.Height;                
            }
            // Applies the initial state, so a panel left at Rozwiniety false collapses here.
            UstawRozwiniecie();
        }

        #region Przyciski

        private void btnZwinRozwin_Click(object sender, EventArgs e)
        {
            // Goes through the property so the resize and the event both run.
            Rozwiniety = !Rozwiniety;
        }
        #endregion

        #region Paint

        private void pnlGora_Paint(object sender, PaintEventArgs e)
        {
            if (rysowacRamke)
            {
                Pen pioro = new Pen(System.Drawing.SystemColors.ActiveBorder);
                // Width - 1 and Height - 1 keep the right and bottom lines inside the client area.
                e.Graphics.DrawRectangle(pioro, new Rectangle(0, 0, pnlGora.Width - 1, pnlGora.Height - 1));
                pioro.Dispose();
            }
        }
       
        #endregion

        #region DoubleClick

        private void pnlZawartoscGora_DoubleClick(object sender, EventArgs e)
        {
            if (PozwolNaZwijanieRozwijanie)
                Rozwiniety = !Rozwiniety;
        }

        #endregion

        #region Paint

        private void pnlZawartoscRozwinieta_Paint(object sender, PaintEventArgs e)
        {
            if (rysowacRamke)
            {
                Pen pioro = new Pen(System.Drawing.SystemColors.ActiveBorder);
                // Starting at y = -1 with the full height puts the top line outside the panel. The
                // lower frame therefore has no top edge and joins the strip's border above it.
                e.Graphics.DrawRectangle(pioro, new Rectangle(0, -1 , pnlZawartoscRozwinieta.Width - 1, pnlZawartoscRozwinieta.Height));
                pioro.Dispose();
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Design-time support: controls can be dropped into the two inner panels but not onto the
    /// expander itself.
    /// </summary>
    public class InfraExpanderPanelDesigner : ParentControlDesigner
    {
        InfraExpanderPanel expander;

        public override bool CanParent(Control control)
        {
            // Returning false keeps controls off the outer panel, so they land in ZawartoscGora or
            // ZawartoscRozwinieta.
            return false;
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component); this.AutoResizeHandles = true;
            expander = component as InfraExpanderPanel;
            // Makes each inner panel selectable and editable as a container, under a name that
            // matches its property.
            this.EnableDesignMode(expander.ZawartoscGora, "ZawartoscGora");
            this.EnableDesignMode(expander.ZawartoscRozwinieta, "ZawartoscRozwinieta");
        }
    }
}
