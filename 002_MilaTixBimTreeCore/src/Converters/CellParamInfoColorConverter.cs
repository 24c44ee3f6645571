/*
 * Picks the background brush for a parameter cell in a data grid, as a multi-value converter whose
 * bound values are read through the CellParamInfoConverterExtensions helpers. Convert settles the
 * cell through a chain of checks: no parameter gives transparent, a grouping parameter gives the
 * grouping brush, and an element that is missing or not valid for the parameter gives transparent.
 * Otherwise the color comes from the parameter's source, or from the parameter that an alternative
 * parameter resolves to. GetParameterSourceColorBrush holds the source-to-brush mapping, and
 * GetParametersColors reuses it to build a legend, so the legend matches the cells as long as both
 * go through that method.
 */
using MilaTix.BimCore.Models.BimElement;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.Wpf.Controls;
using MilaTix.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;
using MilaTix.Wpf.Styles;
using MilaTix.BimCore.Enums;
using MilaTix.BimCore.Enumerations;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using System.Windows;

namespace MilaTix.BimTreeCore.Converters
{
    public class CellParamInfoColorConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// When false, the element lookup, the validity test and the alternative-parameter redirect
        /// are all skipped. The cell then takes the color of its own parameter's source even if no
        /// element is bound.
        /// </summary>
        public bool CheckForBimElement { get; set; } = true;
        /// <summary>
        /// When false, grouping parameters get no special brush and fall through to the element and
        /// source checks like any other parameter.
        /// </summary>
        public bool CheckForGrouping { get; set; } = true;
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {                
                // The helpers index values[0] and values[1] directly. Too few bound values throws
                // here, and the catch below turns that into the transparent brush.
                var paramInfoViewModel = values.TryToGetParamInfoViewModel();
                // if ParamInfoViewModel is null -> return transparent color
                if (paramInfoViewModel == null)
                {
                    return SharedResources.GetResource(ThemeResourceKey.Grid_TransparentColor);
                }
                //if ParamInfo is GroupingParameter -> return grouping parameter color
                if (CheckForGrouping && paramInfoViewModel.Pi.DisplayGroup == DisplayGroupType.GroupingParameter)
                {
                    return SharedResources.GetResource(ThemeResourceKey.Grid_GroupingParameter);
                }
                // Element checks run after the grouping check, so a grouping parameter is colored
                // even on a row with no element.
                if (CheckForBimElement)
                {
                    // if ParamInfo is not valid for Element - > return transparent color
                    var element = values.TryToGetIBimElement();
                    if (element == null)
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_TransparentColor);
                    }
                    // A parameter that does not apply to this row's element shows as an empty,
                    // uncolored cell rather than in its source color.
                    if (!paramInfoViewModel.Pi.IsValidForElement(element))
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_TransparentColor);
                    }
                    //if IAlternativeParamInfo -> return color of the parameter it points to
                    if (paramInfoViewModel.Pi is IAlternativeParamInfo a)
                    {
                       return ColorByParamInfo(a.GetParameter(element));
                    }
                }

                //if ParamInfo Source -> return source's color
                return ColorByParamInfo(paramInfoViewModel.Pi);
            }
            catch
            {
                // Any exception thrown while resolving the cell ends as the transparent brush, so
                // the binding always receives a value.
                return SharedResources.GetResource(ThemeResourceKey.Grid_TransparentColor);
            }
        }

        /// <summary>
        /// Returns the immutable brush for instance parameters that cannot be edited, and the
        /// source brush for everything else.
        /// </summary>
        private object ColorByParamInfo(IParamInfo pI)
        {
            try
            {
                // The immutable check applies only to Instance and InstanceDerived sources. For
                // example, a Type parameter stored as an ElementId still gets the type brush.
                if (pI.Source == ParameterSource.Instance || pI.Source == ParameterSource.InstanceDerived)
                {
                    // These are the same tests ColumnFactoryRulesEngine uses to make a column
                    // read-only, so the immutable brush marks cells the grid will not let the user
                    // edit. If pI does not implement IParamInfoFilter, the cast throws and the
                    // catch returns transparent.
                    if (((IParamInfoFilter)pI).BiP == Autodesk.Revit.DB.BuiltInParameter.ID_PARAM || pI.ParamStorageType == Autodesk.Revit.DB.StorageType.ElementId || pI.ValueType == ParameterValueType.CalculatedField)
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ImutableParameter);
                    }
                }
                return GetParameterSourceColorBrush(pI.Source);

            }
            catch
            {
                return SharedResources.GetResource(ThemeResourceKey.Grid_TransparentColor);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returning itself lets the converter be written inline in XAML as a markup extension,
        /// with CheckForBimElement and CheckForGrouping set as attributes on each use.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
        /// <summary>
        /// Maps related sources onto one brush: derived and family variants share the brush of
        /// their base kind. For example, TypeSharedDerived and ProjectSharedFamily both give the
        /// type-shared brush, and ProjectShared gives the plain type brush.
        /// </summary>
        public static object GetParameterSourceColorBrush(ParameterSource source)
        {
            switch (source)
            {
                case ParameterSource.Calculated:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_CalculatedWithTransaction);
                    }
                case ParameterSource.Custom:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_CustomWithTransaction);
                    }
                case ParameterSource.ProjectShared:
                case ParameterSource.Type:
                case ParameterSource.TypeDerived:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_TypeWithTransaction);
                    }
                case ParameterSource.ProjectSharedFamily:
                case ParameterSource.TypeShared:
                case ParameterSource.TypeSharedDerived:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_TypeSharedWithTransaction);
                    }
                case ParameterSource.GlobalFamily:
                case ParameterSource.Global:
                case ParameterSource.GlobalDerived:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_GlobalWithTransaction);
                    }
                case ParameterSource.GlobalSharedFamily:
                case ParameterSource.GlobalShared:
                case ParameterSource.GlobalSharedDerived:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_GlobalSharedWithTransaction);
                    }
                case ParameterSource.PairedParameter:
                case ParameterSource.InstanceShared:
                case ParameterSource.InstanceSharedDerived:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_InstanceSharedWithTransaction);
                    }
                // BuiltIn, and any source not listed above, falls to the instance brush.
                case ParameterSource.BuiltIn:
                case ParameterSource.Instance:
                case ParameterSource.InstanceDerived:
                default:
                    {
                        return SharedResources.GetResource(ThemeResourceKey.Grid_ParameterSource_InstanceWithTransaction);
                    }
            }
        }
        /// <summary>
        /// Builds a fresh legend list on each call, in a fixed order: grouping, calculated, type,
        /// instance, type shared, instance shared, and no parameter. The brushes are read through
        /// the same methods the cells use. Only the grouping entry gets a border of thickness one.
        /// Each brush is taken with an "as" cast, so a resource that is not a SolidColorBrush
        /// leaves that entry's ColorBrush null.
        /// </summary>
        public static List<Ac.CutOpening.UI.ViewModels.ColorLegend> GetParametersColors()
        {
            return new List<Ac.CutOpening.UI.ViewModels.ColorLegend>()
                {
                    new Ac.CutOpening.UI.ViewModels.ColorLegend(){ Name = Localization.GetString("globalCaptionGroupingParameter", "Grouping Parameter"),
                        ColorBrush = SharedResources.GetResource(ThemeResourceKey.Grid_GroupingParameter) as System.Windows.Media.SolidColorBrush,
                        BorderThickness = new Thickness(1)
                    },
                    new Ac.CutOpening.UI.ViewModels.ColorLegend()
                    {
                         ColorBrush = CellParamInfoColorConverter.GetParameterSourceColorBrush(ParameterSource.Calculated) as System.Windows.Media.SolidColorBrush,
                         Name = Localization.GetString("globalCaptionCalculated", "Calculated")
                    },
                    new Ac.CutOpening.UI.ViewModels.ColorLegend()
                    {
                        ColorBrush = CellParamInfoColorConverter.GetParameterSourceColorBrush(ParameterSource.Type) as System.Windows.Media.SolidColorBrush,
                        Name = Localization.GetString("globalCaptionType", "Type")
                    },
                    new Ac.CutOpening.UI.ViewModels.ColorLegend()
                    {
                        ColorBrush = CellParamInfoColorConverter.GetParameterSourceColorBrush(ParameterSource.Instance) as System.Windows.Media.SolidColorBrush,
                        Name = Localization.GetString("globalCaptionInstance", "Instance")
                    },
                    new Ac.CutOpening.UI.ViewModels.ColorLegend()
                    {
                        ColorBrush = CellParamInfoColorConverter.GetParameterSourceColorBrush(ParameterSource.TypeShared) as System.Windows.Media.SolidColorBrush,
                        Name = Localization.GetString("globalCaptionTypeShared", "Type Shared")
                    },
                    new Ac.CutOpening.UI.ViewModels.ColorLegend()
                    {
                        ColorBrush = CellParamInfoColorConverter.GetParameterSourceColorBrush(ParameterSource.InstanceShared) as System.Windows.Media.SolidColorBrush,
                        Name = Localization.GetString("globalCaptionInstanceShared", "Instance Shared")
                    },
                    new Ac.CutOpening.UI.ViewModels.ColorLegend()
                    {
                         Name = Localization.GetString("globalCaptionNoParameter", "No Parameter"),
                         ColorBrush = SharedResources.GetResource(ThemeResourceKey.Grid_TransparentColor) as System.Windows.Media.SolidColorBrush,
                    
                    }
                    };
        }
    }
}
