/*
 * Declares options for which elements to collect, with or without nested ones, and whether a
 * parameter is instance, type or system.
 */
using System;

using System.Runtime.CompilerServices;

namespace MilaTix.Revit.Extentions.VB
{
    namespace PelreLiaSerialization
    {
        public enum CollectElementsType
        {
            None = 0,
            OnlyWoNested,
            OnlyWithNested,
            All
        }

        public enum ParameterType
        {
            Instance = 1,
            Type = 2,
            System = 3,
        }
    }
}
