/*
 * Supplies the single built-in default configuration for the BIM tree. It groups by family name
 * and then type name, and shows Mark and Comments as columns. Each parameter is identified by a
 * string of the form "{parameter name}-{source}--1-{numeric parameter id}", which
 * ParamInfoUidDto.Create receives.
 */
using Autodesk.Revit.DB;
using MilaTix.BimCore.Enums;
using MilaTix.BimCore.Models.Parameters;
using MilaTix.Repository.Data.Factory.Interfaces;
using System;
using System.Collections.Generic;

namespace MilaTix.BimTreeCore.Persistance
{
    public class DefaultBimTreeSettingsFactory : IFactory<List<BimTreeSettings>>
    {
        public List<BuiltInCategory> Bics { get; set; }

        public DefaultBimTreeSettingsFactory(List<BuiltInCategory> bics)
        {
            Bics = bics;
        }

        public List<BimTreeSettings> Construct()
        {
            List<BimTreeSettings> result = new List<BimTreeSettings>();
            BimTreeSettings settings = new BimTreeSettings();
            settings.ConfigurationName = "Default Configuration";
            // The name and GUID are constants, so every call to Construct yields a default with
            // the same identity.
            settings.GUID = "0EC90590-6D95-4331-9497-B92743FE3FC9";
            AddDefaultCommon(settings);
            result.Add(settings);

            return result;
        }

        private void AddDefaultCommon(BimTreeSettings settings)
        {
            // Interpolating {-1} writes "-1", giving for example
            // "SYMBOL_FAMILY_NAME_PARAM-Type--1-" followed by the enum's numeric value. Grouping
            // order follows insertion order: family name first, then type name.
            settings.GroupingParameterGuids.Add(
                ParamInfoUidDto.Create($"{BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM}-{ParameterSource.Type}-{-1}-{(long)BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM}"));
            settings.GroupingParameterGuids.Add(
                ParamInfoUidDto.Create($"{BuiltInParameter.SYMBOL_NAME_PARAM}-{ParameterSource.Type}-{-1}-{(long)BuiltInParameter.SYMBOL_NAME_PARAM}"));

            // Both column parameters use the Instance source, unlike the Type source of the
            // grouping parameters.
            settings.ColumnParameterGuids.Add(
                ParamInfoUidDto.Create($"{BuiltInParameter.ALL_MODEL_MARK}-{ParameterSource.Instance}-{-1}-{(long)BuiltInParameter.ALL_MODEL_MARK}"));
            settings.ColumnParameterGuids.Add(
                ParamInfoUidDto.Create($"{BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS}-{ParameterSource.Instance}-{-1}-{(long)BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS}"));
        }
    }
}
