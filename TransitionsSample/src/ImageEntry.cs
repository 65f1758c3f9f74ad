/*
 * Holds one slide's settings: its picture source, how long it shows, which transition effect leads
 * into it and how long that takes, and how it is scaled. The picture comes from either a file path
 * or a bitmap set directly, and setting one clears the other. The Image getter loads the bitmap
 * from the path on first read and caches it. Changes to Image, Path and SizeMode raise
 * PropertyChanged, so a bound list can refresh its display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace TransitionsSample
{ 
    [Serializable]
    [TypeConverterAttribute(typeof(ImageEntryConverter))]
    public class ImageEntry : INotifyPropertyChanged
    {
        protected Bitmap _image;
        protected string _path;
        protected string _text;
        protected int _durationofslide = 3000;  // Time to display the image
        private TransitionEffects _transition = TransitionEffects.None;
        protected int _durationoftransition = 3000; // Time to complete the transition effect
        private ImageDrawMode _sizemode = ImageDrawMode.Zoom;

        [DefaultValue(3000)]
        public virtual int DurationOfSlide
        {
            get { return _durationofslide; }
            set { _durationofslide = value; }
        }

        [DefaultValue(TransitionEffects.None)]
        public virtual TransitionEffects TransitionEffect
        {
            get { return _transition; }
            set { _transition = value; }
        }
    
        [DefaultValue(3000)]
        public virtual int DurationOfTransition
        {
            get { return _durationoftransition; }
            set { _durationoftransition = value; }
        }

        [DefaultValue(null)]
        public virtual Bitmap Image
        {
            get
            {
                if (_image == null && !String.IsNullOrEmpty(_path))
                {
                    // Loaded only when no bitmap is cached, so later reads return the same
                    // instance until Image or Path is set again.
                    _image = new Bitmap(_path);
                }
                return _image;
            }
            set
            {
                _image = value;
                // Setting null keeps the path, so the next read reloads the bitmap from that file
                // if a path exists.
                if (value != null)
                {
                    _path = null; // mutually exclusive
                }
                NotifyPropertyChanged("Image");
            }
        }

        [DefaultValue("")]
        public virtual string Path
        {
            get
            {
                return _path ?? String.Empty;
            }
            set
            {
                // Null or "" only drops the path and raises no event, so a cached or explicit
                // bitmap stays in place.
                if (String.IsNullOrEmpty(value))
                {
                    _path = null;
                    // do not touch image, it might have been set explicitly
                }
                else
                {
                    _image = null; // mutually exclusive
                    _path = value;
                    NotifyPropertyChanged("Path");
                }
            }
        }

        [DefaultValue(ImageDrawMode.Zoom)]
        public virtual ImageDrawMode SizeMode {
            get { return _sizemode; }
            set { _sizemode = value; NotifyPropertyChanged(); }
        }

        public override string ToString()
        {
            // The path takes precedence over the bitmap; with neither set the result is null.
            if (!String.IsNullOrEmpty(_path))
            {
                return _path;
            }
            if (_image != null)
            {
                return _image.ToString();
            }
            return null;
        }

        //implement this interface to notify ListBox to refresh. On property changes, call NotifyPropertyChanged()
        [field: NonSerialized]
        [Browsable(false)]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the property name when called without arguments, for example
        /// "SizeMode". The durations and transition setters don't call this.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
     }
}
