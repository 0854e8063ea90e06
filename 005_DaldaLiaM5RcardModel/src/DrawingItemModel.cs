/*
 * Abstract base for anything placed on a drawing: identity, owning drawing id, name, description,
 * and an X/Y position held in one Point. Subclasses supply two lists of property items.
 * GetValidCommands walks the command list and returns only the activated entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
namespace DaldaLia.M5.RcardModel
{
    public abstract class DrawingItemModel : BaseModel
    {
        public int Id { get; set; }

        public int DrawingId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Point is a struct, but X and Y write to the field itself, so the change sticks. The
        /// position starts at (0, 0).
        /// </summary>
        private Point _positionOnDrawing;
        public int X
        {
            get => _positionOnDrawing.X;
            set
            {
                if (_positionOnDrawing.X == value)
                    return;
                _positionOnDrawing.X = value;
                RaisePropertyChanged(() => X);
            }
        }

        public int Y
        {
            get => _positionOnDrawing.Y;
            set
            {
                if (_positionOnDrawing.Y == value)
                    return;
                _positionOnDrawing.Y = value;
                RaisePropertyChanged(() => Y);
            }
        }

        public IEnumerable<PropertyItemModel> GetValidCommands()
        {
            var result = new List<PropertyItemModel>();
            foreach (var model in AllCommandProperties)
            {
                // Both casts are tried: BoolPropertyModel wins if the item is one, and otherwise
                // the time-span type is checked. Items of neither type, and null entries from
                // unassigned properties, are left out. A fresh list is returned on each call.
                var boolModel = model as BoolPropertyModel;
                var boolWithTimespanModel = model as BoolWithTimeSpanPropertyModel;
                if (boolModel != null)
                {
                    if (boolModel.IsActivated)
                    {
                        result.Add(model);
                    }
                }
                else
                {
                    if (boolWithTimespanModel != null && boolWithTimespanModel.IsActivated)
                    {
                        result.Add(model);
                    }
                }
            }
            return result;
        }

        public abstract ObservableCollection<PropertyItemModel> AllProperties
        {
            get;
        }

        public abstract List<PropertyItemModel> AllCommandProperties    // Commands that should be shown in the context menu (runtime mode)
        {
            get;
        }
}
}
