/*
 * Holds a named set of check items for one service type and waste type, and reports its mandatory
 * items that are still unchecked. Json.NET serializes the fields rather than the properties, so
 * the items travel through m_items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RMSLib.AppData.Checklist
{
    [Serializable]
    [JsonObject(MemberSerialization.Fields)]
    public class CheckItemGroup
    {
        public String Id { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public String ServiceType { get; set; }
        public String WasteType { get; set; }
        List<CheckItem> m_items = null;
        public List<CheckItem> Items
        {
            get
            {
                // Created on first access, so Items never returns null, even when m_items was left
                // null.
                if (m_items == null)
                {
                    m_items = new List<CheckItem>();
                }

                return m_items;
            }
            
        }

        public ValidationResult VerifyMandatoryItems(List<CheckItemGroup> checklist)
        {
            var result = new ValidationResult();

            int errorCount = 0;
            foreach (var item in Items)
            {
                if (item.IsMandatory && item.IsChecked == false)
                {
                    result.Add(ValidationResultType.Error, item.Id, item.Label);
                    // The cap is tested after the error is added and before it is counted, so up
                    // to seven items are reported: the seventh finds errorCount at 6, is added,
                    // and then "..." ends the list.
                    if (errorCount > 5)
                    {
                        result.Add(ValidationResultType.Error, string.Empty, "...");
                        break;
                    }
                    errorCount++;
                }

            }

            return result;
        }


        public CheckItemGroup()
        {
        }
    }
}
