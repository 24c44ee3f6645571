/*
 * Exercises rule-driven element insertion on a model built anew by the nested Model class for each
 * test: a 10 by 8 ft room inside four 0.5 ft walls, with two 2 ft windows in the south wall. Most
 * insertion tests go through Model.Insert, which wraps one ElementInserRules run in a transaction
 * and feeds it a related-elements table and a rule parameter set built from name/value strings.
 * Others call a single insertion method directly. Private members such as the point generator,
 * host-type name translation, the rule-parameter grid control and the legend dialog are reached by
 * reflection through Call and Priv, while DialogCloser and MessageBoxTexts close dialogs and
 * record their texts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MilaTix.ElementExtentions.StorageClasses;
using MilaTix.Revit.Extentions.Calculate.Heating;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using MilaTix.Revit.Extentions.InsertElements;
using MilaTix.Revit.Extentions.InsertElements.ByCategory;
using MilaTix.Revit.Extentions.VB;
using MilaTix.Tests.Support;
using Xunit;
using Form = System.Windows.Forms.Form;
using HostType = MilaTix.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType;

namespace MilaTix.Tests
{
    /// <summary>
    /// Part 015: elements inserted by rules on a stand-in model (a room 10 × 8 ft bounded by four 0.5 ft walls, two
    /// windows of 2 ft in its south wall), and the rule-parameter grid, the legend dialog and the VB utilities.
    /// </summary>
    [Collection("Modal dialogs")]
    public class ExtentionsVBInsertionTests
    {
        /// <summary>
        /// Each test builds its own Model, so elements added by one test never reach another; the
        /// document starts with imperial display units, which the metric test switches after
        /// construction.
        /// </summary>
        private class Model
        {
            public Document Doc = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };
            public UIApplication UiApp;
            public Level Level;
            public Wall South, East, North, West;
            public Room Room;
            public FamilyInstance Window1, Window2;
            public FamilySymbol WindowType, DoorType;

            /// <summary>
            /// The whole model is created in one transaction through Do; walls come first because
            /// the room's boundary segments and the windows refer to them.
            /// </summary>
            public Model()
            {
                UiApp = new UIApplication(null) { ActiveUIDocument = new UIDocument(Doc) };
                Do(() =>
                {
                    Level = Doc.AddElement(new Level { Name = "L1" });
                    var wallType = Doc.AddElement(new WallType { Name = "Generic 0.5" });
                    wallType.Width = 0.5;
                    // Makes a 10 ft high wall of the 0.5 ft type along its centreline from (x0,
                    // y0) to (x1, y1) on the level.
                    Wall W(double x0, double y0, double x1, double y1) =>
                        Wall.Create(Doc, Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0)), wallType.Id, Level.Id, 10, 0, false, false);
                    // Centrelines trace the rectangle 0..10 by 0..8 counterclockwise, starting
                    // with the south wall on y 0.
                    South = W(0, 0, 10, 0); East = W(10, 0, 10, 8); North = W(10, 8, 0, 8); West = W(0, 8, 0, 0);
                    Room = Doc.AddElement(new Room { Name = "Room 1", Category = Category.GetCategory(Doc, BuiltInCategory.OST_Rooms), Location = new LocationPoint(new XYZ(5, 4, 0)), LevelId = Level.Id });
                    // Corners sit 0.25 ft, half the wall width, inside the centrelines, so the
                    // room boundary lies on the walls' inner faces: x 0.25 to 9.75 and y 0.25 to
                    // 7.75, which is where later tests expect room-face points such as y 0.25.
                    var c = new[] { new XYZ(0.25, 0.25, 0), new XYZ(9.75, 0.25, 0), new XYZ(9.75, 7.75, 0), new XYZ(0.25, 7.75, 0) };
                    var walls = new[] { South, East, North, West };
                    // Segment i runs from corner i to corner i + 1, wrapping to corner 0 through %
                    // 4, and is tied to walls[i], so each boundary line carries its wall's id.
                    Room.AddBoundaryLoop(Enumerable.Range(0, 4).Select(i => new BoundarySegment(Line.CreateBound(c[i], c[(i + 1) % 4]), walls[i].Id)).ToList());
                    WindowType = Symbol("Window", "W 2000", BuiltInCategory.OST_Windows);
                    DoorType = Symbol("Door", "D 3000", BuiltInCategory.OST_Doors);
                    // Window centres at x 3 and 7 on the south wall, sill at z 3, 2 ft wide and 4
                    // ft high; later expected points are derived from these numbers, e.g. half the
                    // width, 1 ft, beside the centre.
                    Window1 = Opening(WindowType, South, new XYZ(3, 0, 3), 2, 4);
                    Window2 = Opening(WindowType, South, new XYZ(7, 0, 3), 2, 4);
                });
            }

            /// <summary>
            /// Runs the action between Start and Commit of one transaction; element creation and
            /// every insertion in these tests goes through it.
            /// </summary>
            public void Do(Action a)
            {
                using (var t = new Transaction(Doc, "model")) { t.Start(); a(); t.Commit(); }
            }

            public FamilySymbol Symbol(string family, string name, BuiltInCategory category)
            {
                // The family is added only for a new name, so several types such as R 1600 and R
                // 1800 share one Radiator family.
                if (!Doc.Elements.OfType<Family>().Any(f => f.Name == family))
                    Doc.AddElement(new Family { Name = family, Category = Category.GetCategory(Doc, category) });
                return Doc.AddElement(new FamilySymbol { Name = name, FamilyName = family, Category = Category.GetCategory(Doc, category) });
            }

            public FamilyInstance Opening(FamilySymbol type, Wall wall, XYZ point, double width, double height)
            {
                // Hosted by the given wall at the point; Width and Height become instance
                // parameters with the sizes passed in.
                var fi = Doc.Create.NewFamilyInstance(point, type, wall, Level, StructuralType.NonStructural);
                fi.AddParameter("Width", StorageType.Double, width);
                fi.AddParameter("Height", StorageType.Double, height);
                return fi;
            }

            /// <summary>An instance of the type far away, carrying the parameters the family's instances have.</summary>
            public FamilyInstance Sibling(FamilySymbol type, params string[] doubleParameters)
            {
                // Placed at x 500 so that Instances, which keeps X below 400, leaves it out of the
                // counts of placed elements.
                var fi = Doc.Create.NewFamilyInstance(new XYZ(500, 500, 0), type, Level, StructuralType.NonStructural);
                foreach (var p in doubleParameters) fi.AddParameter(p, StorageType.Double, 0.0);
                return fi;
            }

            /// <summary>
            /// Elements without a point location count as X 0 and so are kept.
            /// </summary>
            public List<FamilyInstance> Instances(FamilySymbol type) =>
                Doc.Elements.OfType<FamilyInstance>().Where(f => f.GetTypeId() == type.Id && ((f.Location as LocationPoint)?.Point.X ?? 0) < 400).ToList();

            /// <summary>
            /// Builds a fresh ElementInserRules from the related table and rules and inserts the
            /// symbol with the given host type in one transaction; the returned data pairs each
            /// related element with the element inserted for it.
            /// </summary>
            public InsertedElementData Insert(FamilySymbol symbol, HostType hostType, DataTable related, params (string, string)[] rules)
            {
                InsertedElementData data = null;
                Do(() => data = new ElementInserRules(UiApp, related, Rules(rules)).InsertElements(symbol, new RulesConfiguration.RulesConfigurationItem { InsertFamilyType = hostType }));
                return data;
            }
        }

        /// <summary>
        /// Each pair becomes a RuleParameter with its value as a string, in the order given.
        /// </summary>
        private static RuleParameterSet Rules(params (string name, string value)[] values) =>
            new RuleParameterSet { RuleParameters = values.Select(v => new RuleParameter { Name = v.name, ValueString = v.value }).ToList() };

        /// <summary>
        /// With no arguments it gives a table with no element rows, used where a test calls a rule
        /// method directly.
        /// </summary>
        private static DataTable Related(params Element[] elements) => DataTableMethods.GetRelatedElementsTable(elements);

        /// <summary>
        /// Finds the first method of that name whose parameter count matches and whose every
        /// parameter accepts its argument (null, an instance of the type, or of a ref parameter's
        /// element type), then invokes it, statically when target is a Type. Matching on argument
        /// types is what lets TranslateHostTypeName be called both with a HostType and with a
        /// string.
        /// </summary>
        private static object Call(object target, string name, params object[] args) =>
            (target as Type ?? target.GetType()).GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length && m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i]) || p.ParameterType.GetElementType()?.IsInstanceOfType(args[i]) == true).All(b => b))
                .Invoke(target is Type ? null : target, args);

        // ---- elements inserted by rules ----

        [Fact]
        public void TwoWindows_EachGetARadiatorUnderThem_SizedByTheRoomsLoad_WithItsFlow_AndTheModelKeepsWhichIsWhose()
        {
            var m = new Model();
            FamilySymbol r1600 = null, r1800 = null;
            m.Do(() =>
            {
                // 2000 W for the room, shared by its two windows: 1000 W to cover under each.
                m.Room.AddParameter(RadiatorParameters.RoomPower_ParameterName, StorageType.Double, 2000.0);
                var info = m.Doc.AddElement(new ProjectInfo { Name = "Project" });
                // An empty string parameter on the project information, into which the run writes
                // the window-to-radiator pairs read at the end.
                info.AddParameter(InsertedRadiatorDataPersistence.ParameterName, StorageType.String, "");
                r1600 = m.Symbol("Radiator", "R 1600", BuiltInCategory.OST_MechanicalEquipment);
                r1800 = m.Symbol("Radiator", "R 1800", BuiltInCategory.OST_MechanicalEquipment);
                var r1000 = m.Symbol("Radiator", "R 1000", BuiltInCategory.OST_MechanicalEquipment);
                // With 2 ft windows the allowed length is 1.5 to 2.0 ft, so R 1000 (1.0 ft) is too
                // short, R 1600 gives only 800 W, and R 1800 at 1200 W is the shortest that covers
                // 1000 W; hence R 1800 is placed though R 1600 is asked for.
                foreach (var (t, length, power) in new[] { (r1600, 1.6, 800.0), (r1800, 1.8, 1200.0), (r1000, 1.0, 2000.0) })
                {
                    t.AddParameter("Length", StorageType.Double, length);
                    t.AddParameter("Power", StorageType.Double, power);
                }
                // Only this far instance of the family carries the factor, flow and pressure-drop
                // parameters that are later read from the placed R 1800 radiators.
                m.Sibling(r1600, RadiatorParameters.FactorTC_ParameterName, RadiatorParameters.Flow_ParameterName, RadiatorParameters.PressureDropR_ParameterName, RadiatorParameters.PressureDropV_ParameterName);
            });

            // Elevation 0.5 is read in the project's imperial units, giving z 0.5.
            var data = m.Insert(r1600, HostType.Wall, Related(m.Window1, m.Window2),
                ("Rule", ElementInserRules.Rule_UnderWindows), ("LayoutRuleValue", "3"), ("Justification", "2"), ("LayoutDirection", "0"),
                ("Elevation", "0.5"), ("Offset", "0"), ("SEExtension", "0"));

            var radiators = m.Instances(r1800).OrderBy(r => ((LocationPoint)r.Location).Point.X).ToList();
            Assert.Equal(2, radiators.Count);   // 1000 W each: the shortest type between 75% and 100% of 2 ft that gives it
            Assert.Empty(m.Instances(r1600));
            Assert.Equal(new[] { 3.0, 7.0 }, radiators.Select(r => Math.Round(((LocationPoint)r.Location).Point.X, 6)));
            Assert.All(radiators, r => Assert.Equal(0.5, ((LocationPoint)r.Location).Point.Z, 6));
            // Each radiator covers 1000 W, so the flow is 1000 / 11.63, about 85.98.
            Assert.All(radiators, r => Assert.Equal(1000 / (1.163 * 10), r.LookupParameter(RadiatorParameters.Flow_ParameterName).AsDouble(), 6));
            Assert.All(radiators, r => Assert.Equal(1.0, r.LookupParameter(RadiatorParameters.FactorTC_ParameterName).AsDouble(), 6));
            Assert.All(radiators, r => Assert.True(r.LookupParameter(RadiatorParameters.PressureDropR_ParameterName).AsDouble() > 0));
            Assert.Equal(new[] { m.Window1.Id, m.Window2.Id }, data.Items.Select(i => i.RelatedElement.Id));
            // Each pair is stored as window UniqueId = radiator UniqueId; radiators are sorted by
            // X, so the first goes with Window1 at x 3.
            var kept = m.Doc.ProjectInformation.LookupParameter(InsertedRadiatorDataPersistence.ParameterName).AsString();
            Assert.Contains(m.Window1.UniqueId + "=" + radiators[0].UniqueId, kept);
            Assert.Contains(m.Window2.UniqueId + "=" + radiators[1].UniqueId, kept);

            // run again: the radiators found under the windows are kept (no new ones)
            m.Insert(r1600, HostType.Wall, Related(m.Window1, m.Window2),
                ("Rule", ElementInserRules.Rule_UnderWindows), ("LayoutRuleValue", "3"), ("Justification", "2"), ("LayoutDirection", "0"),
                ("Elevation", "0.5"), ("Offset", "0"), ("SEExtension", "0"));
            // Still two: the second run keeps the radiators it finds under the windows.
            Assert.Equal(2, m.Instances(r1800).Count);
        }

        [Fact]
        public void InAMetricProject_TheRadiatorsArePlacedUnderTheWindowsToo_AtTheElevationInMillimetres()
        {
            var m = new Model();
            // Switched after the model is built; the elevation rule value is then read in
            // millimetres.
            m.Doc.DisplayUnitSystem = DisplayUnit.METRIC;
            FamilySymbol r1800 = null;
            m.Do(() =>
            {
                m.Room.AddParameter(RadiatorParameters.RoomPower_ParameterName, StorageType.Double, 2000.0);
                m.Doc.AddElement(new ProjectInfo { Name = "Project" }).AddParameter(InsertedRadiatorDataPersistence.ParameterName, StorageType.String, "");
                r1800 = m.Symbol("Radiator", "R 1800", BuiltInCategory.OST_MechanicalEquipment);
                r1800.AddParameter("Length", StorageType.Double, 1.8);
                r1800.AddParameter("Power", StorageType.Double, 1200.0);
            });

            // 152.4 mm is 0.5 ft (152.4 / 304.8), so the radiators land at z 0.5 as in the
            // imperial test; R 1800 is the only type here and covers 1000 W.
            m.Insert(r1800, HostType.Wall, Related(m.Window1, m.Window2),
                ("Rule", ElementInserRules.Rule_UnderWindows), ("LayoutRuleValue", "3"), ("Justification", "2"), ("LayoutDirection", "0"),
                ("Elevation", "152.4"), ("Offset", "0"), ("SEExtension", "0"));

            var radiators = m.Instances(r1800);
            Assert.Equal(2, radiators.Count);
            Assert.All(radiators, r => Assert.Equal(0.5, ((LocationPoint)r.Location).Point.Z, 6));
        }

        [Fact]
        public void ARadiatorTypeOfAnotherModel_IsRefusedWithAMessage()
        {
            var m = new Model();
            var other = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };
            FamilySymbol foreign = null;
            // The radiator type lives in a second document, not in the model's.
            using (var t = new Transaction(other, "o")) { t.Start(); foreign = other.AddElement(new FamilySymbol { Name = "R", FamilyName = "Radiator", Category = Category.GetCategory(other, BuiltInCategory.OST_MechanicalEquipment) }); other.AddElement(new ProjectInfo()); t.Commit(); }
            var boxes = new MessageBoxTexts();
            using (DialogCloser.Start(boxes.Handler))
                m.Insert(foreign, HostType.Wall, Related(m.Window1), ("Rule", ElementInserRules.Rule_UnderWindows), ("LayoutRuleValue", "3"));
            // Exactly one message box, with the text message100, and no mechanical equipment
            // placed.
            Assert.Equal(new[] { "message100" }, boxes.Texts);
            Assert.Empty(m.Doc.Elements.OfType<FamilyInstance>().Where(f => f.Category?.Id == new ElementId(BuiltInCategory.OST_MechanicalEquipment)));
        }

        [Fact]
        public void BesideEachWindow_AWallHostedElement_OnTheRoomFace_ToTheRight_AtTheElevation_WithTheRowsValues()
        {
            var m = new Model();
            FamilySymbol socket = null;
            m.Do(() =>
            {
                socket = m.Symbol("Socket", "S", BuiltInCategory.OST_GenericModel);
                // Only this far instance of the family has the Offset Wall Based and Comments
                // parameters that the assertions later read on the placed sockets.
                m.Sibling(socket, "Offset Wall Based").AddParameter("Comments", StorageType.String, "");
            });
            // Per-row values: Window1's row carries Comments by W1, Window2's none; the inserted
            // elements take these values.
            var related = DataTableMethods.GetRelatedElementsTable(new Element[] { m.Window1, m.Window2 },
                new Dictionary<Element, IDictionary<string, object>> { { m.Window1, new Dictionary<string, object> { { "Comments", "by W1" } } } });

            // Offset 0.25 does not move the point: it ends up in the Offset Wall Based parameter,
            // while the point stays on the room face at y 0.25.
            var data = m.Insert(socket, HostType.Wall, related,
                ("DistributionBy", "0"), ("DistributionOn", "0"), ("LayoutRule", "1"), ("LayoutRuleValue", "1"), ("Justification", "5"),
                ("LayoutDirection", "0"), ("Elevation", "1.5"), ("Offset", "0.25"), ("SEExtension", "0.5"), ("Group", "False"));

            var placed = data.Items.Select(i => (FamilyInstance)i.InsertedElement).ToList();
            Assert.Equal(2, placed.Count);
            Assert.Equal(new[] { 4.5, 8.5 }, placed.Select(p => Math.Round(((LocationPoint)p.Location).Point.X, 6)));   // window centre + 1 (half width) + 0.5
            Assert.All(placed, p => Assert.Equal(new XYZ(0, 0.25, 1.5).Y, ((LocationPoint)p.Location).Point.Y, 6));   // on the room side face
            Assert.All(placed, p => Assert.Equal(1.5, ((LocationPoint)p.Location).Point.Z, 6));
            Assert.All(placed, p => Assert.Equal(m.South.Id, p.Host.Id));
            Assert.All(placed, p => Assert.True(p.FacingOrientation.IsAlmostEqualTo(new XYZ(0, 1, 0))));   // faces into the room
            Assert.All(placed, p => Assert.Equal(0.25, p.LookupParameter("Offset Wall Based").AsDouble(), 6));
            Assert.Equal("by W1", placed[0].LookupParameter("Comments").AsString());
            // The second socket got no value, so Comments may be null or empty.
            Assert.Equal("", placed[1].LookupParameter("Comments").AsString() ?? "");
        }

        [Fact]
        public void BesideAWindow_OnTheWallsRoomFace_AtAPoint_AlongALine_UnderTheCeiling()
        {
            (string, string)[] rules = { ("Justification", "5"), ("LayoutDirection", "0"), ("Elevation", "1.5"), ("Offset", "0"), ("SEExtension", "0.5") };
            // Each host type gets its own model, so elements placed for one do not affect the
            // next; all use the same rules and only Window1.
            FamilyInstance Place(HostType host)
            {
                var m = new Model();
                FamilySymbol symbol = null;
                m.Do(() => symbol = m.Symbol("Fixture", "F", BuiltInCategory.OST_GenericModel));
                var data = m.Insert(symbol, host, Related(m.Window1), rules);
                Assert.Equal(new[] { m.Window1.Id }, data.Items.Select(i => i.RelatedElement.Id));
                return (FamilyInstance)data.Items[0].InsertedElement;
            }
            // the window's centre (3, 0) moved right by half its width and the 0.5 extension
            var onFace = Place(HostType.Face);
            Assert.True(((LocationPoint)onFace.Location).Point.IsAlmostEqualTo(new XYZ(4.5, 0.25, 1.5)));   // on the wall's room-side face
            Assert.True(onFace.FacingOrientation.IsAlmostEqualTo(XYZ.BasisY));
            // At a point the element sits on the wall centreline, y 0, rather than on the room
            // face at y 0.25.
            var atPoint = Place(HostType.BasedPoint);
            Assert.True(((LocationPoint)atPoint.Location).Point.IsAlmostEqualTo(new XYZ(4.5, 0, 1.5)));
            Assert.True(atPoint.FacingOrientation.IsAlmostEqualTo(XYZ.BasisY));                               // into the room
            // As a line the element runs from x 6 back to x 3, the window's centre, at the
            // elevation 1.5.
            var line = ((LocationCurve)Place(HostType.Line).Location).Curve;
            Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(new XYZ(6, 0, 1.5)) && line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(3, 0, 1.5)));
            Assert.True(((LocationPoint)Place(HostType.Ceiling).Location).Point.IsAlmostEqualTo(new XYZ(4.5, 0, 8.5)));   // 1.5 under the 10 ft room's top
        }

        [Fact]
        public void BesideADoor_AnElementOnItsWall_PastItsEdgeByTheOffset_AtTheElevation_NotBesideAWindow()
        {
            var m = new Model();
            FamilyInstance door = null, northDoor = null;
            FamilySymbol sw = null;
            m.Do(() =>
            {
                // A door 1 ft wide centred at x 5 on the south wall; a second one on the north
                // wall at y 8.
                door = m.Opening(m.DoorType, m.South, new XYZ(5, 0, 0), 1, 7);
                northDoor = m.Opening(m.DoorType, m.North, new XYZ(5, 8, 0), 1, 7);
                sw = m.Symbol("Switch", "SW", BuiltInCategory.OST_GenericModel);
                // The switch family's far instance gets this parameter, tied to a built-in id; on
                // the placed switch it takes the elevation 4.
                m.Sibling(sw).AddParameter("Offset from Host", StorageType.Double, 0.0, (BuiltInParameter)(-1001360));
            });
            // Window1 is in the table too, but the near-doors rule places nothing for it.
            var data = m.Insert(sw, HostType.Wall, Related(door, m.Window1, northDoor), ("Rule", ElementInserRules.Rule_NearDoors), ("Offset", "0.25"), ("Elevation", "4"));

            Assert.Equal(new[] { door.Id, northDoor.Id }, data.Items.Select(i => i.RelatedElement.Id));
            // the north door's point on the room's boundary is in the room
            Assert.True(((LocationPoint)data.Items[1].InsertedElement.Location).Point.IsAlmostEqualTo(new XYZ(4.25, 8, 0)));
            var placed = (FamilyInstance)data.Items[0].InsertedElement;
            Assert.True(((LocationPoint)placed.Location).Point.IsAlmostEqualTo(new XYZ(4.25, 0, 0)));   // 0.5 half width + 0.25
            Assert.Equal(m.South.Id, placed.Host.Id);
            // The elevation goes into this parameter; the point's z stays 0.
            Assert.Equal(4.0, placed.get_Parameter((BuiltInParameter)(-1001360)).AsDouble(), 6);
            Assert.True(placed.FacingOrientation.IsAlmostEqualTo(XYZ.BasisY));
        }

        [Fact]
        public void Runs_AlongTheWallOfTheWindows_Once_AndAroundTheirRoom_EverySpacing()
        {
            var m = new Model();
            FamilySymbol lamp = null;
            m.Do(() => lamp = m.Symbol("Lamp", "L", BuiltInCategory.OST_GenericModel));
            // Both windows stand on the south wall, yet the lamps along it are placed once, not
            // once per window.
            var alongWall = m.Insert(lamp, HostType.Wall, Related(m.Window1, m.Window2),
                ("DistributionBy", "1"), ("DistributionOn", "1"), ("LayoutRule", "0"), ("LayoutRuleValue", "3"), ("Justification", "0"),
                ("LayoutDirection", "0"), ("Elevation", "7"), ("SEExtension", "0.75"));
            // the room's south line runs from x 0.25 to 9.75; 0.75 off each end, then every 3 ft
            Assert.Equal(new[] { 1.0, 4.0, 7.0 }, alongWall.Items.Select(i => Math.Round(((LocationPoint)i.InsertedElement.Location).Point.X, 6)));
            // Every lamp sits on the south room line, y 0.25, at the elevation 7.
            Assert.All(alongWall.Items, i => Assert.True(((LocationPoint)i.InsertedElement.Location).Point.IsAlmostEqualTo(new XYZ(((LocationPoint)i.InsertedElement.Location).Point.X, 0.25, 7))));

            // Same spacing, but with host Room and distribution 2 it covers all four boundary
            // lines instead of the south one.
            var aroundRoom = m.Insert(lamp, HostType.Room, Related(m.Window1, m.Window2),
                ("DistributionBy", "2"), ("DistributionOn", "2"), ("LayoutRule", "0"), ("LayoutRuleValue", "3"), ("Justification", "0"),
                ("LayoutDirection", "0"), ("Elevation", "7"), ("SEExtension", "0.75"));
            Assert.Equal(3 + 3 + 3 + 3, aroundRoom.Items.Count);   // each line less 0.75 at both ends (8 or 6 ft) gets points 0, 3 and 6 ft along it
        }

        [Fact]
        public void AWindowWithoutARoom_GetsNothingBesideIt()
        {
            var m = new Model();
            FamilyInstance lonely = null;
            FamilySymbol socket = null;
            m.Do(() =>
            {
                socket = m.Symbol("Socket", "S", BuiltInCategory.OST_GenericModel);
                var wallType = m.Doc.Elements.OfType<WallType>().First();
                // A wall at x 50 to 60, outside the room, so its window has no room.
                var far = Wall.Create(m.Doc, Line.CreateBound(new XYZ(50, 0, 0), new XYZ(60, 0, 0)), wallType.Id, m.Level.Id, 10, 0, false, false);
                lonely = m.Opening(m.WindowType, far, new XYZ(55, 0, 3), 2, 4);
            });
            var data = m.Insert(socket, HostType.Wall, Related(lonely, m.Window1),
                ("DistributionBy", "0"), ("DistributionOn", "0"), ("LayoutRule", "1"), ("LayoutRuleValue", "1"), ("Justification", "2"),
                ("LayoutDirection", "0"), ("Elevation", "1"), ("Offset", "0"), ("SEExtension", "0"));
            // Only Window1 yields an item; the window without a room gets none.
            Assert.Equal(new[] { m.Window1.Id }, data.Items.Select(i => i.RelatedElement.Id));
        }

        [Fact]
        public void ADoorAndAWindow_GetALintelEach_OverTheirOpenings_ARowThatIsNoElementIsSkipped()
        {
            var m = new Model();
            FamilyInstance door = null;
            FamilySymbol lintel = null;
            m.Do(() =>
            {
                // A 3 ft wide, 7 ft high door in the west wall at (0, 4), turned a quarter turn to
                // lie along that wall.
                door = m.Opening(m.DoorType, m.West, new XYZ(0, 4, 0), 3, 7);
                ((LocationPoint)door.Location).Rotation = Math.PI / 2;
                lintel = m.Symbol("Lintel", "L 200", BuiltInCategory.OST_StructuralFraming);
                // A second lintel type in the same family; the rules name L 200, and only that
                // type's instances are counted below.
                m.Symbol("Lintel", "L 300", BuiltInCategory.OST_StructuralFraming);
            });
            var related = Related(door, m.Window1);
            // Adds a row whose first cell is a string, which is no element; still exactly two
            // lintels are made.
            related.Rows.Add("not an element");
            var rules = Rules(("-1001705", "L 200"), ("-1010103", ""), ("-1001205", "False"));
            // Calls the lintel method directly with every Lintel type.
            m.Do(() => new ElementInserRules(m.UiApp, related, rules).InsetElementsLintel(m.UiApp, new HashSet<FamilySymbol>(m.Doc.Elements.OfType<FamilySymbol>().Where(s => s.FamilyName == "Lintel")), null, rules));

            var lintels = m.Doc.Elements.OfType<FamilyInstance>().Where(f => f.GetTypeId() == lintel.Id).Select(f => ((LocationCurve)f.Location).Curve).ToList();
            // One lintel for the door and one for the window.
            Assert.Equal(2, lintels.Count);
            // The door's lintel is the one on the west wall, x 0; the window's, below, is the one
            // on the south wall, y 0.
            var overDoor = lintels.Single(c => Math.Abs(c.GetEndPoint(0).X) < 1e-9);
            Assert.Equal(4.0, overDoor.Length, 6);       // 3 ft opening + 0.5 ft bearing each side
            // The door's height of 7 from z 0 puts its lintel at z 7.
            Assert.Equal(7.0, overDoor.GetEndPoint(0).Z, 6);
            // Its middle sits over the door centre, y 4.
            Assert.Equal(4.0, overDoor.Evaluate(0.5, true).Y, 6);
            var overWindow = lintels.Single(c => Math.Abs(c.GetEndPoint(0).Y) < 1e-9);
            Assert.Equal(7.0, overWindow.GetEndPoint(0).Z, 6);   // sill 3 + height 4
        }

        [Fact]
        public void APipe_IsSplitIntoThreeRuns_WithAUnionFittingAtEachSplit()
        {
            var m = new Model();
            Pipe pipe = null;
            FamilySymbol union = null;
            m.Do(() =>
            {
                // A 12 ft pipe along x at y 2, z 9.
                pipe = m.Doc.AddElement(new Pipe { Name = "Pipe", Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_PipeCurves), Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 9), new XYZ(12, 2, 9))), LevelId = m.Level.Id });
                // A Standard type in the same fitting family; the fittings made are of the union
                // type asked for, not this one.
                m.Symbol("Pipe Fittings", "Standard", BuiltInCategory.OST_PipeFitting);
                union = m.Symbol("Pipe Fittings", "Union 25", BuiltInCategory.OST_PipeFitting);
            });
            // LayoutRule 3 with value 4 splits the 12 ft pipe every 4 ft, at x 4 and 8, giving
            // three 4 ft runs.
            var data = m.Insert(union, HostType.LocationPoint, Related(pipe),
                ("Rule", ElementInserRules.Rule_Split), ("LayoutRule", "3"), ("LayoutRuleValue", "4"), ("Justification", "0"),
                ("LayoutDirection", "0"), ("SEExtension", "0"), ("Offset", "0"), ("Elevation", "0"));

            var runs = m.Doc.Elements.OfType<Pipe>().Select(p => ((LocationCurve)p.Location).Curve).OrderBy(c => c.GetEndPoint(0).X).ToList();
            Assert.Equal(new[] { 0.0, 4.0, 8.0 }, runs.Select(c => Math.Round(c.GetEndPoint(0).X, 6)));
            Assert.All(runs, c => Assert.Equal(4.0, c.Length, 6));
            var fittings = data.Items.Select(i => (FamilyInstance)i.InsertedElement).ToList();
            Assert.Equal(new[] { 4.0, 8.0 }, fittings.Select(f => Math.Round(((LocationPoint)f.Location).Point.X, 6)));
            Assert.All(fittings, f => Assert.Equal(union.Id, f.GetTypeId()));
            // Each union has one connector, joined to two pipe connectors: the runs on either
            // side.
            Assert.All(fittings, f => Assert.Equal(2, f.MEPModel.ConnectorManager.Connectors.Cast<Connector>().Single().AllRefs.Cast<Connector>().Count(c => c.Owner is Pipe)));
        }

        [Fact]
        public void AFittingOfAnotherKind_LeavesThePipeWhole()
        {
            var m = new Model();
            Pipe pipe = null;
            FamilySymbol ductUnion = null;
            m.Do(() =>
            {
                pipe = m.Doc.AddElement(new Pipe { Name = "Pipe", Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_PipeCurves), Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 9), new XYZ(12, 2, 9))), LevelId = m.Level.Id });
                ductUnion = m.Symbol("Duct Fittings", "Union", BuiltInCategory.OST_DuctFitting);
            });
            // A duct fitting asked for on a pipe: no split, no item.
            var data = m.Insert(ductUnion, HostType.LocationPoint, Related(pipe),
                ("Rule", ElementInserRules.Rule_Split), ("LayoutRule", "3"), ("LayoutRuleValue", "4"), ("Justification", "0"), ("LayoutDirection", "0"), ("SEExtension", "0"));
            Assert.Single(m.Doc.Elements.OfType<Pipe>());
            Assert.Empty(data.Items);
        }

        [Fact]
        public void APipe_WithTapsAtItsSplitPoints_IsSplitAtEachOfThem_WithoutAUnionThere()
        {
            var m = new Model();
            Pipe pipe = null;
            FamilySymbol union = null;
            m.Do(() =>
            {
                pipe = m.Doc.AddElement(new Pipe { Name = "Pipe", Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_PipeCurves), Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 9), new XYZ(12, 2, 9))), LevelId = m.Level.Id });
                union = m.Symbol("Pipe Fittings", "Union 25", BuiltInCategory.OST_PipeFitting);
                var tap = m.Symbol("Equipment", "Tap", BuiltInCategory.OST_MechanicalEquipment);
                // Equipment placed exactly at x 4 and 8 on the pipe's axis, where the splits fall.
                foreach (var x in new[] { 4.0, 8.0 }) m.Doc.Create.NewFamilyInstance(new XYZ(x, 2, 9), tap, m.Level, StructuralType.NonStructural);
            });
            var data = m.Insert(union, HostType.LocationPoint, Related(pipe),
                ("Rule", ElementInserRules.Rule_Split), ("LayoutRule", "3"), ("LayoutRuleValue", "4"), ("Justification", "0"),
                ("LayoutDirection", "0"), ("SEExtension", "0"), ("Offset", "0"), ("Elevation", "0"));
            // three connectors meet at each tap (both pieces and the tap's), so no union is made there
            Assert.Empty(data.Items);
            // The pipe is still split into three runs starting at x 0, 4 and 8.
            Assert.Equal(new[] { 0.0, 4.0, 8.0 }, m.Doc.Elements.OfType<Pipe>().Select(p => Math.Round(((LocationCurve)p.Location).Curve.GetEndPoint(0).X, 6)).OrderBy(x => x));
        }

        [Fact]
        public void AUnionTypeOfAnotherModel_LeavesThePipeWhole_AndNoFittingIsRecorded()
        {
            var m = new Model();
            Pipe pipe = null;
            m.Do(() =>
            {
                pipe = m.Doc.AddElement(new Pipe { Name = "Pipe", Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_PipeCurves), Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 9), new XYZ(12, 2, 9))), LevelId = m.Level.Id });
                m.Symbol("Pipe Fittings", "Standard", BuiltInCategory.OST_PipeFitting);
            });
            var other = new Document();
            // The union type belongs to another document, added there under an id of its own.
            var union = other.AddElement(new FamilySymbol { Name = "Union 25", FamilyName = "Pipe Fittings", Category = Category.GetCategory(other, BuiltInCategory.OST_PipeFitting) }, new ElementId(900000L));
            var data = m.Insert(union, HostType.LocationPoint, Related(pipe),
                ("Rule", ElementInserRules.Rule_Split), ("LayoutRule", "3"), ("LayoutRuleValue", "4"), ("Justification", "0"),
                ("LayoutDirection", "0"), ("SEExtension", "0"), ("Offset", "0"), ("Elevation", "0"));
            // the union made at each point cannot take that type, so the point is undone
            Assert.Empty(data.Items);
            Assert.Single(m.Doc.Elements.OfType<Pipe>());
        }

        [Fact]
        public void ARoom_GetsASkirtingAlongEachOfItsBoundaryLines_MovedInByTheOffset()
        {
            var m = new Model();
            FamilySymbol skirting = null;
            m.Do(() => skirting = m.Symbol("Skirting", "S 60", BuiltInCategory.OST_GenericModel));
            var related = Related(m.Room, m.South);   // the wall is no room: skipped
            // Offset 0.05 moves each boundary line into the room without shortening it; Elevation
            // 0.1 sets its height.
            var data = m.Insert(skirting, HostType.Line, related, ("Rule", ElementInserRules.Rule_Plintus), ("Elevation", "0.1"), ("Offset", "0.05"));

            var lines = data.Items.Select(i => ((LocationCurve)i.InsertedElement.Location).Curve).ToList();
            Assert.Equal(4, lines.Count);
            // The boundary lines' own lengths: 9.5 for south and north, 7.5 for east and west.
            Assert.Equal(new[] { 7.5, 7.5, 9.5, 9.5 }, lines.Select(l => Math.Round(l.Length, 6)).OrderBy(x => x));
            Assert.All(lines, l => Assert.Equal(0.1, l.GetEndPoint(0).Z, 6));
            Assert.Contains(lines, l => Math.Abs(l.GetEndPoint(0).Y - 0.30) < 1e-6 && Math.Abs(l.GetEndPoint(1).Y - 0.30) < 1e-6);   // south line 0.05 into the room
            // Every skirting is recorded against the room, none against the wall.
            Assert.All(data.Items, i => Assert.Equal(m.Room.Id, i.RelatedElement.Id));
        }

        [Fact]
        public void Hangers_AlongAPipe_EverySpacing_KnowTheirDistanceUpToTheBeamAbove()
        {
            var m = new Model();
            Pipe pipe = null;
            FamilySymbol hanger = null;
            m.Do(() =>
            {
                pipe = m.Doc.AddElement(new Pipe { Name = "Pipe", Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_PipeCurves), Location = new LocationCurve(Line.CreateBound(new XYZ(0, 2, 9), new XYZ(12, 2, 9))), LevelId = m.Level.Id });
                var beamType = m.Symbol("Beam", "B", BuiltInCategory.OST_StructuralFraming);
                // A beam 2 ft above the pipe, at z 11, along the same line and longer at both
                // ends.
                m.Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(-1, 2, 11), new XYZ(13, 2, 11)), beamType, m.Level, StructuralType.Beam);
                hanger = m.Symbol("Hanger", "H", BuiltInCategory.OST_GenericModel);
                m.Sibling(hanger, "Distance To Deck", "Distance To Wall");
            });
            // Spacing 4 with 1 ft off the start gives hangers at x 1, 5 and 9; the next, 13, lies
            // past the pipe's end at 12. The beam's 2 ft gap is within IntersectionMaxDistance 5.
            var rules = new (string, string)[] { ("Rule", ElementInserRules.Rule_Hangers), ("LayoutRule", "0"), ("LayoutRuleValue", "4"), ("Justification", "0"),
                ("SEExtension", "1"), ("IntersectionFamilyType", "-1"), ("IntersectionCategory", "OST_StructuralFraming"), ("IntersectionMaxDistance", "5"), ("ConnectionType", "V") };
            var data = m.Insert(hanger, HostType.LocationPoint, Related(pipe), rules);

            var hangers = data.Items.Select(i => (FamilyInstance)i.InsertedElement).ToList();
            Assert.Equal(new[] { 1.0, 5.0, 9.0 }, hangers.Select(h => Math.Round(((LocationPoint)h.Location).Point.X, 6)));
            // Distance To Deck is the beam's z 11 less the pipe's z 9.
            Assert.All(hangers, h => Assert.Equal(2.0, h.LookupParameter("Distance To Deck").AsDouble(), 6));
            Assert.All(hangers, h => Assert.True(h.HandOrientation.IsAlmostEqualTo(XYZ.BasisX)));

            // an unknown connection type sets no distance
            rules[rules.Length - 1] = ("ConnectionType", "X");
            // Runs in the same model, so new hangers are added; only this run's items are checked.
            var data2 = m.Insert(hanger, HostType.LocationPoint, Related(pipe), rules);
            Assert.All(data2.Items, i => Assert.Equal(0.0, i.InsertedElement.LookupParameter("Distance To Deck").AsDouble()));
        }

        [Fact]
        public void OnTopOfEachBeam_AFaceBasedElement_AtItsMiddle_FacingUp_TurnedAlongTheBeam()
        {
            var m = new Model();
            FamilyInstance beam1 = null, beam2 = null;
            FamilySymbol light = null;
            Element noLocation = null;
            m.Do(() =>
            {
                var beamType = m.Symbol("Beam", "B", BuiltInCategory.OST_StructuralFraming);
                beam1 = m.Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(0, 2, 9), new XYZ(8, 2, 9)), beamType, m.Level, StructuralType.Beam);
                // The bounding boxes top out at z 9.5, half a foot above the beam lines; the
                // lights are placed on that top.
                beam1.BoundingBox = new BoundingBoxXYZ { Min = new XYZ(0, 1.75, 8.5), Max = new XYZ(8, 2.25, 9.5) };
                beam2 = m.Doc.Create.NewFamilyInstance(Line.CreateBound(new XYZ(2, 0, 9), new XYZ(2, 6, 9)), beamType, m.Level, StructuralType.Beam);
                beam2.BoundingBox = new BoundingBoxXYZ { Min = new XYZ(1.75, 0, 8.5), Max = new XYZ(2.25, 6, 9.5) };
                // A beam-category instance with no location; it is skipped, so only the two beams
                // appear in the items.
                noLocation = m.Doc.AddElement(new FamilyInstance { Name = "unplaced", Category = beamType.Category });
                light = m.Symbol("Light", "Face Light", BuiltInCategory.OST_GenericModel);
            });
            var data = new InsertedElementData();
            var rules = new ElementInserRules(m.UiApp, Related(beam1, noLocation, beam2), Rules());
            m.Do(() => rules.InsetElementsPointFace(m.UiApp, light, data, true, true, false));

            Assert.Equal(new[] { beam1.Id, beam2.Id }, data.Items.Select(i => i.RelatedElement.Id));
            var placed = data.Items.Select(i => (FamilyInstance)i.InsertedElement).ToList();
            Assert.True(((LocationPoint)placed[0].Location).Point.IsAlmostEqualTo(new XYZ(4, 2, 9.5)));   // on the top of the beam's box
            // Beam2 runs along y from 0 to 6, so its middle is (2, 3).
            Assert.True(((LocationPoint)placed[1].Location).Point.IsAlmostEqualTo(new XYZ(2, 3, 9.5)));
            Assert.All(placed, p => Assert.True(p.FacingOrientation.IsAlmostEqualTo(XYZ.BasisZ)));
            // Hands follow each beam's direction: X for beam1, Y for beam2.
            Assert.True(placed[0].HandOrientation.IsAlmostEqualTo(XYZ.BasisX));
            Assert.True(placed[1].HandOrientation.IsAlmostEqualTo(XYZ.BasisY));
            Assert.True(rules.Check4RotateZ1(placed[0], beam1));
        }

        // ---- the rules they rest on ----

        [Fact]
        public void PointsOnALine_ByCount_BySpacing_AndASinglePointAtTheExtendedEnd()
        {
            var m = new Model();
            // No related elements are needed: the private point generator works only on the line
            // it is given.
            var rules = new ElementInserRules(m.UiApp, Related(), Rules());
            var line = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));
            List<double> Points(bool fix, int count, double distance, object justification, double startExt = 0, double endExt = 0)
            {
                // Arguments in the order the private method takes them; the two zeros and the
                // SEExtensionOption value 1 stay the same in every case, that enum being found by
                // name in the assembly holding Justification.
                var args = new object[] { line, startExt, endExt, fix, count, distance, justification, 0.0, 0.0, Enum.ToObject(justification.GetType().Assembly.GetType("MilaTix.Revit.Extentions.InsertElements.InsertElements.SEExtensionOption"), 1) };
                var result = (List<XYZ>)typeof(ElementInserRules).GetMethod("GetPointsOnLine_new", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rules, args);
                // A null result passes through as null instead of failing here.
                return result?.Select(p => Math.Round(p.X, 6)).ToList();
            }
            var j = typeof(MilaTix.Revit.Extentions.InsertElements.InsertElements.Justification);
            // Count 3, fixed: the 10 ft line gets both ends and its middle, 0, 5 and 10.
            Assert.Equal(new[] { 0.0, 5.0, 10.0 }, Points(true, 3, 0, Enum.Parse(j, "Start")));
            // Spacing 4 from the start: 0, 4, 8; 12 would lie past the end.
            Assert.Equal(new[] { 0.0, 4.0, 8.0 }, Points(false, 0, 4, Enum.Parse(j, "Start")));
            // EndB counts back from x 10: 10, 6, 2.
            Assert.Equal(new[] { 10.0, 6.0, 2.0 }, Points(false, 0, 4, Enum.Parse(j, "EndB")));
            Assert.Equal(new[] { 5.0 }, Points(true, 1, 0, Enum.Parse(j, "Center")));
            // Extensions of 1 at each end make the line run from -1 to 11; one point at EndB lands
            // on 11 and, below, one at Start lands on -1.
            Assert.Equal(new[] { 11.0 }, Points(true, 1, 0, Enum.Parse(j, "EndB"), 1, 1));   // one point at the extended end
            Assert.Equal(new[] { -1.0 }, Points(true, 1, 0, Enum.Parse(j, "Start"), 1, 1));
        }

        [Fact]
        public void HostTypeNames_TranslateBothWays()
        {
            // Six host types, each turned into its label and back through the two overloads that
            // Call tells apart by argument type.
            foreach (HostType h in new[] { HostType.LocationPoint, HostType.Line, HostType.Ceiling, HostType.Wall, HostType.Face, HostType.AreaPlan })
            {
                var label = (string)Call(typeof(ElementInserRules), "TranslateHostTypeName", h);
                Assert.Equal(h, (HostType)Call(typeof(ElementInserRules), "TranslateHostTypeName", label));
            }
            // The label is spaced words, here Location Point.
            Assert.Equal("Location Point", (string)Call(typeof(ElementInserRules), "TranslateHostTypeName", HostType.LocationPoint));
        }

        [Fact]
        public void Check4RotateZ1_OnlyForAnInstanceFacingUpOrAlongTheElementsSlope()
        {
            var m = new Model();
            var rules = new ElementInserRules(m.UiApp, Related(), Rules());
            FamilyInstance wallSocket = null, up = null;
            m.Do(() =>
            {
                var s = m.Symbol("Socket", "S", BuiltInCategory.OST_GenericModel);
                // Placed at a point with no face: not facing up.
                wallSocket = m.Doc.Create.NewFamilyInstance(new XYZ(1, 1, 1), s, m.Level, StructuralType.NonStructural);
                // A unit square in the plane z 0, so an instance placed on it faces up.
                var box = new PlanarFace(new List<CurveLoop> { CurveLoop.Create(new List<Curve> { Line.CreateBound(XYZ.Zero, XYZ.BasisX), Line.CreateBound(XYZ.BasisX, new XYZ(1, 1, 0)), Line.CreateBound(new XYZ(1, 1, 0), XYZ.BasisY), Line.CreateBound(XYZ.BasisY, XYZ.Zero) }) });
                up = m.Doc.Create.NewFamilyInstance(box, new XYZ(0.5, 0.5, 0), XYZ.BasisX, s);
            });
            Assert.False(rules.Check4RotateZ1(wallSocket, m.South));
            Assert.True(rules.Check4RotateZ1(up, m.South));
        }

        [Fact]
        public void MakeFraction_ReducesToTheLargestDenominator_AndCarriesAWholeOne()
        {
            // With no denominator given, 0.375 becomes 3/8 in lowest terms, shown after the whole
            // part and two spaces.
            Assert.Equal("2  3/8", UtilitiesVB1.MakeFraction(2.375));
            // From a string, with 64ths and the true flag, the parts are joined by a hyphen
            // instead.
            Assert.Equal("2-3/8", UtilitiesVB1.MakeFraction("2.375", 64, true));
            // With eighths, 0.52 × 8 = 4.16 rounds to 4/8, reduced to 1/2.
            Assert.Equal("1  1/2", UtilitiesVB1.MakeFraction(1.52, 8));
            Assert.Equal("-1  1/4", UtilitiesVB1.MakeFraction(-1.25));
            // The sign stays even when the whole part is 0.
            Assert.Equal("-0  1/2", UtilitiesVB1.MakeFraction(-0.5));
            // 4.001's fraction rounds to nothing, and 2.999's rounds up to a whole that is carried
            // into 3.
            Assert.Equal("4", UtilitiesVB1.MakeFraction(4.001));
            Assert.Equal("3", UtilitiesVB1.MakeFraction(2.999));
            // Text that is no number gives null.
            Assert.Null(UtilitiesVB1.MakeFraction("two"));
        }

        // ---- screens and utilities ----

        [Fact]
        public void RuleParameterGrid_HidesLayoutRows_AndAnEditReachesItsController_AndTheSet()
        {
            // Five parameters in grid-row order, so rows 1 and 2 below are Group and
            // ConnectionType.
            var set = new RuleParameterSet
            {
                RuleParameters = new List<RuleParameter>
                {
                    new RuleParameter { Name = "Elevation", Caption = "Elevation", ValueString = "1200" },
                    new RuleParameter { Name = "Group", Caption = "Group", ValueString = "True", DataTypeName = "System.Boolean" },
                    new RuleParameter { Name = "ConnectionType", Caption = "Connection", ValueString = "V", KeyValues = new List<RuleParameterKeyValue> { new RuleParameterKeyValue("H", "Horizontal"), new RuleParameterKeyValue("V", "Vertical") }, ManualyAdded = true },
                    new RuleParameter { Name = "ConnectionDirection", Caption = "Direction", ValueString = "Left" },
                    new RuleParameter { Name = "Secret", Caption = "Secret", ValueString = "x", Hidden = true },
                }
            };
            var asm = typeof(UtilitiesVB).Assembly;
            // Controller and control are built by reflection, with non-public constructors
            // allowed.
            var controller = Activator.CreateInstance(asm.GetType("MilaTix.Revit.Extentions.VB.InsertElementsControler"), true);
            using (var form = new Form())
            {
                var control = (UserControl)Activator.CreateInstance(asm.GetType("MilaTix.Revit.Extentions.VB.UserControlRuleParameters"), true);
                form.Controls.Add(control);
                form.Show();
                Call(control, "Init", set, controller, null, true, false);
                var grid = Priv.Get<DataGridView>(control, "dgData");
                bool Visible(string name) => grid.Rows.Cast<DataGridViewRow>().Single(r => ((RuleParameter)r.Cells["RuleParameter"].Value).Name == name).Visible;

                Assert.True(Visible("Elevation"));
                // Group is hidden although it is a plain boolean row; Secret by its Hidden flag.
                Assert.False(Visible("Group"));
                Assert.False(Visible("Secret"));
                Assert.False(Visible("ConnectionDirection"));     // a vertical connection has no direction
                // A boolean value gets a check box cell, a parameter with key values a combo box.
                Assert.IsType<DataGridViewCheckBoxCell>(grid.Rows[1].Cells["Value"]);
                Assert.IsType<DataGridViewComboBoxCell>(grid.Rows[2].Cells["Value"]);

                // Setting the key H shows ConnectionDirection at once, where V hid it.
                grid.Rows[2].Cells["Value"].Value = "H";   // the pick list keeps the key, shows "Horizontal"
                Assert.True(Visible("ConnectionDirection"));
                grid.Rows[0].Cells["Value"].Value = "900";
                // RefreshParameterSet then writes the edited grid values back into the set.
                Call(control, "RefreshParameterSet");
                Assert.Equal("H", set.GetValueString("ConnectionType"));
                Assert.Equal("900", set.GetValueString("Elevation"));
                form.Close();
            }
        }

        [Fact]
        public void LegendDialog_ShowsTheCounts_ChangesTheFamilyItemsView_AndTellsWhichButtonClosedIt()
        {
            var m = new Model();
            Element legendItem = null;
            m.Do(() =>
            {
                legendItem = m.Doc.AddElement(new FamilyInstance { Name = "legend item", Category = Category.GetCategory(m.Doc, BuiltInCategory.OST_GenericModel) });
                // The legend item points at the window type and shows it in component view -7.
                legendItem.AddParameter("Component", StorageType.ElementId, m.WindowType.Id, BuiltInParameter.LEGEND_COMPONENT);
                legendItem.AddParameter("Component View", StorageType.Integer, -7, BuiltInParameter.LEGEND_COMPONENT_VIEW);
            });
            var asm = typeof(UtilitiesVB).Assembly;
            var core = Activator.CreateInstance(asm.GetType("MilaTix.Revit.Extentions.VB.AnalyzeQuantities"), m.UiApp);
            var block = Activator.CreateInstance(asm.GetType("MilaTix.Revit.Extentions.VB.zaltezaBidLegendBlock"), true);
            var family = Priv.Get<object>(block, "Family");
            // The family part of the block holds the legend item as selected.
            Priv.Get<List<ElementId>>(family, "Selected").Add(legendItem.Id);
            var formType = asm.GetType("MilaTix.Revit.Extentions.VB.FormArrayLevelDataTable");
            string exit = null;
            bool familyRightEnabled = true;
            using (var t = new Transaction(m.Doc, "legend"))
            {
                t.Start();
                // Built through its non-public constructor inside an open transaction, since the
                // dialog changes a parameter of the legend item; the last argument, 12, is the
                // count shown in labelElementCountV.
                var form = (Form)Activator.CreateInstance(formType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { core, "Legend", block, 3, 5, 12 }, null);
                Assert.Equal("12", Priv.Get<Label>(form, "labelElementCountV").Text);
                // The combo box starts on the legend item's own view value.
                Assert.Equal(-7, Priv.Get<ComboBox>(form, "comboBoxLegenComponentViews").SelectedValue);
                // While the dialog is open the callback records whether the family-right button is
                // enabled, switches the view to -8 and clicks the grouping-left button, which
                // closes the dialog.
                using (var d = DialogCloser.Start(f =>
                {
                    if (f != form) return false;
                    familyRightEnabled = Priv.Get<Button>(f, "buttonFamilyRight").Enabled;
                    Priv.Get<ComboBox>(f, "comboBoxLegenComponentViews").SelectedValue = -8;
                    Priv.Get<Button>(f, "buttonGroupingLeft").PerformClick();
                    return true;
                }))
                    form.ShowDialog();
                // ExitCode names the button that closed it: HorizontalGrouping for grouping left.
                exit = Priv.Get<string>(form, "ExitCode");
                t.Commit();
            }
            Assert.Equal("HorizontalGrouping", exit);
            Assert.False(familyRightEnabled);   // the family part is selected already
            // The view chosen in the dialog reaches the legend item's parameter.
            Assert.Equal(-8, legendItem.get_Parameter(BuiltInParameter.LEGEND_COMPONENT_VIEW).AsInteger());
        }

        [Fact]
        public void MessageBoxes_ShowTheLocalizedText_AndYesNoAnswers()
        {
            var boxes = new MessageBoxTexts();
            using (var d = DialogCloser.Start(f =>
            {
                boxes.Handler(f);
                // Searches the box's controls one level deep for a button labelled Yes, ignoring
                // the & accelerator mark.
                var yes = f.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                // A box without Yes, like the plain text box, makes the handler return false and
                // is left to the closer.
                if (yes == null) return false;
                yes.PerformClick();
                return true;
            }))
            {
                UtilitiesVB.ShowText("Placed 2 radiators");
                Assert.Equal(DialogResult.Yes, UtilitiesVB.ShowMessageYesNo("messageAsk", new string[0]));
                // Texts are recorded in the order the boxes appeared.
                Assert.Equal(new[] { "Placed 2 radiators", "messageAsk" }, boxes.Texts);
            }
        }

        [Fact]
        public void SetCaptions_TakesEachFieldsLocalizedCaption()
        {
            var filter = new MilaTix.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter();
            filter.Fields.Add(new MilaTix.Revit.Extentions.Common.Controls.DataSerializations.Field { Caption = "old", mlCode = "labelValue" });
            // Passed by ref; each field's caption is replaced by the localized string for its
            // mlCode.
            UtilitiesVB.SetCaptions(ref filter);
            Assert.Equal(Ac.Mui.Localization.GetString("labelValue"), filter.Fields[0].Caption);
        }
    }
}
