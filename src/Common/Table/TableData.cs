using Common.Base;
using Common.Project;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Common.Table
{
	public class TableData
	{
		private string mTableName;
		private string mTableFilePath;
		/// <summary>
		/// Each getter sets this and mCurColumnName to the last requested ID and column; the
		/// constructor's error message reads them.
		/// </summary>
		private string mCurId;
		private string mCurColumnName;
		private List<int> mIDs = new List<int>();
		private string[] ColumnDataType;
		private string[] ColumnName;
		/// <summary>
		/// Rows by ID; an empty dictionary means not loaded yet, which InitTable and every getter
		/// test.
		/// </summary>
		private Dictionary<int, RowInfo> TableDatas = new Dictionary<int, RowInfo>();
		/// <summary>
		/// Column name to index within that column's type list, built from the first data row only.
		/// </summary>
		private Dictionary<string, int> ColumnIndices = new Dictionary<string, int>();

		public TableData(string tempTableName, string filePath)
		{
			this.mTableName = tempTableName;
			this.mTableFilePath = filePath;
			try {
                this.InitTable();
            }
			catch (Exception E) {
                GLogger.LogError("table", string.Format("配表有错误 表名:{0}\n ID:{1}\n columnName：{2}\n err msg:{3}", this.mTableName, this.mCurId, this.mCurColumnName, E.Message));
            }
		}

		private void InitTable()
		{
			// A table that already holds rows is not parsed twice.
			if (this.TableDatas.Count > 0)
			{
				return;
			}
            var obj = ResourceLoader.LoadResource<UnityEngine.TextAsset>(mTableFilePath);
            if (obj == null)
                return;

            // Splitting on both CR and LF with empty entries removed drops blank lines, so the
            // indexes below count only non-empty lines.
            var lines = obj.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var columns = lines[1].Split(',');
            var type = lines[2].Split(',');
            this.ColumnDataType = type;
            this.ColumnName = columns;
			try {
                int nID = -1;
                string Line = null;
                // Data starts at index 3, since indexes 1 and 2 were read above.
                for (int i = 3; i < lines.Length; i++)
                {
                    var rowInfo = new RowInfo()
                    {
                        IntDataList = new List<int>(),
						LongDataList = new List<long>(),
                        FloatDataList = new List<float>(),
						StringDataList = new List<string>(),
						IntArrayDataList = new List<int[]>(),
						LongArrayDataList = new List<long[]>(),
						StringArrayDataList = new List<string[]>(),
						DoubleDataList = new List<double>()
                    };
                    Line = lines[i];
                    var lineValues = Line.Split(',');
                    // Field 0 is the ID; a non-integer ID throws into the outer catch, which stops
                    // loading and keeps the rows already added.
                    nID = Int32.Parse(lineValues[0]);
                    for (int j = 1; j < lineValues.Length; j++)
                    {
                        // Field j is read with type j, so each row needs no more fields than the
                        // type line. Types are upper-cased for matching, and a type not listed
                        // stores nothing for that field.
                        switch (this.ColumnDataType[j].ToUpper())
                        {
                            case "INT":
                            case "INT8":
                            case "INT16":
                            case "UINT8":
                            case "UINT16":
                            case "INT32":
                            case "UINT32":
                                {
                                    try
                                    {
                                        rowInfo.IntDataList.Add(Int32.Parse(lineValues[j]));
                                    }
                                    catch (Exception E)
                                    {
                                        // A value that fails to parse stores 0, or an empty array
                                        // below, and logs the table, line and value, so positions
                                        // of later values in the same list stay aligned.
                                        rowInfo.IntDataList.Add(0);
                                        GLogger.LogError("table", E.Message);
                                        GLogger.LogError("table",mTableName + Line + lineValues[j]);
                                    }
                                }
                                break;
                            case "INT64":
                                {
                                    try
                                    {
                                        rowInfo.LongDataList.Add(Int64.Parse(lineValues[j]));
                                    }
                                    catch (Exception E)
                                    {
                                        rowInfo.LongDataList.Add(0);
                                        GLogger.LogError("table", E.Message);
                                        GLogger.LogError("table",mTableName + Line + lineValues[j]);
                                    }
                                }
                                break;
                            case "FLOAT":
                                {
                                    try
                                    {
                                        rowInfo.FloatDataList.Add(float.Parse(lineValues[j], CultureInfo.InvariantCulture));
                                    }
                                    catch (Exception E)
                                    {
                                        rowInfo.FloatDataList.Add(0f);
                                        GLogger.LogError("table", E.Message);
                                        GLogger.LogError("table",mTableName + Line + lineValues[j]);
                                    }

                                }
                                break;
							case "DOUBLE":
							case "double":
								try
								{
									rowInfo.DoubleDataList.Add(double.Parse(lineValues[j], CultureInfo.InvariantCulture));
								}
								catch (Exception E)
								{
									rowInfo.DoubleDataList.Add(0);
									GLogger.LogError("table", E.Message);
									GLogger.LogError("table",mTableName + Line + lineValues[j]);
								}
								break;
                            case "STRING_INT":
                            case "STRING_INT8":
                            case "STRING_INT16":
                            case "STRING_INT32":
                                    string[] SubValues = lineValues[j].Split('|');
                                try
                                {
                                    // Array cells hold |-separated parts, so "1|2|3" becomes {1,
                                    // 2, 3}; one bad part turns the whole cell into an empty
                                    // array.
                                    int[] arry = Array.ConvertAll<string, int>(SubValues, int.Parse);
                                    rowInfo.IntArrayDataList.Add(arry);
                                }
                                catch (Exception E)
                                {
                                    rowInfo.IntArrayDataList.Add(new int[0]);
                                    GLogger.LogError("table",E.Message);
                                    GLogger.LogError("table",mTableName + Line + lineValues[j]);
                                }
                                break;

							case "STRING_LONG":
								string[] SubValues2 = lineValues[j].Split('|');
								try
								{
									long[] arry = Array.ConvertAll<string, long>(SubValues2, long.Parse);
									rowInfo.LongArrayDataList.Add(arry);
								}
								catch (Exception E)
								{
									rowInfo.LongArrayDataList.Add(new long[0]);
									GLogger.LogError("table",E);
									GLogger.LogError("table",mTableName + Line + lineValues[j]);
								}
								break;

							case "STRING":
                            case "string":
                                // A backtick stands for a comma, because commas split fields, and
                                // a backslash followed by n becomes a line break; "Hi`there" reads
                                // as "Hi,there".
                                string newstr = lineValues[j].Replace('`', ',');
                                newstr = newstr.Replace("\\n", "\n");
                                rowInfo.StringDataList.Add(newstr);
                                break;
                            case "STRING_ARRAY":
                                string[] v = lineValues[j].Split('|');
                                for (int k = 0; k < v.Length; ++k)
                                {
                                    v[k] = v[k].Replace('`', ',');
                                    v[k] = v[k].Replace("\\n", "\n");
                                }
                                try
                                {
                                    rowInfo.StringArrayDataList.Add(v);
                                }
                                catch (Exception E)
                                {
                                    GLogger.LogError("table",E);
                                    GLogger.LogError("table",mTableName + Line + lineValues[j]);
                                }
                                break;
                        }
                        // Positions come from the first data row only: right after the append, the
                        // index is that type list's count minus one.
                        if (i == 3)
                        {
							this.AddColumnIndex(j, rowInfo);
                        }
                    }
                    // A repeated ID is logged and skipped, so the first row with that ID wins.
                    if (this.TableDatas.ContainsKey(nID))
					{
						GLogger.LogError("table", "ColumnIndices already ContainsKey1111:"+nID+" in "+mTableName+ " table");
						continue;
					}
                    mIDs.Add(nID);
                    this.TableDatas.Add(nID, rowInfo);
                }
            }
			catch (Exception E) {
                GLogger.LogError("table", E);
                GLogger.LogError("table", "配表出错：" + this.mTableFilePath);
				return;
			}
		}
		/// <summary>
		/// An unknown name gives -1, which the getters turn into their fallback value.
		/// </summary>
		private int GetColumnIndex(string tempColumnName, string DataType)
		{
			int index;
			return this.ColumnIndices.TryGetValue(tempColumnName, out index) ? index : -1;
		}

		/// <summary>
		/// Returns null when the table could not be loaded or the column is unknown or out of range
		/// for this row. An ID absent from a loaded table makes the dictionary indexer throw
		/// KeyNotFoundException, so check HasId first when unsure.
		/// </summary>
		public string GetString(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				return null;
			}
			int tempIndex = this.GetColumnIndex(columnName, "STRING");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].StringDataList.Count)
			{
				return null;
			}
			return this.TableDatas[ID].StringDataList[tempIndex];
		}
		/// <summary>
		/// Same lookup as GetString, with -1 as the fallback value.
		/// </summary>
		public int GetInt(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				return -1;
			}
			int tempIndex = this.GetColumnIndex(columnName, "INT");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].IntDataList.Count)
			{
				return -1;
			}
			return this.TableDatas[ID].IntDataList[tempIndex];
		}
		/// <summary>
		/// Reads INT64 columns, with -1 as the fallback value.
		/// </summary>
		public long GetLong(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				return -1;
			}
			int tempIndex = this.GetColumnIndex(columnName, "LONG");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].LongDataList.Count)
			{
				return -1;
			}
			return this.TableDatas[ID].LongDataList[tempIndex];
		}
		/// <summary>
		/// Same lookup for FLOAT columns, with -1f as the fallback value.
		/// </summary>
		public float GetFloat(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				return -1f;
			}
			int tempIndex = this.GetColumnIndex(columnName, "FLOAT");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].FloatDataList.Count)
			{
				return -1f;
			}
			return this.TableDatas[ID].FloatDataList[tempIndex];
		}
		public double GetDouble(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				return -1;
			}
			int tempIndex = this.GetColumnIndex(columnName, "DOUBLE");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].DoubleDataList.Count)
			{
				return -1;
			}
			return this.TableDatas[ID].DoubleDataList[tempIndex];
		}
		/// <summary>
		/// Returns a new empty array as the fallback, so callers need no null check.
		/// </summary>
		public int[] GetIntArray(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				int[] emptyArray = new int[0];
				return emptyArray; 
			}
			int tempIndex = this.GetColumnIndex(columnName, "STRING_INT");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].IntArrayDataList.Count)
			{
				int[] emptyArray = new int[0];
				return emptyArray; 
			}
			return this.TableDatas[ID].IntArrayDataList[tempIndex];
		}
		
		public string[] GetStringArray(int ID, string columnName)
		{
			this.mCurId = ID.ToString();
			this.mCurColumnName = columnName;
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			if (this.TableDatas.Count == 0)
			{
				string[] emptyArray = new string[0];
				return emptyArray; 
			}
			int tempIndex = this.GetColumnIndex(columnName, "STRING_ARRAY");
			if (tempIndex < 0 || tempIndex >= this.TableDatas[ID].StringArrayDataList.Count)
			{
				string[] emptyArray = new string[0];
				return emptyArray; 
			}
			return this.TableDatas[ID].StringArrayDataList[tempIndex];
		}

		/// <summary>
		/// Returns the internal list of IDs in file order, not a copy, so changes made by a caller
		/// alter it.
		/// </summary>
		public List<int> GetIDList()
		{
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			return this.mIDs;
		}

		/// <summary>
		/// Loads on first use; false for an ID that is missing or was skipped as a duplicate.
		/// </summary>
		public bool HasId(int id)
		{
			if (this.TableDatas.Count == 0)
			{
				this.InitTable();
			}
			return this.TableDatas.ContainsKey(id);
		}

		/// <summary>
		/// Types "ID,INT,STRING,INT" with names "id,hp,name,atk" give hp 0, name 0 and atk 1, so
		/// GetInt(id, "atk") reads IntDataList[1].
		/// </summary>
		private void AddColumnIndex(int Index, RowInfo tempRowInfo)
		{
			int tempDataTypeIndex = 0;
			switch (this.ColumnDataType[Index].ToUpper())
			{
				case "INT":
                case "INT8":
                case "INT16":
                case "UINT8":
                case "UINT16":
                case "INT32":
                case "UINT32":
                    tempDataTypeIndex = tempRowInfo.IntDataList.Count - 1;
					break;
				case "INT64":
					tempDataTypeIndex = tempRowInfo.LongDataList.Count - 1;
					break;
				case "FLOAT":
					tempDataTypeIndex = tempRowInfo.FloatDataList.Count - 1;
					break;
				case "DOUBLE":
				case "double":
					tempDataTypeIndex = tempRowInfo.DoubleDataList.Count - 1;
					break;
                case "STRING_INT":
                case "STRING_INT8":
                case "STRING_INT16":
                case "STRING_INT32":
                    tempDataTypeIndex = tempRowInfo.IntArrayDataList.Count - 1;
					break;
				case "STRING":
					tempDataTypeIndex = tempRowInfo.StringDataList.Count - 1;
					break;
				case "STRING_ARRAY":
					tempDataTypeIndex = tempRowInfo.StringArrayDataList.Count - 1;
					break;
			}
			// A repeated column name is logged and its first mapping kept.
			if (this.ColumnIndices.ContainsKey(this.ColumnName[Index]))
			{
				GLogger.LogError("table", "ColumnIndices already ContainsKey:" + this.ColumnName[Index]+" in "+mTableName+ " table");
			}
			else
			{
				this.ColumnIndices.Add(this.ColumnName[Index], tempDataTypeIndex);
			}
		}
	}
}
