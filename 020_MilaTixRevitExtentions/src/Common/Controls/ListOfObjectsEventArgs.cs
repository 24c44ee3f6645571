/*
 * Event data that keeps the given list itself as Objects.
 */
using System;
using System.Collections.Generic;

namespace MilaTix.Revit.Extentions.Common.Controls
{
    public class ListOfObjectsEventArgs : EventArgs
    {
        public List<object> Objects;

        public ListOfObjectsEventArgs(List<object> objects)
        {
            Objects = objects;
        }
    }
}
