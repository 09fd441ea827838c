/*
 * The example fills a "checklistRun" table and adds it to dStaticList.DataSet before calling
 * ChecklistManager.Load, then prints the start-run verification. It checks every start-run item,
 * giving each choice item its first predefined choice, and verifies again. It then builds a
 * BinLiftData that expects an RFID tag and a weight. HasMissingData is printed before and after
 * both arrive.
 */
using System;
using System.Data;
using RMSLib.AppData;
using RMSLib.AppData.BinCollecting;
using RMSLib.AppData.Checklist;

namespace ChecklistExample
{
    class Program
    {
        static void Main(string[] args)
        {
            // The application's part: put the static-list table of run checklists into dStaticList.
            var table = new DataTable("checklistRun");
            // The same nine columns the tests use for run checklists; item_value carries the
            // newline-separated choices of a "choice" row.
            foreach (var column in new[] { "checklist_type", "checklist_name", "checklist_id", "seq_no", "type", "item_label", "item_value", "mandatory", "enabled" })
            {
                table.Columns.Add(column);
            }
            table.Rows.Add("Start Run Check List", "Vehicle", "1", "1", "check", "Lights working", "", "yes", "yes");
            // Its item_value splits into the choices Full, Half and Low, so PredefinedChoices[0]
            // below is "Full".
            table.Rows.Add("Start Run Check List", "Vehicle", "1", "2", "choice", "Fuel level", "Full\nHalf\nLow", "yes", "yes");
            table.Rows.Add("Start Run Check List", "Vehicle", "1", "3", "check", "Mirrors clean", "", "no", "yes");
            // An end-run row with an empty name goes into EndRunChecklist, in a group named after
            // its checklist_type, so the loops below never touch it.
            table.Rows.Add("End Run Check List", "", "2", "4", "check", "Hopper emptied", "", "yes", "yes");
            dStaticList.DataSet.Tables.Add(table);

            var manager = new ChecklistManager();
            manager.Load();

            Console.WriteLine("Start run checklist before checking:");
            // The first verification reports the unchecked mandatory items "Lights working" and
            // "Fuel level"; "Mirrors clean" is not mandatory.
            Console.Write(manager.VerifyStartRunChecklist().GetAllErrorMessages());

            foreach (var group in manager.StartRunChecklist)
            {
                foreach (var item in group.Items)
                {
                    var choice = item as ChoiceCheckItem;
                    if (choice != null)
                    {
                        // Setting Answer also marks the item checked, so choice items need no
                        // IsChecked here.
                        choice.Answer = choice.PredefinedChoices[0];
                        Console.WriteLine(String.Format("Answered \"{0}\": {1}", choice.Label, choice.Answer.Description));
                    }
                    else
                    {
                        item.IsChecked = true;
                    }
                }
            }
            Console.WriteLine(String.Format("Start run checklist all good: {0}", manager.VerifyStartRunChecklist().AllGood));

            var lift = new BinLiftData("General");
            // With both expectations set, HasMissingData is true until a tag and a weight are both
            // supplied.
            lift.ExpectingRfidTag = true;
            lift.ExpectingWeight = true;
            Console.WriteLine(String.Format("{0} has missing data: {1}", lift, lift.HasMissingData));
            lift.RfidTagID = "E200-3412";
            lift.HasRfidTag = true;
            lift.WeightInKg = 12.5f;
            Console.WriteLine(String.Format("{0} has missing data: {1}", lift, lift.HasMissingData));
        }
    }
}
