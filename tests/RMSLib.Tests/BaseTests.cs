/*
 * Tests for _base through JobTable, a subclass that pairs input columns with local fields through
 * FieldIn and FieldName. They check that LoadData maps rows, drops unmapped columns and leaves out
 * duplicate keys. They also check that a single imported row raises JobImported, that
 * EscapeFilterValue output works in both LIKE and = filters, and that GetBoolean falls back to its
 * default.
 */
using System;
using System.Data;
using System.IO;
using RMSLib.AppData;
using Xunit;

namespace RMSLib.Tests
{
    public class BaseTests
    {
        /// <summary>Maps the input columns JOB_NO and ADDR onto the local fields job_number and address.</summary>
        class JobTable : _base
        {
            public JobTable()
            {
                TableLocal = "jobs";
                // The primary key on job_number is what Rows.Find searches in the tests and what
                // the repeated J1 row clashes with.
                DataTable.PrimaryKey = new[] { DataTable.Columns["job_number"] };
            }

            public override void InitInFields()
            {
                // Index i of FieldIn pairs with FieldName(i): index 0 maps JOB_NO to job_number,
                // index 1 maps ADDR to address.
                FieldIn[0] = "JOB_NO";
                FieldIn[1] = "ADDR";
            }

            public override string FieldName(int piNum)
            {
                switch (piNum)
                {
                    case 0: return "job_number";
                    case 1: return "address";
                    // Indexes beyond the two mapped ones keep the base class naming.
                    default: return base.FieldName(piNum);
                }
            }
        }

        static DataTable InputTable()
        {
            var input = new DataTable();
            input.Columns.Add("JOB_NO");
            input.Columns.Add("ADDR");
            // OTHER has no mapping, so the loaded table is expected to keep only the two mapped
            // columns.
            input.Columns.Add("OTHER");
            return input;
        }

        [Fact]
        public void LoadData_MapsRowsAndLeavesOutDuplicateKeys()
        {
            var jobs = new JobTable();
            DataLoadedEventArgs loaded = null;
            jobs.DataLoaded += (s, e) => loaded = e;
            var input = InputTable();
            input.Rows.Add("J1", "1 High St", "x");
            input.Rows.Add("J2", "2 Low Rd", "y");
            // This third row repeats the key J1; it must be left out, the first row's address
            // kept, and an error logged.
            input.Rows.Add("J1", "3 Other Ave", "z");
            var log = new StringWriter();
            var stderr = Console.Error;
            // Console.Error is swapped for a StringWriter to capture the log, and put back in
            // finally so later tests write to the real stream even if LoadData throws.
            Console.SetError(log);
            try
            {
                jobs.LoadData(input);
            }
            finally
            {
                Console.SetError(stderr);
            }

            Assert.Equal(2, jobs.DataTable.Rows.Count);
            Assert.Equal("1 High St", jobs.DataTable.Rows.Find("J1")["address"]);
            Assert.Equal(2, jobs.DataTable.Columns.Count);
            // The event reports 0 rows before loading and 2 after, since the duplicate row is not
            // added.
            Assert.Equal(0, loaded.RowCountAtBegin);
            Assert.Equal(2, loaded.RowCountAtEnd);
            Assert.Contains("ERROR:", log.ToString());
        }

        [Fact]
        public void LoadImportedDataRow_RaisesJobImported()
        {
            var jobs = new JobTable();
            var input = new DataTable();
            input.Columns.Add("JOB_NO");
            input.Rows.Add("J9");
            var row = jobs.ImportDataRow(input.Rows[0]);
            DataRow imported = null;
            jobs.JobImported += (s, e) => imported = e.JobData;

            // LoadImportedDataRow is expected to add the row and pass that same DataRow instance
            // to JobImported.
            jobs.LoadImportedDataRow(row);

            Assert.Same(row, imported);
            // The input has no ADDR column, so address is expected as an empty string.
            Assert.Equal("", jobs.DataTable.Rows.Find("J9")["address"]);
            Assert.Null(jobs.ImportDataRow(null));
        }

        [Fact]
        public void EscapeFilterValue_FindsEachValueByLikeAndByEquals()
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Rows.Add("a[b");
            table.Rows.Add("c*d");
            table.Rows.Add("e'f]");

            // Each value holds a character with meaning in filter syntax ('[', '*' or a quote),
            // yet each must match exactly one row through LIKE and, with false as second argument,
            // through =.
            foreach (var value in new[] { "a[b", "c*d", "e'f]" })
            {
                Assert.Single(table.Select("Name LIKE '*" + _base.EscapeFilterValue(value) + "*'"));
                Assert.Single(table.Select("Name = '" + _base.EscapeFilterValue(value, false) + "'"));
            }
        }

        [Fact]
        public void GetBoolean_GivesTheDefaultWhenItCannotConvert()
        {
            // DBNull cannot be converted, so the given default comes back: true when passed,
            // otherwise false.
            Assert.True(_base.GetBoolean(DBNull.Value, true));
            Assert.False(_base.GetBoolean(DBNull.Value));
            Assert.True(_base.GetBoolean("True"));
            Assert.True(_base.GetBoolean("yes", true));
        }
    }
}
