/*
 * Camera placed on a drawing as an icon. It carries the camera, permissions to activate,
 * deactivate, show and hide its image, and the icon's direction, image and size.
 */
using System.Runtime.Serialization;
using DaldaLia.M5.RcardService.DataTransferObjects.VideoSystems;

namespace DaldaLia.M5.RcardService.DataTransferObjects.Drawing
{
    /// <summary>
    /// Camera icon on a drawing, with the operator's permissions on it.
    /// </summary>
    [DataContract]
    public class DrawingCameraTransferObject : DrawingItemTransferObject
    {
        /// <summary>
        /// Unlike the area items there are no corners or label; the camera is placed at the base X
        /// and Y.
        /// </summary>
        [DataMember]
        public CameraTransferObject Camera { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowActivate { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowInActivate { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowShowImage { get; set; }

        [DataMember]
        public BoolPropertyTransferObject AllowHideImage { get; set; }

        [DataMember]
        public AnglePropertyTransferObject CameraDirection { get; set; }

        [DataMember]
        public DrawingItemIconPropertyTransferObject CameraIcon { get; set; }

        [DataMember]
        public DrawingItemIconSizePropertyTransferObject IconSize { get; set; }

        /// <summary>
        /// ShowIndexOnDrawing is a second display switch beside the name; like every display switch
        /// here it uses the permission type with its access level fields.
        /// </summary>
        [DataMember]
        public BoolPropertyTransferObject ShowNameOnDrawing { get; set; }

        [DataMember]
        public BoolPropertyTransferObject ShowIndexOnDrawing { get; set; }
    }
}
