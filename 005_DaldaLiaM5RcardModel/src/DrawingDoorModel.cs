/*
 * Describes a door placed on a drawing: its presentation options and the operator commands that
 * may be offered for it in runtime mode. Each property item is labelled in its setter with a group
 * header and a description text id. Presentation items go under Presentation, and operator
 * commands go under OperatorCan or OperatorCanForced through two private helpers; some items also
 * get a comment text id. AllowDoorReset has a private setter and is created, already activated, in
 * the constructor. AllProperties lists presentation items and then commands for the dialog, and
 * AllCommandProperties lists only the commands, which DrawingItemModel.GetValidCommands then
 * filters by IsActivated.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DaldaLia.M5.RcardModel
{
    public class DrawingDoorModel : DrawingItemModel
    {
        #region Translated Texts
        /// <summary>
        /// Names are not in numeric order (ShowNameOnDrawing, ShowPosOnDrawing and IconSize run
        /// backwards), so go by the assigned value, not the position, when adding entries.
        /// </summary>
        private enum TextTranslations
        {
            Reset = 4733,
            Presentation = 59000,
            UnlockDoor = 59001,
            UnlockDoorAsTimeCode = 59002,
            UnlockDoorAsTimeCodeComment = 59003,
            LockDoorAsCode = 59004,
            LockDoorAsCodeComment = 59005,
            SetCardOnlyOnDoor = 59006,
            SetPinOnlyOnDoor = 59007,
            SetCardAndPinOnDoor = 59008,
            BlockDoor = 59009,
            DoorOpenType1 = 59010,
            DoorOpenType1Comment = 59011,
            DoorOpenType2 = 59012,
            DoorOpenType2Comment = 59013,
            IconSize = 59016,
            ShowPosOnDrawing = 59015,
            ShowNameOnDrawing = 59014,
            OpenedIcon = 59017,
            OperatorCan = 59018,
            OperatorCanForced = 59019,
            IconDoorOpen = 59020,
            IconDoorClosed = 59021,
        }
        #endregion


        public UnitLiteModel Unit { get; set; }

        /// <summary>
        /// Labelled under the forced operator group with the Reset description. Because the setter
        /// is private, only the constructor assigns it.
        /// </summary>
        private BoolPropertyModel _allowDoorReset;
        public BoolPropertyModel AllowDoorReset
        {
            get { return _allowDoorReset; }
            private set
            {
                SetForcedDescriptionOnOperatorCanGroup(value, (int) TextTranslations.Reset);
                _allowDoorReset = value;
            }
        }

        private BoolWithTimeSpanPropertyModel _allowUnlockDoor;
        public BoolWithTimeSpanPropertyModel AllowUnlockDoor
        {
            get { return _allowUnlockDoor; }
            set
            {
                // Commands labelled through SetForcedDescriptionOnOperatorCanGroup share the
                // OperatorCanForced header, and those labelled through
                // SetDescriptionOnOperatorCanGroup share OperatorCan. Both calls dereference
                // value, so assigning null throws.
                SetForcedDescriptionOnOperatorCanGroup(value, (int)TextTranslations.UnlockDoor);
                _allowUnlockDoor = value;
            }
        }

        private BoolWithTimeSpanPropertyModel _allowUnlockDoorAsTimeCode;
        public BoolWithTimeSpanPropertyModel AllowUnlockDoorAsTimeCode
        {
            get { return _allowUnlockDoorAsTimeCode; }
            set {
                // This item gets both a description and a comment text id. The comment is set
                // separately through SetComment and is left alone by SetDescriptionAndGroupHeader.
                SetDescriptionOnOperatorCanGroup(value, (int)TextTranslations.UnlockDoorAsTimeCode);
                value.SetComment((int)TextTranslations.UnlockDoorAsTimeCodeComment);
                _allowUnlockDoorAsTimeCode = value;
            }
        }


        /// <summary>
        /// Access-level commands use the plain OperatorCan group together with a comment, like the
        /// time-code unlock above.
        /// </summary>
        private BoolWithAccessLevelPropertyModel _allowLockDoorAsCode;
        public BoolWithAccessLevelPropertyModel AllowLockDoorAsCode
        {
            get { return _allowLockDoorAsCode; }
            set
            {
                SetDescriptionOnOperatorCanGroup(value, (int)TextTranslations.LockDoorAsCode);
                value.SetComment((int)TextTranslations.LockDoorAsCodeComment);
                _allowLockDoorAsCode = value;
            }
        }

        // Statuses
        private BoolWithTimeSpanPropertyModel _allowSetCardOnlyOnDoor;
        /// <summary>
        /// The four status commands that follow all use the forced group and carry no comment text.
        /// </summary>
        public BoolWithTimeSpanPropertyModel AllowSetCardOnlyOnDoor
        {
            get { return _allowSetCardOnlyOnDoor; }
            set
            {
                SetForcedDescriptionOnOperatorCanGroup(value, (int)TextTranslations.SetCardOnlyOnDoor);
                _allowSetCardOnlyOnDoor = value;
            }
        }

        private BoolWithTimeSpanPropertyModel _allowSetPinOnlyOnDoor;
        public BoolWithTimeSpanPropertyModel AllowSetPinOnlyOnDoor
        {
            get { return _allowSetPinOnlyOnDoor; }
            set {
                SetForcedDescriptionOnOperatorCanGroup(value, (int)TextTranslations.SetPinOnlyOnDoor);
                _allowSetPinOnlyOnDoor = value;
            }
        }


        private BoolWithTimeSpanPropertyModel _allowSetCardAndPinOnDoor;
        public BoolWithTimeSpanPropertyModel AllowSetCardAndPinOnDoor
        {
            get { return _allowSetCardAndPinOnDoor; }
            set
            {
                SetForcedDescriptionOnOperatorCanGroup(value, (int)TextTranslations.SetCardAndPinOnDoor);
                _allowSetCardAndPinOnDoor = value;
            }
        }

        private BoolWithTimeSpanPropertyModel _allowBlockDoor;
        public BoolWithTimeSpanPropertyModel AllowBlockDoor
        {
            get { return _allowBlockDoor; }
            set
            {
                SetForcedDescriptionOnOperatorCanGroup(value, (int)TextTranslations.BlockDoor);
                _allowBlockDoor = value;
            }
        }

        /// <summary>
        /// Door open types 1 and 2 are set up the same way, apart from their own description and
        /// comment ids.
        /// </summary>
        private BoolWithAccessLevelPropertyModel _allowDoorOpenType1;
        public BoolWithAccessLevelPropertyModel AllowDoorOpenType1
        {
            get { return _allowDoorOpenType1; }
            set
            {
                SetDescriptionOnOperatorCanGroup(value, (int)TextTranslations.DoorOpenType1);
                value.SetComment((int)TextTranslations.DoorOpenType1Comment);
                _allowDoorOpenType1 = value;
            }
        }

        private BoolWithAccessLevelPropertyModel _allowDoorOpenType2;
        public BoolWithAccessLevelPropertyModel AllowDoorOpenType2
        {
            get { return _allowDoorOpenType2; }
            set
            {
                SetDescriptionOnOperatorCanGroup(value, (int)TextTranslations.DoorOpenType2);
                value.SetComment((int)TextTranslations.DoorOpenType2Comment);
                _allowDoorOpenType2 = value;
            }
        }

        /// <summary>
        /// Presentation items: the group header is Presentation and the description depends on the
        /// item. Assigning null throws on the labelling call.
        /// </summary>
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

        private BoolPropertyModel _showPosOnDrawing;
        public BoolPropertyModel ShowPosOnDrawing
        {
            get { return _showPosOnDrawing; }
            set
            {
                value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int)TextTranslations.ShowPosOnDrawing);
                _showPosOnDrawing = value;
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

        /// <summary>
        /// The only item the model creates itself. All other items must be assigned from outside
        /// and read as null until then.
        /// </summary>
        public DrawingDoorModel()
        {
            AllowDoorReset = new BoolPropertyModel() { IsActivated = true };
        }

        /// <summary>
        /// Built afresh on each read, in display order. Presentation items come first, then the
        /// commands in the same order as AllCommandProperties.
        /// </summary>
        public override ObservableCollection<PropertyItemModel> AllProperties // All dialog content
        {
            get
            {
                return new ObservableCollection<PropertyItemModel>
                {
                    ShowNameOnDrawing,
                    ShowPosOnDrawing,
                    OpenedIcon,
                    ClosedIcon,
                    IconSize,
                    AllowUnlockDoorAsTimeCode,
                    AllowDoorOpenType1,
                    AllowDoorOpenType2,
                    AllowLockDoorAsCode,
                    AllowUnlockDoor,
                    AllowSetCardOnlyOnDoor,
                    AllowSetPinOnlyOnDoor,
                    AllowSetCardAndPinOnDoor,
                    AllowBlockDoor
                };
            }
        }

        /// <summary>
        /// Nine command items. GetValidCommands keeps the order, so this is also the order of
        /// whatever it returns.
        /// </summary>
        public override List<PropertyItemModel> AllCommandProperties // Commands that should be shown in the context menu (runtime mode)
        {
            get
            {
                return new List<PropertyItemModel>
                {
                    AllowUnlockDoorAsTimeCode,
                    AllowDoorOpenType1,
                    AllowDoorOpenType2,
                    AllowLockDoorAsCode,
                    AllowUnlockDoor,
                    AllowSetCardOnlyOnDoor,
                    AllowSetPinOnlyOnDoor,
                    AllowSetCardAndPinOnDoor,
                    AllowBlockDoor
                };
            }
        }

        /// <summary>
        /// The open and closed icons are declared after the lists, but they are ordinary
        /// presentation items, listed third and fourth in AllProperties.
        /// </summary>
        private DrawingItemIconPropertyModel _openedIcon;
        public DrawingItemIconPropertyModel OpenedIcon
        {
            get { return _openedIcon; }
            set
            {
                value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int) TextTranslations.IconDoorOpen);
                _openedIcon = value;
            }
        }

        private DrawingItemIconPropertyModel _closedIcon;
        public DrawingItemIconPropertyModel ClosedIcon
        {
            get { return _closedIcon; }
            set
            {
                value.SetDescriptionAndGroupHeader((int)TextTranslations.Presentation, (int) TextTranslations.IconDoorClosed);
                _closedIcon = value;
            }
        }


        /// <summary>
        /// Labels a command under the OperatorCan group header with the given description id.
        /// </summary>
        private void SetDescriptionOnOperatorCanGroup(PropertyItemModel value, int description)
        {
            value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCan, description);
        }

        /// <summary>
        /// Same as the helper above, but under the OperatorCanForced group header; the two differ
        /// only in the header id.
        /// </summary>
        private void SetForcedDescriptionOnOperatorCanGroup(PropertyItemModel value, int description)
        {
            value.SetDescriptionAndGroupHeader((int)TextTranslations.OperatorCanForced, description);
        }
    }
}
