/*
 * Holds one element's id, insertion point and host element, plus optional facing and hand
 * orientation vectors and a rotation value, with every value settable after construction.
 */
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Forms
{
    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        /// <summary>
        /// Defaults to 0 when the three-argument constructor is used, so 0 cannot be told apart
        /// from "not supplied".
        /// </summary>
        private double _rotation;

        public XYZ HandOrientation
        {
            get { return _handOrientation; }
            set { _handOrientation = value; }
        }

        public XYZ FacingOrientation
        {
            get { return _facingOrientation; }
            set { _facingOrientation = value; }
        }

        public double Rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Element Host
        {
            get { return _host; }
            set { _host = value; }
        }


        /// <summary>
        /// Leaves facing orientation, hand orientation and rotation unset, so the two orientation
        /// properties return null until assigned.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }

        /// <summary>
        /// Stores every argument as given, without null checks or normalization of the vectors.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }


        public XYZ InsertionPoint
        {
            get
            {
                return _insertionPoint;
            }

            set
            {
                _insertionPoint = value;
            }
        }

        /// <summary>
        /// The setter lets a caller point this record at a different element without rebuilding it.
        /// </summary>
        public ElementId Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }
    }
}
