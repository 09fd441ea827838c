/*
 * Tests ChecklistManager.Load against tables placed in the shared dStaticList.DataSet. They cover
 * how checklistRun rows become start-run and end-run groups, and how checklistGroups and
 * checklistItems become job groups. They also check what VerifyStartRunChecklist reports until
 * every mandatory item is done.
 */
using System;
using System.Data;
using RMSLib.AppData;
using RMSLib.AppData.Checklist;
using Xunit;

namespace RMSLib.Tests
{
    /// <summary>
    /// Every test that uses the static DataSet of dStaticList stands in this class, so that none runs beside another.
    /// </summary>
    public class ChecklistManagerTests
    {
        /// <summary>
        /// Shared by the checklistRun and checklistItems tables.
        /// </summary>
        static readonly String[] ItemColumns = { "checklist_type", "checklist_name", "checklist_id", "seq_no", "type", "item_label", "item_value", "mandatory", "enabled" };

        public ChecklistManagerTests()
        {
            // xUnit builds a new instance for each test, so this drops the tables of the previous
            // one; adding a second table of the same name to a DataSet would throw.
            dStaticList.DataSet.Tables.Clear();
        }

        static DataTable AddTable(String name, String[] columns)
        {
            var table = new DataTable(name);
            foreach (var column in columns)
            {
                table.Columns.Add(column);
            }
            dStaticList.DataSet.Tables.Add(table);
            return table;
        }

        static ChecklistManager LoadRunChecklist()
        {
            var table = AddTable("checklistRun", ItemColumns);
            // checklist_type is matched regardless of case; the "Job Check List" row belongs to
            // neither run list.
            table.Rows.Add("start run check list", "Lights", "1", "1", "check", "Head lights", "", "yes", "yes");
            // Choices split on both "\r\n" and "\n", giving three.
            table.Rows.Add("Start Run Check List", "Lights", "1", "2", "choice", "Fuel", "Full\r\nHalf\nEmpty", "yes", "yes");
            // An empty name with a new checklist_id gives a second group, named "Start Run Check
            // List".
            table.Rows.Add("Start Run Check List", "", "2", "3", "check", "Mirrors", "", "no", "yes");
            table.Rows.Add("END RUN CHECK LIST", "", "3", "4", "check", "Hopper empty", "", "yes", "yes");
            table.Rows.Add("Job Check List", "", "4", "5", "check", "Not a run item", "", "yes", "yes");
            var manager = new ChecklistManager();
            manager.Load();
            return manager;
        }

        [Fact]
        public void Load_SortsRunChecklistRowsIntoGroups()
        {
            var manager = LoadRunChecklist();

            Assert.Equal(2, manager.StartRunChecklist.Count);
            var lights = manager.StartRunChecklist[0];
            Assert.Equal("Lights", lights.Name);
            Assert.Equal(new[] { "Head lights", "Fuel" }, lights.Items.ConvertAll(i => i.Label));
            var fuel = Assert.IsType<ChoiceCheckItem>(lights.Items[1]);
            Assert.Equal(new[] { "Full", "Half", "Empty" }, fuel.PredefinedChoices.ConvertAll(c => c.Description));
            Assert.Equal("Start Run Check List", manager.StartRunChecklist[1].Name);
            // mandatory "no" makes the item optional.
            Assert.False(manager.StartRunChecklist[1].Items[0].IsMandatory);

            var endRun = Assert.Single(manager.EndRunChecklist);
            Assert.Equal("End Run Check List", endRun.Name);
            Assert.Equal("Hopper empty", Assert.Single(endRun.Items).Label);
            // ChecklistGroups is built only from the checklistGroups table, so the job row in
            // checklistRun adds nothing.
            Assert.Empty(manager.ChecklistGroups);
        }

        [Fact]
        public void Load_WithoutStaticListTables_LeavesListsEmpty()
        {
            // With no tables at all, Load still runs and leaves every list empty.
            var manager = new ChecklistManager();
            manager.Load();

            Assert.Empty(manager.StartRunChecklist);
            Assert.Empty(manager.EndRunChecklist);
            Assert.Empty(manager.ChecklistGroups);
        }

        [Fact]
        public void Load_PutsJobChecklistItemsIntoTheirGroups()
        {
            var groups = AddTable("checklistGroups", new[] { "checklist_id", "serv_type", "waste_type" });
            groups.Rows.Add("10", "Front lift", "General");
            groups.Rows.Add("20", "Rear lift", "Recycling");
            var items = AddTable("checklistItems", ItemColumns);
            // Items are assigned to groups by checklist_id; the groups keep the order of
            // checklistGroups rows (10, then 20), not the order of the items.
            items.Rows.Add(DBNull.Value, DBNull.Value, "20", "1", "check", "Gate closed", "", "yes", "yes");
            items.Rows.Add(DBNull.Value, DBNull.Value, "10", "2", "check", "Bin returned", "", "no", "yes");
            items.Rows.Add(DBNull.Value, DBNull.Value, "20", "3", "check", "Lid shut", "", "no", "no");

            var manager = new ChecklistManager();
            manager.Load();

            Assert.Equal(2, manager.ChecklistGroups.Count);
            Assert.Equal("Recycling", manager.ChecklistGroups[1].WasteType);
            Assert.Equal(new[] { "Bin returned" }, manager.ChecklistGroups[0].Items.ConvertAll(i => i.Label));
            Assert.Equal(new[] { "Gate closed", "Lid shut" }, manager.ChecklistGroups[1].Items.ConvertAll(i => i.Label));
            // enabled "no" gives Enabled false, but the item is still loaded.
            Assert.False(manager.ChecklistGroups[1].Items[1].Enabled);
        }

        [Fact]
        public void VerifyStartRunChecklist_NamesUncheckedItemsUntilAllGood()
        {
            var manager = LoadRunChecklist();

            var result = manager.VerifyStartRunChecklist();
            // One error per failing group, named after the group and listing both unchecked
            // mandatory labels; the second group holds only the optional "Mirrors", so it adds
            // none.
            var error = Assert.Single(result.Errors);
            Assert.Equal("Lights", error.FieldName);
            Assert.Contains("Head lights", error.ErrorMessage);
            Assert.Contains("Fuel", error.ErrorMessage);
            // Nothing in the end-run list is checked yet.
            Assert.False(manager.VerifyEndRunChecklist().AllGood);

            var lights = manager.StartRunChecklist[0];
            lights.Items[0].IsChecked = true;
            var fuel = (ChoiceCheckItem)lights.Items[1];
            // Answering the choice item is enough for it, with no separate IsChecked.
            fuel.Answer = fuel.PredefinedChoices[0];

            Assert.True(manager.VerifyStartRunChecklist().AllGood);
        }
    }
}
