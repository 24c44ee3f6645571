// Stand-in for the host CAD program's API (Autodesk.Revit.DB): categories and built-in parameters with the
// host's names and numeric values. Only the members the program uses. Not the real API.
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Ceilings = -2000038,
        OST_Lines = -2000051,
        OST_AreaSchemeLines = -2000079,
        OST_Furniture = -2000080,
        OST_Columns = -2000100,
        OST_Stairs = -2000120,
        OST_StairsRailing = -2000126,
        OST_GenericAnnotation = -2000150,
        OST_GenericModel = -2000151,
        OST_Rooms = -2000160,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Dimensions = -2000260,
        OST_Assemblies = -2000267,
        OST_Views = -2000279,
        OST_TitleBlocks = -2000280,
        OST_TextNotes = -2000300,
        OST_SectionBox = -2000301,
        OST_Viewports = -2000510,
        OST_Materials = -2000700,
        OST_Casework = -2001000,
        OST_ElectricalEquipment = -2001040,
        OST_ElectricalFixtures = -2001060,
        OST_LightingFixtures = -2001120,
        OST_MechanicalEquipment = -2001140,
        OST_PlumbingFixtures = -2001160,
        OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_DetailComponents = -2002000,
        OST_Sheets = -2003100,
        OST_ProjectInformation = -2003101,
        OST_Areas = -2003200,
        OST_MEPSpaces = -2003600,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_PipingSystem = -2008043,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_Sprinklers = -2008099,
        OST_CableTrayFitting = -2008126,
        OST_ConduitFitting = -2008128,
        OST_CableTray = -2008130,
        OST_Conduit = -2008132,
        OST_Rebar = -2009000,
    }

    public enum BuiltInParameter : long
    {
        INVALID = -1,
        WALL_ATTR_WIDTH_PARAM = -1001000,
        WALL_BASE_OFFSET = -1001105,
        WALL_TOP_IS_ATTACHED_PARAM = -1001110,
        WALL_BASE_IS_ATTACHED_PARAM = -1001111,
        ALL_MODEL_MARK = -1001203,
        WALL_USER_HEIGHT_PARAM = -1001300,
        SCHEDULE_LEVEL_PARAM = -1001364,
        SYMBOL_NAME_PARAM = -1002002,
        SYMBOL_FAMILY_NAME_PARAM = -1002003,
        ELEM_FAMILY_AND_TYPE_PARAM = -1002052,
        ID_PARAM = -1002100,
        HOST_ID_PARAM = -1002411,
        RBS_SYSTEM_NAME_PARAM = -1140325,
        TEXT_SIZE = -1005001,
        VIEW_NAME = -1005110,
        VIEWER_CROP_REGION_VISIBLE = -1005164,
        SHEET_NUMBER = -1007400,
        SHEET_NAME = -1007401,
        AREA_SCHEME_ID = -1007513,
        ALL_MODEL_TYPE_COMMENTS = -1010103,
        ALL_MODEL_INSTANCE_COMMENTS = -1010106,
        PHASE_CREATED = -1012100,
        STRUCTURAL_BEND_DIR_ANGLE = -1133700,
        FAMILY_TOP_LEVEL_PARAM = -1133701,
        LEGEND_COMPONENT = -1133702,
        LEGEND_COMPONENT_VIEW = -1133703,
        FAMILY_HOSTING_BEHAVIOR = -1133704,
        ELEM_CATEGORY_PARAM = -1140362,
    }

    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }
    public enum CategoryType { Invalid = 0, Model = 1, Annotation = 2, Internal = 4, AnalyticalModel = 5 }
    public enum DisplayUnit { METRIC = 0, IMPERIAL = 1 }
    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3, Pending = 4, Error = 5, Proceed = 6 }
    public enum ViewType
    {
        Undefined = 0, FloorPlan = 1, EngineeringPlan = 115, AreaPlan = 116, CeilingPlan = 2, Elevation = 3, Section = 117,
        Detail = 118, ThreeD = 4, Schedule = 5, DrawingSheet = 6, Legend = 11, DraftingView = 10, SystemBrowser = 7, ProjectBrowser = 8
    }
}
