/*
 * Alarm status for a link to another drawing. The status text comes from RaAlarmLang, with null
 * turned into an empty string, and the information text is the linked drawing's description.
 */
using M5ServerTypes.Types;
using DaldaLia.M5.LanguageServices;
using DaldaLia.M5.RcardModel;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingLinkStatus : AbstractUnitStatus
    {

        public DrawingLinkStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) :
            base(drawingItem, drawing, languageService)
        {
        }


        public DrawingModel GetInnerModel()
        {
            // Throws InvalidCastException unless DrawingItem is a DrawingLinkToDrawingModel.
            return ((DrawingLinkToDrawingModel)DrawingItem).ReferencedDrawing;
        }

        public override string AlarmStatusMessage
        {
            get { return RaAlarmLang.GetAlarmStateText(CurrentAlarmState, LanguageService) ?? ""; }
        }

        public override string Information
        {
            get
            {
                return GetInnerModel().Description;
            }
        }
    }
}
