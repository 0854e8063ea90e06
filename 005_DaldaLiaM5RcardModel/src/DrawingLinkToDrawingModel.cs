/*
 * A drawing item that links to another drawing through an area of corner points, with a movable
 * label. Its two property items are labelled in their setters, one under Presentation and one
 * under AlarmProperties. The alarm item is also the only entry in the command list, so it is
 * offered in runtime mode when activated. Point here comes from System.Windows and has double
 * coordinates, unlike the integer position in the base class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingLinkToDrawingModel : DrawingItemModel
    {
        #region Translated Texts

        private enum TextTranslations
        {
            Presentation = 59050,
            ShowNameOnDrawing = 59051,
            AlarmProperties = 59052,
            AlarmToContinueInLinksToDrawing = 59053
        }

        #endregion Translated Texts


        /// <summary>
        /// The drawing this link opens. DrawingLinkStatus reads its Description, which throws if
        /// this is null.
        /// </summary>
        public DrawingModel ReferencedDrawing { get; set; }

        public ObservableCollection<Point> AreaCorners { get; set; }

        private BoolPropertyModel _showNameOnDrawing;
        public BoolPropertyModel ShowNameOnDrawing
        {
            get { return _showNameOnDrawing; }
            set
            {
                value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.ShowNameOnDrawing);
                _showNameOnDrawing = value;
            }
        }

        private BoolPropertyModel _allowAlarmToContinueInLinksToDrawing;
        public BoolPropertyModel AllowAlarmToContinueInLinksToDrawing
        {
            get { return _allowAlarmToContinueInLinksToDrawing; }
            set
            {
                // Group header first, description second. Null throws here, as in the other
                // labelling setters.
                value.SetDescriptionAndGroupHeader((int)TextTranslations.AlarmProperties,
                    (int)TextTranslations.AlarmToContinueInLinksToDrawing);
                _allowAlarmToContinueInLinksToDrawing = value;
            }
        }

        private double _labelX;

        public double LabelX
        {
            get { return _labelX; }
            set
            {
                // Unlike most setters in these models, the label coordinates notify on every
                // assignment, even when the value is unchanged.
                _labelX = value;
                RaisePropertyChanged(() => LabelX);
            }
        }

        private double _labelY;

        public double LabelY
        {
            get { return _labelY; }
            set
            {
                _labelY = value;
                RaisePropertyChanged(() => LabelY);
            }
        }


        public override ObservableCollection<PropertyItemModel> AllProperties
        {
            get
            {
                return new ObservableCollection<PropertyItemModel>
                {
                    ShowNameOnDrawing,
                    AllowAlarmToContinueInLinksToDrawing
                };
            }
        }

        public override List<PropertyItemModel> AllCommandProperties // Commands that should be shown in the context menu (runtime mode)
        {
            get
            {
                return new List<PropertyItemModel>
                {
                    AllowAlarmToContinueInLinksToDrawing
                };
            }
        }
    }
}
