using System;
using System.Collections;
using System.Data;

namespace RMSLib.AppData
{
	/// <summary>
	/// 表格
	/// </summary>
	public class _base
	{
		#region m1 @ 一般性質

		/// <summary>Hash Table of Input Fields.</summary>
		public Hashtable FieldIn
        {
            get
            {
                // The first read of FieldIn or FieldLocal runs InitFields once. The flag is
                // cleared before the call because InitLocalFields reads FieldLocal and would
                // otherwise recurse.
                if (_bInit)
                {
                    _bInit = false;
                    InitFields();
                }

                return _htFieldIn;
            }
        }
        private Hashtable _htFieldIn = new Hashtable();

		/// <summary>Hash Table of Local Fields.</summary>
        public Hashtable FieldLocal
        {
            get
            {
                // Shares the one-time flag with FieldIn; whichever is read first triggers setup.
                if (_bInit)
                {
                    _bInit = false;
                    InitFields();
                }

                return _htFieldLocal;
            }
        }
        private Hashtable _htFieldLocal = new Hashtable();

        /// <summary>表格是否初始化的旗標。</summary>
		private bool _bInit = true;

		public string TableIn = "";
		public string TableLocal = "";
		#endregion


		#region m2 @ Field Manipulation

		#region InitFields
		/// <summary>Initializes the Fields and default Hash Tables, if not initialized yet.</summary>
		public void InitFields()
		{	
			InitInFields();
			InitLocalFields();
		}//InitFields
		#endregion

		#region InitInFields
		/// <summary>Initializes the Input Fields and the Hash Table of Mapping Input Fields.</summary>
		virtual public void InitInFields()
		{
		}//InitInFields
		#endregion

		#region FieldName
		/// <summary>Returns field name.</summary>
		/// <param name="piNum">Field index.</param>
		/// <returns>Field name of the index piNum.</returns>
		virtual public string FieldName(int piNum)
		{
			// Returning the index text is the end marker InitLocalFields stops at.
			return piNum.ToString();
		}
		#endregion

		#region InitDataRow
		/// <summary>Initializes input data of DataRow and after construction.</summary>
		/// <param name="pdr">DataRow</param>
		virtual public void InitDataRow(DataRow pdr){}
		#endregion

		#region InitLocalFields
		/// <summary>Initializes the Local Fields and the Hash Table of Mapping Local Fields.</summary>
		virtual public void InitLocalFields()
		{
			// Fields are numbered from 0 until FieldName returns the index itself, so this base
			// class adds none. An override naming 0 to 2 and returning "3" for 3 fills keys 0, 1
			// and 2.
			for(int i=0; FieldName(i) != i.ToString(); i++)
			{
				FieldLocal[i] = FieldName(i);
			}
		}//InitLocalFields
		#endregion
		#endregion


		#region m3 @ Data Manipulation

		#region DataTable
		private DataTable _dt = null;
		/// <summary>
		/// Gets local DataTable.
		/// </summary>
		public DataTable DataTable
		{
			get
			{
				if (_dt == null)
				{
                    // Built once from FieldLocal as it is at first read; fields added later never
                    // become columns. Every column is a string defaulting to "", and Hashtable
                    // gives no fixed key order, so column order is not guaranteed.
                    _dt = new DataTable(TableLocal);
					foreach(object o in FieldLocal.Keys)
					{
						DataColumn dc = new DataColumn(FieldLocal[o].ToString(), typeof(string));
						dc.DefaultValue = "";
						_dt.Columns.Add(dc);
					}
				}
				return _dt;
			}
		}
		#endregion

		#region ImportDataRow
		/// <summary>Extracts & maps the input data from System DataRow to Local DataRow.</summary>
		/// <param name="pdr">System DataRow.</param>
		/// <returns>The result of ImportDataRow in Local DataRow format.</returns>
		public DataRow ImportDataRow(DataRow pdr)
		{
			if( pdr == null )
			{
				return null;
			}
			else
			{
				DataTable dtIn=pdr.Table;
				DataRow dr = DataTable.NewRow();
				// FieldIn keys must be boxed ints with matching FieldLocal keys; fields whose
				// input column is absent keep the "" default.
				foreach(object o in FieldIn.Keys)
				{
					if (dtIn.Columns.Contains(FieldIn[o].ToString()))
					{			
						dr[FieldLocal[(int)o].ToString()] = pdr[FieldIn[o].ToString()];
					}
				}
				// Runs after copying, so overrides see the imported values; the row is not yet in
				// the table.
				InitDataRow(dr);

				return dr;
			}
		}//ImportDataRow
		#endregion

		#region LoadDataRow
		/// <summary>載入一個資料列，會自動 AcceptChanges。(通常極少被使用)</summary>
		/// <param name="pdr">待匯入資料列。</param>
		public void LoadDataRow(DataRow pdr)
		{
			LoadDataRow(pdr, true);
		}

