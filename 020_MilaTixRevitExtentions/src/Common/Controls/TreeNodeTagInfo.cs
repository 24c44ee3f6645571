/*
 * Carries the Revit category, family and type ids plus a preview bitmap for a tree node, filled by
 * either constructor and readable or replaceable through the properties.
 */
using Autodesk.Revit.DB;
using System.Drawing;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public class TreeNodeTagInfo
    {
        /// <summary>
        /// Set separately from PreviewImage; nothing in this class keeps the two consistent.
        /// </summary>
        public bool NoImage { get; set; }

        private ElementId _categoryId;
        private Bitmap _previewImage;
        private ElementId _typeId;
        private ElementId _familyId;

        /// <summary>
        /// Leaves _familyId null, so FamilyId returns null until assigned.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _previewImage = image;
        }

        /// <summary>
        /// The family id comes second here but is stored apart from the type id.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId famId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _familyId = famId;
            _previewImage = image;
        }

        public ElementId TypeId { get => _typeId; set => _typeId = value; }

        public ElementId FamilyId { get => _familyId; set => _familyId = value; }

        public Bitmap PreviewImage { get => _previewImage; set => _previewImage = value; }

        public ElementId CategoryId { get => _categoryId; set => _categoryId = value; }
    }
}
