/*
 * A drawing with its name, description, display flags, zoom level, parent link and the items
 * placed on it. The background image is kept only as a byte array: BackgroundImage decodes it on
 * each read and encodes any image set on it into PNG bytes, so the two properties are views of the
 * same data. Name, Description, ShowInRcontrol, OperationalModeRequiresPassword and ParentModelId
 * notify only on a real change.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingModel : BaseModel
    {
        private string _name;
        private string _description;
        private bool _operationalModeRequiresPassword;
        private int _parentModelId;
        private int _zoomLevel;
        private bool _showInRcontrol;

        /// <summary>
        /// Single store for the background. Setting it directly through BackgroundImageBytes raises
        /// no notification, unlike setting BackgroundImage.
        /// </summary>
        private byte[] _backgroundImageBytes;

        public byte[] BackgroundImageBytes
        {
            get
            {
                return _backgroundImageBytes;
            }
            set
            {
                _backgroundImageBytes = value;
            }
        }

        public DrawingModel()
        {
            // A new drawing starts with a fixed name and an empty item collection, so Items is not
            // null until something replaces it.
            Name = "XYZ";
            Items = new ObservableCollection<DrawingItemModel>();
            _parentModelId = -1;   // Default no parent
        }

        public int Id { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                    return;
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description == value)
                    return;
                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        public bool ShowInRcontrol
        {
            get
            {
                return _showInRcontrol;
            }
            set
            {
                if(value.Equals(_showInRcontrol))
                    return;
                _showInRcontrol = value;
                RaisePropertyChanged(()=> ShowInRcontrol);
            }
        }

        public bool OperationalModeRequiresPassword
        {
            get { return _operationalModeRequiresPassword; }
            set
            {
                if (_operationalModeRequiresPassword == value)
                    return;
                _operationalModeRequiresPassword = value;
                RaisePropertyChanged(() => OperationalModeRequiresPassword);
            }
        }

        public int ZoomLevel
        {
            get { return _zoomLevel; }
            set
            {
                if (_zoomLevel == value)
                    return;
                // ZoomLevel is stored without raising a change notification.
                _zoomLevel = value;
            }
        }

        public Image BackgroundImage
        {
            get
            {
                // Null and empty byte arrays both mean no image. Otherwise each read builds a new
                // Image from the bytes, so callers get separate objects.
                if (_backgroundImageBytes == null || _backgroundImageBytes.Length == 0) return null;
                return Image.FromStream(new MemoryStream(_backgroundImageBytes));
            }

            set
            {
                // Null clears the bytes, and any other image is re-encoded as PNG whatever its
                // source format. The notification is raised in both cases, even if nothing
                // changed.
                if (value == null)
                {
                    _backgroundImageBytes = null;
                }
                else
                {
                    var memoryStream = new MemoryStream();
                    value.Save(memoryStream, ImageFormat.Png);
                    _backgroundImageBytes = memoryStream.ToArray();
                }     
                RaisePropertyChanged(() => BackgroundImage);
            }
        }

        public int ParentModelId
        {
            get { return _parentModelId; }
            set
            {
                if (_parentModelId == value)
                    return;
                _parentModelId = value;
                RaisePropertyChanged(() => ParentModelId);
            }
        }


        public ObservableCollection<DrawingItemModel> Items { get; set; }

    }
}
