/*
 * Builds placeholder parameter entries with localized captions, each tagged with one of three
 * fixed identifier strings: a by-configuration choice, a create-new-shared-parameter item, and a
 * read-only integer sort mark number. The string extension checks recognise these entries by
 * comparing a Uid against the same fields, so the constructors and the checks stay consistent only
 * while both use these fields.
 */
using MilaTix.BimCore.Enums;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
	/// <summary>
	/// additional calculated parameter data extensions.
	/// </summary>
	public static class AdditionalCalculatedParamInfoUtils
	{
		/// <summary>
		/// Identifier the configiration creation param.
		/// </summary>
		public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";

		/// <summary>
		/// Predefined parameter identifier, which create shared parameter.
		/// </summary>
		public static string CreateSharedParamGuid = "9F2B2CB6-2F4E-4915-B0DB-F47B31083911";

		/// <summary>
		/// The Sort Mark sequence number parmaeter Guid.
		/// </summary>
		public static string CalculatedSortMarkParamGuid = "954C61B0-1066-4FE2-89EE-4832D32C8857";
		public static ParamInfo ConstructByConfigurationParamInfo()
		{
			return new ParamInfo(ByConfigParamGuid,
				TranslationUtilities.GetText("globalCaptionParameterByConfiguration", "<Select Predefined Configuration with Parameter>"));
		}
		public static ParamInfo ConstructCreateSharedParamParamInfo()
		{
			return new ParamInfo(CreateSharedParamGuid,
				TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"));
		} 
		/// <summary>
		/// Same identifier and caption as the ParamInfo version, but in the element-level
		/// ParameterInfo type, marked Virtual and given StorageType.None.
		/// </summary>
		public static ElementExtentions.ParameterInfo ConstructCreateSharedParamParameterInfo()
		{
			return new ElementExtentions.ParameterInfo(TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"), StorageType.None)
			{
				Virtual = true,
				Uid = CreateSharedParamGuid
			};
		} 

		/// <summary>
		/// Unlike the two placeholders, this entry sets a source, an integer storage type and a
		/// read-only flag.
		/// </summary>
		public static ParamInfo ConstructSortMarkNumberParameterData()
		{
			return new ParamInfo()
			{
				Uid = CalculatedSortMarkParamGuid,
				Name = TranslationUtilities.GetText("globalCaptionSortMarkNumber", "Sort Mark Number"),
				Source = ParameterSource.ServiceData,
				ParamStorageType = StorageType.Integer,
				IsReadOnly = true
			};
		}

		/// <summary>
		/// The == comparison is ordinal and case-sensitive, so a lower-case copy of the identifier
		/// or a null uid returns false.
		/// </summary>
		public static bool IsByConfigParam(this string uid)
		{
			return uid == ByConfigParamGuid;
		}

		public static bool IsCreateSharedParamGuid(this string uid)
		{
			return uid == CreateSharedParamGuid;
		}

		public static bool IsCalculatedSortMarkParamGuid(this string uid)
		{
			return uid == CalculatedSortMarkParamGuid;
		}
	}
}
