/*
 * Keeps a list that pairs a Revit element with an element inserted for it. Pairs are added through
 * AddItem and removed by matching the inserted element's UniqueId.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MilaTix.ElementExtentions.StorageClasses
{
    public class InsertedElementData
    {
        /// <summary>
        /// Public and assignable, so it can be null; the single-item AddItem recreates it when
        /// needed.
        /// </summary>
        public List<InsertedElementDataItem> Items;

        public InsertedElementData()
        {
            Items = new List<InsertedElementDataItem>();
        }

        /// <summary>
        /// Builds the pair, appends it through the other overload and returns that same instance.
        /// </summary>
        public InsertedElementDataItem AddItem(Element RelatedElement, Element InsertedElement)
        {
            var item = new InsertedElementDataItem();
            item.RelatedElement = RelatedElement;
            item.InsertedElement = InsertedElement;
            AddItem(item);
            return item;
        }
        public void AddItem(InsertedElementDataItem item)
        {
            if (Items == null)
            {
                Items = new List<InsertedElementDataItem>();
            }
            Items.Add(item);
        }

        public void Delete(Element Inserted)
        {
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    // Elements match by UniqueId string rather than by reference, and only the
                    // first match is removed.
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        Items.Remove(item);
                        // Returning right after Remove stops the foreach before its next step,
                        // which would otherwise throw because the list was modified.
                        return;
                    }
                }
            }
        }

    }
}