        /// <summary>載入一個資料列，但不會自動 AcceptChanges。</summary>
        /// <param name="pdr">待匯入資料列。</param>
        public void LoadDataRow(DataRow pdr, bool pbAccept)
		{
            try
            {
                // A constraint violation, such as a duplicate primary key, is logged and the row
                // skipped; other exceptions propagate.
                DataTable.Rows.Add(ImportDataRow(pdr));
                // With false, the caller must AcceptChanges later, as LoadData does once for the
                // whole batch.
                if (pbAccept)
                    DataTable.AcceptChanges();
            }
            catch (ConstraintException ex)
            {
                GenLib.Utils.Log.Add(string.Format("ERROR: {0}", ex.Message), "_base");
            }
		}//LoadDataRow
		#endregion

		#region LoadImportedDataRow
		/// <summary>直接匯入已轉換好的 DataRow。(通常用於範圍外資料束集取得後匯入)</summary>
		/// <param name="pdr">已轉換好的資料列。</param>
		public void LoadImportedDataRow(DataRow pdr)
		{
			// pdr must belong to this DataTable, for example from ImportDataRow, and not already
			// be added; otherwise Rows.Add throws. JobImported fires after AcceptChanges.
			DataTable.Rows.Add(pdr);
			DataTable.AcceptChanges();

			if (JobImported != null)
			{
                var e = new JobImportedEventArgs(pdr);
				JobImported(this, e);
			}
		}

        /// <summary>Fired when new item added in current region.</summary>
        public event EventHandler<JobImportedEventArgs> JobImported;
		#endregion

		#region LoadData
		/// <summary>批量匯入資料列。</summary>
		/// <param name="pdt">資料列。</param>
		public void LoadData(DataTable pdt)
		{
            // The starting count lets DataLoaded report rows before and after; rows skipped for
            // constraints are not counted.
            BeginLoadData();
			foreach(DataRow dr in pdt.Rows)
			{
                LoadDataRow(dr, false);
			}
            DataTable.AcceptChanges();
            EndLoadData();
		}//LoadData


        public event EventHandler<DataLoadedEventArgs> DataLoaded;

        int m_rowCountAtBegin;
        /// <summary>
        /// Unlike DataTable.BeginLoadData, this only records the row count; constraints and events
        /// stay active.
        /// </summary>
        public void BeginLoadData()
        {
            m_rowCountAtBegin = DataTable.Rows.Count;
        }

        public void EndLoadData()
        {
            if (DataLoaded != null)
            {
                var e = new DataLoadedEventArgs(m_rowCountAtBegin, DataTable.Rows.Count);
                DataLoaded(this, e);
            }
        }

		#endregion
        #endregion


        #region Misc

        /// <summary>
        /// Escapes text for a single-quoted literal in a DataColumn expression or row filter.
        /// Quotes are always doubled; brackets, * and % are bracketed only for LIKE: "50%'s"
        /// becomes "50[%]''s", otherwise "50%''s". value must not be null.
        /// </summary>
        public static String EscapeFilterValue(String value, bool valueIsForLIKEcomparison = true)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder(value.Length);   
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                switch (c)
                {
                    case '[':
                    case ']':
                    case '*':
                    case '%':
                        if (!valueIsForLIKEcomparison)
                        {
                            result.Append(c);
                            break;
                        }
                        result.Append("[" + c + "]");
                        break;
                    case '\'':
                        result.Append("''");
                        break;

                    default:
                        result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        public static bool GetBoolean(object value)
        {
            return GetBoolean(value, false);
        }

        /// <summary>
        /// Converts a value to a Boolean value, nulls and DBNull values are interpreted as false.
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="defaultValue">Default value when conversion (to Boolean) is not possible</param>
        public static bool GetBoolean(object value, bool defaultValue)
        {
            // DBNull gives defaultValue, but null gives false whatever defaultValue is, since
            // Convert.ToBoolean(object) returns false for null.
            if (Convert.IsDBNull(value))
            {
                return defaultValue;
            }
            try
            {
                // Accepts "True"/"false" text in any case and numbers (nonzero is true); text such
                // as "yes" fails and yields defaultValue.
                return Convert.ToBoolean(value);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                return defaultValue;
            }
        }


        #endregion
    }


    public class JobImportedEventArgs : EventArgs
    {
        public readonly DataRow JobData;
        internal JobImportedEventArgs(DataRow pdr)
        {
            JobData = pdr;
        }
    }

    public class DataLoadedEventArgs : EventArgs
    {
        public readonly int RowCountAtBegin;
        public readonly int RowCountAtEnd;
        internal DataLoadedEventArgs(int rowCountAtBegin, int rowCountAtEnd)
        {
            RowCountAtBegin = rowCountAtBegin;
            RowCountAtEnd = rowCountAtEnd;
        }
    }
}
