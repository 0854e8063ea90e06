

/*
 * Base for every configurable property item. It holds three text ids, for description, comment and
 * group header, which the owning drawing item sets so the dialog can label the item. Each id is 0
 * until set.
 */
namespace DaldaLia.M5.RcardModel
{
    public abstract class PropertyItemModel : BaseModel
    {
        private int _commentTextId;
        private int _descriptionTextId;
        private int _groupTextId;

        public void SetComment(int commentTextId)
        {
            _commentTextId = commentTextId;
        }

        public void SetDescription(int descriptionTextId)
        {
            _descriptionTextId = descriptionTextId;
        }

        public void SetGroup(int groupTextId)
        {
            _groupTextId = groupTextId;
        }

        protected PropertyItemModel(int descriptionTextId)
        {
            _descriptionTextId = descriptionTextId;
        }

        protected PropertyItemModel()
        {
        }

        /// <summary>
        /// The Set methods and these properties write the same fields, so whichever runs last wins.
        /// </summary>
        public int Description
        {
            get { return _descriptionTextId; }
            set { _descriptionTextId = value; }
        }

        public int Comment
        {
            get { return _commentTextId; }
            set { _commentTextId = value; }
        }

        public int Group
        {
            get { return _groupTextId; }
            set { _groupTextId = value; }
        }

        /// <summary>
        /// Internal, so only code in this assembly can call it. It takes the group header first and
        /// the description second.
        /// </summary>
        internal void SetDescriptionAndGroupHeader(int groupHeader, int description)
        {
            _groupTextId = groupHeader;
            _descriptionTextId = description;
        }
    }
}
