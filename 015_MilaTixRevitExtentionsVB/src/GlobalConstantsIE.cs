/*
 * Collects the file names, parameter names, rule keys and switches that other code reads, in one
 * class with no behaviour of its own. The const members are fixed at compile time. The three
 * static fields can be reassigned at run time, and every caller in the process sees the same
 * values.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace MilaTix.Revit.Extentions.VB
{
    public class GlobalConstantsIE
    {
        internal const string RulesConfigurationChangesVersion = "1.1";
        internal const string RulesConfigurationFileName = "_RulesConfiguration.xml";
        internal const string RulesConfigurationChangesFileName = "_RulesConfigurationChanges.xml";

        internal const string ElementGroupingRoomNumber = "RoomNumber";
        internal const string RoomPowerParameterName = "Design Heating Load";
        internal const string ElementTypePowerParameterName = "Power";
        internal const string HostID = "HostID";

        internal const string BeamDetailType = "Beam Detail Type";
        internal const string H3 = "H3";
        internal const string ColumnDetailType = "Column Detail Type";
        internal const string DistanceTo_ParameterName = "Distance To";
        internal const string ConnectionRotation_ParameterName = "Connection Rotation";

        /// <summary>
        /// This is the only public const. C# copies a const value into each assembly that
        /// references it, so changing this string means recompiling those assemblies as well.
        /// </summary>
        public const string ConnectionType_RuleParameterName = "ConnectionType";
        internal const string ConnectionType_V_RuleParameterName = "V";
        internal const string ConnectionType_H_RuleParameterName = "H";

        internal const string ConnectionDirection_RuleParameterName = "ConnectionDirection";
        internal const string Connect2Category_RuleParameterName = "Connect2Category";

        internal const string IntersectionCategory_RuleParameterName = "IntersectionCategory";
        internal const string IntersectionFamilyType_RuleParameterName = "IntersectionFamilyType";
        internal const string IntersectionMaxDistance_RuleParameterName = "IntersectionMaxDistance";
        internal const bool AllowVerticalElementsInHorizontalFaceInsert = true;
        internal const bool AllowVerticalElementsInSplit = true;



        internal const string Rule_FieldName = "Rule";

        /// <summary>
        /// This field is static and not readonly, so any assignment changes the value for all
        /// readers.
        /// </summary>
        internal static bool ShowAdditionalParameters = true;

        internal static bool IsSmartHangers = false;

        /// <summary>
        /// Both the list reference and its contents can change, so any caller can reorder, add or
        /// remove entries for everyone. The "ConnectionType" entry repeats the value of
        /// ConnectionType_RuleParameterName as a literal, so renaming only one of them makes the
        /// two disagree.
        /// </summary>
        internal static List<string> SmartHangersRulesOrder =
            new List<string>
            {
                "LayoutRule",
                "LayoutRuleValue",
                "Justification",
                "SEExtension",
                "SEExtensionOption",
                "Offset",
                "ConnectionType",
                "ConnectionDirection",
                "Connect2Category",
                "IntersectionCategory",
                "IntersectionFamilyType"

            };

    }
}
