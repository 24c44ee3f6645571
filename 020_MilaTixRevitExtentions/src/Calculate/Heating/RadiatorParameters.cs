using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.Calculate.Heating
{
    /// <summary>
    /// The heating data of radiators under windows: the power each window's room needs (its design heating load
    /// shared by its windows by their widths), the radiator type chosen for it, the water flow and pressure drops.
    /// </summary>
    public class RadiatorParameters
    {
        public const string FactorTC_ParameterName = "FactorTC";
        public const string Flow_ParameterName = "Flow";
        public const string PressureDropR_ParameterName = "Pressure Drop Radiator";
        public const string PressureDropV_ParameterName = "Pressure Drop Valve";
        public const string Power_ParameterName = "Power";
        public const string RoomPower_ParameterName = "Design Heating Load";
        public const string RoomTemperature_ParameterName = "Room Temperature";
        /// <summary>Specific heat of water, Wh/(kg·K): a flow of 1 kg/h cooled by 1 K gives 1.163 W.</summary>
        public const double WaterHeat = 1.163;
        /// <summary>Supply and return temperatures (°C) the radiators' rated powers are given for.</summary>
        public const double SupplyTemperature = 75, ReturnTemperature = 65, RatedRoomTemperature = 20;

        private readonly Document _document;
        private readonly FamilyInstance _radiator;

        public RadiatorParameters(Document document) { _document = document; }

        public RadiatorParameters(FamilyInstance radiator, bool readTypeData) : this(radiator.Document) { _radiator = radiator; }

        public List<DocumentInfo> LinkedDocumentInformationData { get; set; }
        public object InsertedRadiatorDataPersistenceData { get; set; }
        /// <summary>The narrowest radiator allowed, as a share of its window's width.</summary>
        public double MinimalRadiatorWidthPercent { get; set; } = 0.5;

        /// <summary>A window to place a radiator under, once.</summary>
        public static void AddWindow(ref List<Element> windows, FamilyInstance window)
        {
            if (window != null && !windows.Any(w => w.UniqueId == window.UniqueId)) windows.Add(window);
        }

        /// <summary>
        /// For each window: the power it needs, the temperature factor of its room, the radiator already placed
        /// under it (by the kept record) and the radiator type. With chooseBySize, the type is the symbol's family's
        /// type at least MinimalRadiatorWidthPercent and at most 100% of the window's width (the longest, or with
        /// chooseByPower the shortest whose corrected power covers the need); else, and when none fits, the symbol.
        /// </summary>
        public List<InserRadiatorData> GetData(FamilySymbol symbol, List<Element> windows, bool chooseBySize, bool chooseByPower)
        {
            var result = new List<InserRadiatorData>();
            var rooms = windows.OfType<FamilyInstance>().ToDictionary(w => w.UniqueId, w => ElementInfoCS.GetSpatialElement(w, false));
            var family = symbol.Family;
            var types = family == null ? new List<FamilySymbol> { symbol } : ElementInfoUtils.Symbols(family).ToList();
            foreach (var window in windows.OfType<FamilyInstance>())
            {
                var room = rooms[window.UniqueId];
                double width = Width(window);
                double roomWidth = rooms.Where(r => r.Value != null && room != null && r.Value.Id == room.Id)
                    .Sum(r => Width((FamilyInstance)windows.First(w => w.UniqueId == r.Key)));
                double roomPower = room?.LookupParameter(RoomPower_ParameterName)?.AsDouble() ?? 0;
                double need = roomWidth > 0 ? roomPower * width / roomWidth : roomPower;
                double factor = FactorTC(room);
                var chosen = symbol;
                if (chooseBySize)
                {
                    var fitting = types.Where(t => Length(t) >= MinimalRadiatorWidthPercent * width - 1e-9 && Length(t) <= width + 1e-9).ToList();
                    var pick = chooseByPower
                        ? fitting.Where(t => Power(t) * factor >= need).OrderBy(Length).FirstOrDefault() ?? fitting.OrderByDescending(t => Power(t)).FirstOrDefault()
                        : fitting.OrderByDescending(Length).FirstOrDefault();
                    chosen = pick ?? symbol;
                }
                result.Add(new InserRadiatorData
                {
                    RelatedElement = window,
                    FamilySymbol = chosen,
                    FoundRadiatorUid = FoundRadiator(window),
                    RecalculatedPower = need,
                    FactorTC = factor,
                });
            }
            return result;
        }

        /// <summary>Records the radiator as the one under the window.</summary>
        public void AddInsertedRadiatorData(FamilyInstance radiator, Element window, object data)
        {
            if (InsertedRadiatorDataPersistenceData is InsertedRadiatorDataPersistence persistence && radiator != null && window != null)
                persistence.Items[window.UniqueId] = radiator.UniqueId;
        }

        /// <summary>The water flow (l/h) that carries the power (W) with the rated temperature drop.</summary>
        public double GetFlow(double power) => power / (WaterHeat * (SupplyTemperature - ReturnTemperature));

        /// <summary>The radiator's pressure drop (Pa) at the flow (l/h), by its type's "Kv R" (m³/h at 1 bar; 1 when it has none).</summary>
        public double GetPressureDropR(double flow) => PressureDrop(flow, "Kv R");

        /// <summary>The valve's pressure drop (Pa) at the flow (l/h), by its type's "Kv V".</summary>
        public double GetPressureDropV(double flow) => PressureDrop(flow, "Kv V");

        private double PressureDrop(double flow, string kvName)
        {
            double kv = _radiator == null ? 1 : ParameterUtilsAc.GetParameter(_radiator, kvName)?.AsDouble() ?? 1;
            if (kv <= 0) kv = 1;
            return 1e5 * Math.Pow(flow / 1000 / kv, 2);
        }

        /// <summary>
        /// How much of its rated power a radiator gives in the room: (mean water temperature − room temperature) over
        /// the rated difference, to the power 1.3; 1 for a room at the rated temperature or without one.
        /// </summary>
        private static double FactorTC(SpatialElement room)
        {
            var p = room?.LookupParameter(RoomTemperature_ParameterName);
            if (p == null) return 1;
            double mean = (SupplyTemperature + ReturnTemperature) / 2;
            return Math.Pow((mean - p.AsDouble()) / (mean - RatedRoomTemperature), 1.3);
        }

        private string FoundRadiator(Element window)
        {
            if (!(InsertedRadiatorDataPersistenceData is InsertedRadiatorDataPersistence persistence)) return null;
            if (!persistence.Items.TryGetValue(window.UniqueId, out var uid)) return null;
            return _document.GetElement(uid) != null ? uid : null;
        }

        private static double Width(FamilyInstance window) => ParameterUtilsAc.GetParameter(window, "Width")?.AsDouble() ?? 0;
        private static double Length(FamilySymbol type) => type.LookupParameter("Length")?.AsDouble() ?? 0;
        private static double Power(FamilySymbol type) => type.LookupParameter(Power_ParameterName)?.AsDouble() ?? 0;

        /// <summary>One window's radiator: the window, the type, the radiator already under it, the power needed, the temperature factor.</summary>
        public class InserRadiatorData
        {
            public Element RelatedElement;
            public ElementType FamilySymbol;
            public string FoundRadiatorUid;
            public double RecalculatedPower;
            public double FactorTC;
        }
    }
}
