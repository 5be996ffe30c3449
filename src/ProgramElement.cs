/*
 * Abstract base for a drawable wallpaper element that holds visibility, position, size and opacity
 * and raises PropertyChanged on each change so settings panels can refresh. Subclasses supply
 * BuildImage to render the element for a date and GetSetControl for its editor. DrawByDate paints
 * the built bitmap onto a shared Graphics at Location, and BeginPreview shows the bitmap in a
 * preview window. Custom ISerializable members save and restore the four base values by key.
 * Shadow is set only through its setter and is not part of that serialized data.
 */
namespace WallPaperCalendar3
{
    using System;
    using System.Drawing.Imaging;
    using System.Drawing;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Windows.Controls;
    using System.Security.Permissions;

    [Serializable()]
    public abstract class ProgramElement : INotifyPropertyChanged,
            ISerializable
    {
        protected bool _Visible = true;
        public bool Visible
        {
            get { return _Visible; }
            set
            {
                _Visible = value;
                OnPropertyChanged("Visible");
            }
        }

        protected Point _Location = new Point(100, 100);
        public Point Location
        {
            get { return _Location; }
            set
            {
                _Location = value;
                OnPropertyChanged("Location");
            }
        }

        protected Size _Size = new Size(100, 100);
        public Size Size
        {
            get { return _Size; }
            set
            {
                // Sizes under 10 in either dimension are dropped silently and raise no event. For
                // example, 5x50 keeps the old size.
                if (value.Width >= 10 && value.Height >= 10)
                {
                    _Size = value;
                    OnPropertyChanged("Size");
                }
            }
        }

        protected byte _AlphaValue = 255;
        public byte AlphaValue
        {
            get { return _AlphaValue; }
            set
            {
                _AlphaValue = value;
                OnPropertyChanged("AlphaValue");
            }
        }

        /// <summary>
        /// Write-only here; only derived code can read _Shadow.
        /// </summary>
        protected Shadow _Shadow;
        public Shadow Shadow
        {
            set { _Shadow = value; }
        }

        public abstract Bitmap BuildImage(DateTime Date);
        public abstract BaseSetControl GetSetControl();

        public ProgramElement()
        {
            
        }

        /// <summary>
        /// Reads the four keys that GetObjectData writes. A missing key makes GetValue throw, and
        /// _Shadow and _PreviewForm keep their defaults.
        /// </summary>
        public ProgramElement(SerializationInfo si, StreamingContext context)
        {
            _Visible = (bool)si.GetValue("Visible", typeof(bool));
            _Location = (Point)si.GetValue("Location", typeof(Point));
            _Size = (Size)si.GetValue("Size", typeof(Size));
            _AlphaValue = (byte)si.GetValue("AlphaValue", typeof(byte));
        }

        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Sets a public property by name through reflection and then raises PropertyChanged with
        /// Sender instead of this, so a panel that passed itself can spot its own change. Unknown
        /// names are ignored, and setter or type-mismatch exceptions are swallowed with no event.
        /// For Visible, Location, Size and AlphaValue the event fires twice: once from the setter
        /// with this as sender, and once here with Sender.
        /// </summary>
        public virtual void SetProperty(object Sender,string PropertyName, object NewValue)
        {
            System.Reflection.PropertyInfo pd = this.GetType().GetProperty(PropertyName);
            if (pd != null)
            {
                try
                {
                    pd.SetValue(this, NewValue, null);
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(Sender, new PropertyChangedEventArgs(PropertyName));
                    }
                }
                catch
                {                    
                }
                
            }
        }

        public virtual void DrawByDate(ref Graphics g, DateTime Date)
        {
            using (Bitmap b = BuildImage(Date))
            {
                // The bitmap is drawn at the origin of the shifted space, so it lands at Location.
                // ResetTransform then clears every transform on g, including any the caller had
                // set.
                g.TranslateTransform(Location.X, Location.Y);
                g.DrawImage(b, 0, 0, b.Width, b.Height);
                g.ResetTransform();
            }
        }

        protected frmPreview _PreviewForm;
        /// <summary>
        /// The image is built first. Any open preview window is then closed and replaced by a new
        /// one for this element, and the bitmap becomes its background.
        /// </summary>
        public virtual void BeginPreview(DateTime Date)
        {
            Bitmap b = BuildImage(Date);            
            if (_PreviewForm != null)
            {
                _PreviewForm.Close();
                _PreviewForm.Dispose();
                _PreviewForm.BackgroundImage.Dispose();
                _PreviewForm = null;
            }
            _PreviewForm = new frmPreview(this);
            _PreviewForm.BackgroundImage = b;
            _PreviewForm.Show();
        }

        public virtual void EndPreview(DateTime Date)
        {
            if (_PreviewForm != null)
            {
                _PreviewForm.Close();
                _PreviewForm.Dispose();
                _PreviewForm.BackgroundImage.Dispose();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Writes the four keys that the deserialization constructor reads; a derived override can
        /// call this method and then add its own keys.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Visible", _Visible);
            info.AddValue("Location", _Location);
            info.AddValue("Size", _Size);
            info.AddValue("AlphaValue", _AlphaValue);
        }
    }
}
