/*
 * Supplies a camera drawing item's status texts. The alarm message is looked up from the current
 * alarm state, and the information line joins the camera's name with its video system id.
 */
using DaldaLia.M5.LanguageServices;

namespace DaldaLia.M5.RcardModel
{
	public class CameraStatus : AbstractUnitStatus
	{
		public CameraStatus(DrawingItemModel drawingItem, DrawingModel drawing, ILanguageService languageService) : base(drawingItem, drawing, languageService)
		{
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException if DrawingItem is not a
		/// DrawingCameraModel.
		/// </summary>
		public CameraModel GetInnerModel()
		{
			return ((DrawingCameraModel)DrawingItem).Camera;
		}

		public override string AlarmStatusMessage
		{
			get
			{
				// A null lookup result becomes an empty string, so bindings never receive null.
				return RaAlarmLang.GetAlarmStateText(CurrentAlarmState, LanguageService) ?? "";
			}
		}

		public override string Information
		{
			get
			{
				CameraModel innerModel = GetInnerModel();
				// Gives "name \t<localized label>: id", e.g. "Cam1 \t<label>: 5" for VideoSystemId
				// 5.
				return innerModel.Name + " \t" + LanguageService.GetText(62021) + ": " + innerModel.VideoSystemId;
			}
		}
	}
}
