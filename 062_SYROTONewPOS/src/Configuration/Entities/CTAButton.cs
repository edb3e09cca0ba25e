/*
 * Holds the state of a call-to-action button for binding: text, name, enabled and visible flags,
 * bitmap settings, a command, a display order value, colors and a tag. Each settable property
 * stores its value and then raises a change notification. The background brush is built lazily
 * from the back color. Instances come from the base XML constructor, the explicit-value
 * constructor or the parameterless one.
 */
using System;
using System.Xml.Linq;
using SYROTO.NewPOS.Configuration.Populators;
using System.Windows.Input;
using System.Windows.Media;

namespace SYROTO.NewPOS.Configuration.Entities
{
    public class CTAButton : Button, ICloneable
    {
        /// <summary>
        /// Every setter below stores the value first and then raises a notification with the
        /// property's own name, so that name string must match the property exactly for bound views
        /// to refresh.
        /// </summary>
        private string _text;
        /// <summary>
        /// Gets or sets the Text displayed on the button.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }


        private string _CTABtnName;
        /// <summary>
        /// Gets or sets the name of CTA button.
        /// </summary>
        public string CTABtnName
        {
            get
            {
                return _CTABtnName;
            }
            set
            {
                _CTABtnName = value;
                RaisePropertyChanged("CTABtnName");
            }
        }

        private bool _isEnabled;
        /// <summary>
        /// Gets or sets the CTA button IsEnabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        private bool _isVisible;
        /// <summary>
        /// Gets or sets the CTA button IsVisible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                _isVisible = value;
                RaisePropertyChanged("IsVisible");
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other text fields.
        /// </summary>
        private string _buttonBitmapPath = string.Empty;
        /// <summary>
        /// Gets or sets the CTA button bitmap path.
        /// </summary>
        public string ButtonBitmapPath
        {
            get
            {
                return _buttonBitmapPath;
            }
            set
            {
                _buttonBitmapPath = value;
                RaisePropertyChanged("ButtonBitmapPath");
            }
        }
        private bool _isBitmap;
        /// <summary>
        /// Gets or sets the CTA button IsBitmap flag.
        /// </summary>
        public bool IsBitmap
        {
            get
            {
                return _isBitmap;
            }
            set
            {
                _isBitmap = value;
                RaisePropertyChanged("IsBitmap");
            }
        }

        private ICommand _ctaCommand;
        /// <summary>
        /// Gets or sets the CTA button action.
        /// </summary>
        public ICommand CTACommand
        {
            get
            {
                return _ctaCommand;
            }
            set
            {
                _ctaCommand = value;
                RaisePropertyChanged("CTACommand");
            }
        }

        private string _displayOrderParam;
        /// <summary>
        /// Gets or sets the display order param of the CTA button.
        /// </summary>
        public string DisplayOrderParam
        {
            get
            {
                return _displayOrderParam;
            }
            set
            {
                _displayOrderParam = value;
                RaisePropertyChanged("DisplayOrderParam");
            }
        }

        private string _backColor;
        /// <summary>
        /// Gets or sets the BackColor of CTA Button.
        /// </summary>
        public string BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                RaisePropertyChanged("BackColor");
            }
        }

        private string _foreColor;
        /// <summary>
        /// Gets or sets the ForeColor of CTA Button.
        /// </summary>
        public string ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
                RaisePropertyChanged("ForeColor");
            }
        }
       
        /// <summary>
        /// Read-only and raises no notification: the brush is built on first read and then cached,
        /// so changing BackColor afterwards does not change the returned brush.
        /// </summary>
        private LinearGradientBrush _ctaButtonBackground;
        public LinearGradientBrush CtaButtonBackground
        {
            get
            {
                if (_ctaButtonBackground == null)
                {                    
                    // Runs top-centre to bottom-centre, but both stops use the same color, so the
                    // result paints a solid fill of BackColor.
                    _ctaButtonBackground = new LinearGradientBrush()
                    {
                        StartPoint = new System.Windows.Point(0.5, 0.0),
                        EndPoint = new System.Windows.Point(0.5, 1.0),                        
                        GradientStops = 
                        {
                            new GradientStop()
                            {
                             // BackColor must already hold a string WPF's ColorConverter can
                             // parse, such as "Red" or "#FF00FF00", or the conversion fails when
                             // the brush is first read.
                             Color = (Color)ColorConverter.ConvertFromString(_backColor),
                             Offset = 0,
                            },
                            new GradientStop()
                            {
                            Color = (Color)ColorConverter.ConvertFromString(_backColor),
                            Offset = 1
                            }
                        }
                    };
                }
                return _ctaButtonBackground;
            }
        }

        private string _ctaButtonTag;
        public string CtaButtonTag
        {
            get
            {
                return _ctaButtonTag;
            }
            set
            {
                _ctaButtonTag = value;
                RaisePropertyChanged("CtaButtonTag");
            }
        }
        /// <summary>
        /// Leaves every field at its default: both flags false, the command and text fields null,
        /// and the bitmap path empty.
        /// </summary>
        public CTAButton() { }

        /// <summary>
        /// All reading of the XML element is done by the base Button constructor; none of the
        /// CTA-specific fields are set here.
        /// </summary>
        public CTAButton(XElement button, Screen parent, XDocument originalXDoc)
            : base(button, parent, originalXDoc)
        {
        }
        /// <summary>
        /// Assigns the backing fields directly, so no change notifications fire during
        /// construction; colors, bitmap settings, command and tag stay unset.
        /// </summary>
        public CTAButton(string Name, string Text, bool IsVisible, bool IsEnabled,string displayOrderParam)
        {
            this._CTABtnName = Name;
            this._text = Text;
            this._isVisible = IsVisible;
            this._isEnabled = IsEnabled;
            this._displayOrderParam = displayOrderParam;
        }
    }
}
