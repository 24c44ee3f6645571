/*
 * Gathers what is needed to split one Revit wall into one wall per layer. This covers its location
 * curve rebuilt as a new line or arc, its level, user height, normalized orientation, join and
 * attachment flags, hosted family instances, and one wall type for each non-membrane layer. All
 * the work happens in the constructor, in order: it first collects the hosted windows, doors and
 * generic models, then reads geometry and parameters, then walks the compound structure layers and
 * asks the CommandRunner for a wall type for each one. NewWallTypeFound becomes false, and the
 * walk stops, at the first layer whose material is missing (a message box is shown) or whose wall
 * type cannot be obtained. Entries added before the stop stay in NewWallTypeList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Ac.Mui;
using MilaTix.ElementUtils;
using MilaTix.Geometry;
using MilaTix.Utilities.Extensions;
using MilaTix.Revit.UnitUtilities;

namespace MilaTix.Revit.Extentions.ExplodeWall
{
    public class WallInformation
    {
        long _wallId;
        Wall _wall;
        Curve _curve;
        Level _level;
        double _height;
        XYZ _orientation;
        double _totalThickness;
        /// <summary>
        /// Each tuple pairs a wall type with the 'created' flag returned by GetNewWallType, in
        /// layer order, with membrane layers skipped.
        /// </summary>
        List<Tuple<WallType, bool>> _newWallTypeList;
        bool _isArc;
        bool _isLine;
        bool _newWallTypeFound;

        /// <summary>
        /// Set only when the compound structure has exactly one layer.
        /// </summary>
        public bool OneLayerWall;
        public bool NotAllWallLayersLinked;
        CommandRunner _commandRunner;
        List<FamilyInstanceInformation> _familyInstances;
        WallType _wallType;

        public long WallId
        {
            get
            {
                return _wallId;
            }
        }
        public Wall Wall
        {
            get
            {
                return _wall;
            }
        }
        public Curve Curve
        {
            get
            {
                return _curve;
            }
        }
        public Level Level
        {
            get
            {
                return _level;
            }
        }
        public double Height
        {
            get
            {
                return _height;
            }
        }
        public XYZ Orientation
        {
            get
            {
                return _orientation;
            }
        }
        public double TotalThickness
        {
            get
            {
                return _totalThickness;
            }
        }
        public List<Tuple<WallType, bool>> NewWallTypeList
        {
            get
            {
                return _newWallTypeList;
            }
        }
        public bool IsArc
        {
            get
            {
                return _isArc;
            }
        }
        public bool IsLine
        {
            get
            {
                return _isLine;
            }
        }
        public bool NewWallTypeFound
        {
            get
            {
                return _newWallTypeFound;
            }
        }
        public List<FamilyInstanceInformation> FamilyInstances
        {
            get
            {
                return _familyInstances;
            }
        }
        /// <summary>
        /// Starts as the wall's own type but can be replaced through the setter.
        /// </summary>
        public WallType WallType { get => _wallType; set => _wallType = value; }
        public bool StartJoinIsAllowed { get; set; }
        public bool EndJoinIsAllowed { get; set; }
        public bool TopIsAttached { get; set; }
        public bool BottomIsAttached { get; set; }
        /// <summary>
        /// The wall's Location must be a LocationCurve, or the cast gives null and reading Curve
        /// throws. CollectFamilyInstances runs after _wall and _wallId are set, because it reads
        /// both.
        /// </summary>
        public WallInformation(CommandRunner commandRunner, Wall wall)
        {
            _commandRunner = commandRunner;
            _wall = wall;
            _wallId = _wall.Id.IntOrLong();
            CollectFamilyInstances();
            Curve _curve0 = (_wall.Location as LocationCurve).Curve;
            // An arc is rebuilt through its two end points and the point at normalized parameter
            // 0.5. A curve that is neither an arc nor a line leaves _curve null and both IsArc and
            // IsLine false.
            if (_curve0 is Arc)
            {
                _isArc = true;
                XYZ _point = (_curve0 as Arc).Evaluate(0.5, true);
                this._curve = CurveUtils.NewArc(CurveUtils.GetEndPoint(_curve0, 0), CurveUtils.GetEndPoint(_curve0, 1), _point);
            }
            if (_curve0 is Line)
            {
                this._isLine = true;
                this._curve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(_curve0, 0), CurveUtils.GetEndPoint(_curve0, 1));
            }
            _level = LevelUtils.Level(wall);
            _height = wall
                .GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).AsDouble();
            this._orientation = wall.Orientation.Normalize();

            _wallType = wall.WallType;
            _newWallTypeList = new List<Tuple<WallType, bool>>();
            // Starts true and is cleared only when a layer fails below.
            _newWallTypeFound = true;
            string str = wall.WallType.GetParameter(BuiltInParameter.WALL_ATTR_WIDTH_PARAM).AsValueString();
            this.BottomIsAttached = wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_BASE_IS_ATTACHED_PARAM);
            this.TopIsAttached = wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_TOP_IS_ATTACHED_PARAM);
            // End index 0 is the wall's start and 1 is its end.
            this.StartJoinIsAllowed = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
            this.EndJoinIsAllowed = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);

            CompoundStructure _compoundStructure = wall.WallType.GetCompoundStructure();
            // With no compound structure, TotalThickness stays 0, NewWallTypeList stays empty and
            // NewWallTypeFound stays true.
            if (_compoundStructure != null)
            {
                IList<CompoundStructureLayer> _structureLayers = _compoundStructure.GetLayers();
                if (_structureLayers != null)
                {
                    if (_structureLayers.Count == 1)
                        OneLayerWall = true;
                    foreach (CompoundStructureLayer _structureLayer in _structureLayers)
                    {
                        if (_structureLayer.Function != MaterialFunctionAssignment.Membrane)
                        {
                            // The width is added before the material is checked, so after a stop
                            // the total covers only the layers up to and including the failing
                            // one.
                            _totalThickness += _structureLayer.Width;
                            Material _material = CollectorUtils.GetElement(wall.Document, _structureLayer.MaterialId) as Material;
                            if (_material != null)

                            {
                                // The name is the material name, the layer width converted from
                                // internal units by the document's length conversion, and " mm".
                                // For example, material "Brick" with a width converting to 110
                                // gives "Brick 110 mm".
                                string _partWallTypeName =
                                    _material.Name + " " + UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(_structureLayer.Width, this._commandRunner.Document, -1) + " mm";
                                bool created;
                                WallType _newWallType = this._commandRunner.
                                    GetNewWallType(_structureLayer, _partWallTypeName, wall.WallType, out created);
                                if (_newWallType == null)
                                {
                                    _newWallTypeFound = false;
                                    return;
                                }
                                _newWallTypeList.Add(new Tuple<WallType, bool>(_newWallType, created));
                            }
                            else
                            {
                                _newWallTypeFound = false;

                                string _message = Localization.GetString("messageExplodeWallMaterialNotFound");
                                string _messageCaption = Localization.GetString("messageBoxCaptionExplodeWallMaterialNotFound");

                                // The caption text is used as a format string that receives the
                                // wall type name.
                                _messageCaption = string.Format(_messageCaption, wall.WallType.Name);
                                MessageBox.Show(_message, _messageCaption, MessageBoxButtons.OK);
                                return;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The active view's bounding box of the wall gives a coarse area and category pre-filter.
        /// The exact test is HOST_ID_PARAM, which keeps only instances hosted by this wall. If the
        /// wall has no bounding box in the active view, get_BoundingBox returns null and reading
        /// Min throws.
        /// </summary>
        void CollectFamilyInstances()
        {
            FilteredElementCollector _familyInstanceCollector = new FilteredElementCollector(_commandRunner.Document);
            BoundingBoxXYZ _bb = _wall.get_BoundingBox(_commandRunner.Document.ActiveView);
            BoundingBoxIntersectsFilter _filter = new BoundingBoxIntersectsFilter(new Outline(_bb.Min, _bb.Max));
            ElementCategoryFilter _filter1 = new ElementCategoryFilter(BuiltInCategory.OST_Windows);
            ElementCategoryFilter _filter2 = new ElementCategoryFilter(BuiltInCategory.OST_Doors);
            ElementCategoryFilter _filter3 = new ElementCategoryFilter(BuiltInCategory.OST_GenericModel);
            LogicalOrFilter _logicalOrFilter = new LogicalOrFilter(new ElementFilter[] { _filter1, _filter2, _filter3 });


            _familyInstanceCollector.WherePasses(_filter);
            _familyInstanceCollector.WherePasses(_logicalOrFilter);
            _familyInstanceCollector.OfClass(typeof(FamilyInstance));
            _familyInstances = new List<FamilyInstanceInformation>();
            foreach (FamilyInstance _instance in _familyInstanceCollector)
            {
                if (
                    _instance
                    .GetParameter(BuiltInParameter.HOST_ID_PARAM).AsElementId()
                    .IntOrLong() == _wallId)
                {
                    var _location = _instance.Location;
                    FamilyInstanceInformation _information = new FamilyInstanceInformation(_instance);
                    _familyInstances.Add(_information);
                }
            }
        }
    }
}
