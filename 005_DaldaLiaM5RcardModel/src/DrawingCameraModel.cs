/*
 * Describes a camera placed on a drawing and the settings shown for it in its dialog and runtime
 * context menu. Each presentation setting is a property-item object. Its setter stamps the item
 * with the shared Presentation group text id and its own description text id before storing it, so
 * whatever object is assigned ends up labelled the same way. AllProperties and
 * AllCommandProperties build fresh collections from the current field values on every read, and
 * their order is the order shown. The four Allow* items are stored as given, with no text ids set
 * on them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingCameraModel : DrawingItemModel
    {
        #region Translated Texts

        /// <summary>
        /// Text ids handed to SetDescriptionAndGroupHeader. Presentation is always passed as the
        /// group header and each of the others as a description.
        /// </summary>
        private enum TextTranslations
        {
            Presentation = 58950,
            ShowNameOnDrawing = 58951,
            IconDirection = 58952,
            IconSize = 58953,

            CameraIcon = 58954,
            ShowCameraIndexOnDrawing = 58955,
        }

        #endregion Translated Texts


        /// <summary>
        /// Camera this drawing item stands for; it is included in neither property list.
        /// </summary>
        public CameraModel Camera { get; set; }

        /// <summary>
        /// The Allow* setters store the item untouched, so its group and description ids stay
        /// whatever the item already carried.
        /// </summary>
        private BoolPropertyModel _allowActivate;
        public BoolPropertyModel AllowActivate
        {
            get { return _allowActivate; }
            set
            {
                _allowActivate = value;
            }
        }

        private BoolPropertyModel _allowInActivate;
        public BoolPropertyModel AllowInActivate
        {
            get { return _allowInActivate; }
            set
            {
                _allowInActivate = value;
            }
        }

        private BoolPropertyModel _allowShowImage;
        public BoolPropertyModel AllowShowImage
        {
            get { return _allowShowImage; }
            set { _allowShowImage = value; }
        }

        private BoolPropertyModel _allowHideImage;
        public BoolPropertyModel AllowHideImage
        {
            get { return _allowHideImage; }
            set { _allowHideImage = value; }
        }


        private AnglePropertyModel _cameraDirection;
        public AnglePropertyModel CameraDirection
        {
            get { return _cameraDirection; }
            set
            {
                // The group header comes first and the description second. Assigning null throws
                // here, so callers must always pass an item.
                value.SetDescriptionAndGroupHeader((int) TextTranslations.Presentation, (int) TextTranslations.IconDirection);
                _cameraDirection = value;
            }
        }

        private DrawingItemIconPropertyModel _cameraIcon;
        public DrawingItemIconPropertyModel CameraIcon
        {
            get { return _cameraIcon; }
            set {
                value.SetDescriptionAndGroupHeader((int) TextTranslations.Presentation, (int) TextTranslations.CameraIcon);
                _cameraIcon = value;
            }
        }




        private DrawingItemIconSizePropertyModel _iconSize;
        public DrawingItemIconSizePropertyModel IconSize
        {
            get { return _iconSize; }
            set
            {
                value.SetDescriptionAndGroupHeader((int) TextTranslations.Presentation, (int) TextTranslations.IconSize);
                _iconSize = value;
            }
        }

        private BoolPropertyModel _showNameOnDrawing;
        public BoolPropertyModel ShowNameOnDrawing
        {
            get { return _showNameOnDrawing; }
            set
            {
                value.SetDescriptionAndGroupHeader((int) TextTranslations.Presentation, (int) TextTranslations.ShowNameOnDrawing);
                _showNameOnDrawing = value;
            }
        }

        private BoolPropertyModel _showIndexOnDrawing;
        public BoolPropertyModel ShowIndexOnDrawing
        {
            get { return _showIndexOnDrawing; }
            set
            {
                value.SetDescriptionAndGroupHeader((int) TextTranslations.Presentation, (int) TextTranslations.ShowCameraIndexOnDrawing);
                _showIndexOnDrawing = value;
            }
        }



        /// <summary>
        /// A new collection is built on each read, so adding to or removing from the result has no
        /// effect on the model. Unassigned properties appear as null entries.
        /// </summary>
        public override ObservableCollection<PropertyItemModel> AllProperties   // All dialog content
        {
            get
            {
                return new ObservableCollection<PropertyItemModel>
                {
                    ShowNameOnDrawing,
                    CameraIcon,
                    CameraDirection,
                    IconSize,
                    AllowActivate,
                    AllowInActivate,
                    AllowShowImage,
                    AllowHideImage
                };
            }
        }

        /// <summary>
        /// Only these four items go to DrawingItemModel.GetValidCommands, which keeps those whose
        /// IsActivated is true, in this order.
        /// </summary>
        public override List<PropertyItemModel> AllCommandProperties    // Commands that should be shown in the context menu (runtime mode)
        {
            get
            {
                return new List<PropertyItemModel>
                {
                    AllowActivate,
                    AllowInActivate,
                    AllowShowImage,
                    AllowHideImage
                };
            }
        }
    }
}
