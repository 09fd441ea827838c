/*
 * Builds the start-run, end-run and job checklists from tables of dStaticList.DataSet and
 * validates them. Load clears all three lists, then fills the run lists from the "checklistRun"
 * table, sorting rows by their checklist_type, and fills the job list from "checklistGroups" rows
 * joined to "checklistItems" rows by checklist id. CreateCheckItem turns each item row into a
 * CheckItem or ChoiceCheckItem, and VerifyChecklist runs each item's own Validate and folds the
 * failures into one error per group. The lists are created lazily and reused, so calling Load
 * again rebuilds them in place.
 */
using GenLib.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace RMSLib.AppData.Checklist
{
    public class ChecklistManager
    {
        static readonly string LogSource = "ChecklistManager";
        List<CheckItemGroup> m_startRunChecklist = null;
        List<CheckItemGroup> m_endRunChecklist = null;

        

        public List<CheckItemGroup> StartRunChecklist
        {
            get
            {
                if (m_startRunChecklist == null)
                {
                    m_startRunChecklist = new List<CheckItemGroup>();
                }

                return m_startRunChecklist;
            }
        }


        public ValidationResult VerifyStartRunChecklist() { return VerifyChecklist(StartRunChecklist); }


        /// <summary>
        /// The error count is shared across all groups. Each group with failing items yields one
        /// error whose field name is the group name and whose message lists the failing labels.
        /// Validation goes through the virtual Validate, so choice and numeric items apply their
        /// own rules.
        /// </summary>
        public static ValidationResult VerifyChecklist(List<CheckItemGroup> checklist)
        {
            var result = new ValidationResult();

            int errorCount = 0;
            foreach (var group in checklist)
            {
                String errMsg = null;
                String itemListMsg = null;

                foreach (var item in group.Items)
                {
                    var itemResult = item.Validate();
                    if (itemResult.HasError)
                    {
                        // Example: seven failures in one group add six labels, counting up to 6,
                        // and the seventh only appends " ...". With three failures in a first
                        // group and four in a second, the second group lists three labels and then
                        // " ...".
                        if (errorCount > 5)
                        {
                            itemListMsg += " ...";
                            break;
                        }

                        itemListMsg += " * " + item.Label;
                        itemListMsg += Environment.NewLine;
                        errorCount++;

                    }
                }

                if (!string.IsNullOrEmpty(itemListMsg))
                {
                    // errMsg is still null here, and string concatenation treats null as empty, so
                    // this simply formats the group header followed by its list.
                    errMsg += string.Format("--- {0} --- \n{1}\n", group.Name, itemListMsg);
                    result.Add(ValidationResultType.Error, group.Name, errMsg);
                }


                // This outer limit is 5 rather than the inner 6, so a group that brings the count
                // to exactly 5 stops all later groups without adding any " ..." marker.
                if (errorCount >= 5)
                {
                    break;
                }
            }


            return result;
        }


        public List<CheckItemGroup> EndRunChecklist
        {
            get
            {
                if (m_endRunChecklist == null)
                {
                    m_endRunChecklist = new List<CheckItemGroup>();
                }

                return m_endRunChecklist;
            }

        }


        public ValidationResult VerifyEndRunChecklist() { return VerifyChecklist(EndRunChecklist); }


        List<CheckItemGroup> m_checklistGroups = new List<CheckItemGroup>();
        public List<CheckItemGroup> ChecklistGroups
        {
            get
            {
                if (m_checklistGroups == null)
                {
                    m_checklistGroups = new List<CheckItemGroup>();
                }

                return m_checklistGroups;
            }
        }

        /// <summary>
        /// The lists are cleared in place rather than replaced, so a caller holding one of them
        /// sees it emptied and then refilled by Load.
        /// </summary>
        internal void ClearAll() {
            ChecklistGroups.Clear();
            StartRunChecklist.Clear();
            EndRunChecklist.Clear();
        }
            

        public void Load()
        {
            // Without this clear, a second Load would append duplicate groups and items to the
            // existing lists.
            ClearAll();

            this.LoadRunChecklists();

            //Job Check List
            this.LoadJobChecklist();
            
        }

       
        void LoadJobChecklist()
        {
            List<CheckItemGroup> groups = this.ChecklistGroups;

            var tblCheckListGroup = dStaticList.DataSet.Tables["checklistGroups"];
            // A missing or empty group table leaves the job list empty and skips the item table
            // entirely, since items can only attach to groups.
            if (tblCheckListGroup == null || tblCheckListGroup.Rows.Count == 0)
            {
                Logger.Warn(LogSource, "Job check list not found.");
                return;
            }
            
            // Groups built here carry only their id, service type and waste type; no name is read
            // from the row.
            foreach (DataRow row in tblCheckListGroup.Rows)
            {
                var item = CreateCheckItemGroup(row);

                if (item != null)
                {
                    groups.Add(item);
                }
            }
            DataTable tblCheckList = dStaticList.DataSet.Tables["checklistItems"];
            if (tblCheckList == null || tblCheckList.Rows.Count == 0)
            {
                Logger.Warn(LogSource, "Job check list item not found.");
                return;
            }

            foreach (DataRow row in tblCheckList.Rows)
            {
                var item = CreateCheckItem(row);

                if (item != null)
                {
                    // Each item is added to every group with a matching id, so groups with
                    // duplicate ids share the same item instance, and an item whose group id
                    // matches none is dropped. Index is not set on this path and stays 0.
                    foreach (var group in groups)
                    {
                        if (group.Id == item.GroupId)
                        {
                            group.Items.Add(item);
                        }
                    }
                }
            }
        }//end of: LoadJobChecklist

        void LoadRunChecklists()
        {
            DataTable tblCheckList = dStaticList.DataSet.Tables["checklistRun"];
            if (tblCheckList == null || tblCheckList.Rows.Count == 0)
            {
                Logger.Warn(LogSource, "Run check list not found.");
                return;
            }

            foreach (DataRow row in tblCheckList.Rows)
            {
                var item = CreateCheckItem(row);

                if (item != null)
                {
                    // The type text is matched ignoring case; rows of any other checklist_type are
                    // skipped, including an empty one from a table without that column.
                    if (string.Equals(item.GroupType, "Start Run Check List", StringComparison.OrdinalIgnoreCase))
                    {
                        var group=AddCheckItemAndGroupIt(StartRunChecklist, item);
                        // A group takes its name from the item that created it; an empty name
                        // falls back to the list's type text.
                        if (string.IsNullOrEmpty(group.Name))
                        {
                            group.Name = "Start Run Check List";
                        }
                        
                    }
                    else if (string.Equals(item.GroupType, "End Run Check List", StringComparison.OrdinalIgnoreCase))
                    {
                        var group = AddCheckItemAndGroupIt(EndRunChecklist, item);
                        if (string.IsNullOrEmpty(group.Name))
                        {
                            group.Name = "End Run Check List";
                        }                        
                    }
                }
            }

            Logger.Debug(LogSource, "======= START RUN CHECK LIST =====\n");
            Logger.Debug(LogSource, PrintCheckItemGroup(StartRunChecklist));

            Logger.Debug(LogSource, "======= END RUN CHECK LIST =====\n");
            Logger.Debug(LogSource, PrintCheckItemGroup(EndRunChecklist));
        }//end of: LoadRunChecklists

        static string PrintCheckItemGroup(List<CheckItemGroup> groups)
        {
            var sb = new StringBuilder();

            for (int i = 0; i < groups.Count; i++)
            {
                var group = groups[i];
                sb.AppendLine(String.Format("CheckItemGroup: \"{0}\"", group.Name));
                for (int j = 0; j < group.Items.Count; j++)
                {
                    // Items are listed with their zero-based position in the group and their
                    // ToString text, not with their Index.
                    sb.AppendLine(String.Format("\t{0}, {1}", j, group.Items[j]));
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }

        static CheckItem CreateCheckItem(DataRow row)
        {
            CheckItem item = null;
            try
            {
                // ToLower makes the type match case-insensitive; any value other than the two
                // choice types, including an empty one, yields a plain CheckItem.
                var type = Convert.ToString(row["type"]).ToLower();
                switch (type)
                {
                    case "choice":
                    case "choice_compact":
                        {
                            var citem=new ChoiceCheckItem();
                            citem.CompactStyle = type == "choice_compact";

                            // Each non-empty line of item_value becomes one choice whose Id is its
                            // zero-based position. For example, "Yes\r\nNo\r\n" gives choices 0 =
                            // Yes and 1 = No, because the empty pieces between CR, LF and the end
                            // are removed.
                            var arr = Convert.ToString(row["item_value"]).Split(new char[] { '\r','\n' }, StringSplitOptions.RemoveEmptyEntries);

                            for (int i = 0; i < arr.Length; i++)
                            {
                                var code = new Code();
                                code.Id = i.ToString();
                                code.Description = arr[i];
                                citem.PredefinedChoices.Add(code);
                            }
                            
                            item = citem;
                        }
                        break;
                    default:
                        item = new CheckItem();
                        break;
                }

                // These two columns are optional; when either is absent its value becomes an empty
                // string, which LoadRunChecklists then treats as an unrecognized type.
                if (row.Table.Columns.Contains("checklist_type"))
                {
                    item.GroupType = Convert.ToString(row["checklist_type"]);
                }
                else
                {
                    item.GroupType = String.Empty;
                }

                if (row.Table.Columns.Contains("checklist_name"))
                {
                    item.GroupName = Convert.ToString(row["checklist_name"]);
                }
                else
                {
                    item.GroupName = string.Empty;
                }

                item.GroupId = Convert.ToString(row["checklist_id"]);
                item.Id = Convert.ToString(row["seq_no"]);
                item.Label = Convert.ToString(row["item_label"]);
                // Only the text "yes", in any case, makes an item mandatory or enabled; any other
                // value, including an empty cell, gives false.
                item.IsMandatory = string.Compare(Convert.ToString(row["mandatory"]), "yes", StringComparison.CurrentCultureIgnoreCase) == 0;
                item.Enabled = string.Compare(Convert.ToString(row["enabled"]), "yes", StringComparison.CurrentCultureIgnoreCase) == 0;
            }
            catch (ArgumentException ex)
            {
                // A required column missing from the table throws ArgumentException. If the type
                // column itself is missing the result is null, but a column missing further on
                // returns the partly filled item.
                Logger.Warn("Error when loading checklist:", ex.Message);
            }
            return item;
        }

        static CheckItemGroup AddCheckItemAndGroupIt(List<CheckItemGroup> groups, CheckItem item)
        {
            // Groups are matched by id, so rows with the same checklist_id collect into one group
            // in table order.
            var theGroup = groups.Find((g) => g.Id == item.GroupId);
            if (theGroup == null)
            {
                theGroup = new CheckItemGroup();
                theGroup.Name = item.GroupName;
                theGroup.Id = item.GroupId;

                groups.Add(theGroup);
            }

            // Index is the 1-based position within the group, so the third item added to a group
            // gets Index 3.
            item.Index = theGroup.Items.Count + 1;
            theGroup.Items.Add(item);

            return theGroup;
        }//end of: AddCheckItemAndGroupIt

        /// <summary>
        /// Reads checklist_id, serv_type and waste_type. A missing column throws ArgumentException,
        /// which is caught neither here nor in LoadJobChecklist.
        /// </summary>
        static CheckItemGroup CreateCheckItemGroup(DataRow row)
        {
            var group = new CheckItemGroup();
            group.Id = Convert.ToString(row["checklist_id"]);
            group.ServiceType = Convert.ToString(row["serv_type"]);
            group.WasteType = Convert.ToString(row["waste_type"]);
            return group;
            
        }
    }//end of: public class ChecklistManager
}
