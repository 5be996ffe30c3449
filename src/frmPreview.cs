/*
 * Shows a ProgramElement as a floating preview window and keeps the window and the element in step
 * both ways. The element's PropertyChanged events drive the form: a Location change moves it, and
 * any other change redraws it through DataToForm. Moves and resizes of the form, watched only once
 * it has been shown, are written back with SetProperty, with this form as sender. The
 * _IsDataToForm flag is set while the form is being updated from the element, so those writes are
 * not echoed back.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;



namespace WallPaperCalendar3
{
    public class frmPreview : ZensaTec.WinForm.AlphaForm
    {
        private ProgramElement _Element = null;
        /// <summary>
        /// True while element values are being copied onto the form; the LocationChanged and
        /// SizeChanged handlers check it.
        /// </summary>
        private bool _IsDataToForm = false;
        /// <summary>
        /// Write-only; a non-null element gets this form's handler attached to its PropertyChanged
        /// event.
        /// </summary>
        public ProgramElement Element
        {
            set
            {
                _Element = value;
                if (_Element != null)
                {
                    _Element.PropertyChanged += new PropertyChangedEventHandler(_Element_PropertyChanged);
                }

            }
        }
        public frmPreview() : this(null) { }
        public frmPreview(ProgramElement Ele)
        {
            this.ShowInTaskbar = false;
            this.BackAlphaValue = 1;
            this.CanSize = true;
            this.MouseEnter += new EventHandler(frmPreview_MouseEnter);
            this.MouseLeave += new EventHandler(frmPreview_MouseLeave);
            Shown += new EventHandler(frmPreview_Shown);
            Load += new EventHandler(frmPreview_Load);
            Element = Ele;
        }



        void frmPreview_Load(object sender, EventArgs e)
        {
            
        }


        /// <summary>
        /// Hooked here rather than in the constructor, so placement done before the form first
        /// appears is not sent to the element.
        /// </summary>
        void frmPreview_Shown(object sender, EventArgs e)
        {
            this.LocationChanged += new EventHandler(frmPreview_LocationChanged);
            this.SizeChanged += new EventHandler(frmPreview_SizeChanged);
           

        }

        void _Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _IsDataToForm = true;
            // Events whose sender is this form come from its own writes and are not applied again.
            if (!(sender.Equals(this)))
            {
                switch (e.PropertyName)
                {
                    case "Location":
                        this.Location = _Element.Location;
                        break;
                    default:
                        DataToForm();
                        break;
                }
            }
            _IsDataToForm = false;
        }

        private void frmPreview_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void frmPreview_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.SizeAll;
        }

        void frmPreview_LocationChanged(object sender, EventArgs e)
        {
            if (!_IsDataToForm)
            {
                this._Element.SetProperty(this, "Location", this.Location);
            }
        }

        void frmPreview_SizeChanged(object sender, EventArgs e)
        {
            if (!_IsDataToForm)
            {
                this._Element.SetProperty(this, "Size", this.Size);
            }
        }

        public void DataToForm()
        {
            
            
            _IsDataToForm = true;
            if (_Element != null)
            {
                // The image is rebuilt for today's date on every refresh; nothing happens while no
                // element is bound.
                this.BackgroundImage = _Element.BuildImage(DateTime.Today);
                this.Size = _Element.Size;
                this.Location = _Element.Location;
                this.AlphaValue = _Element.AlphaValue;
                this.Visible = _Element.Visible;
               this.SetBits();
            }
            _IsDataToForm = false;
        }

    }

}
