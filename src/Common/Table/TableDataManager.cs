/*
 * Keeps parsed tables by name. LoadTable builds and parses a new TableData, replacing any entry
 * with that name; GetTable throws KeyNotFoundException for an unknown name; DeleteTable ignores
 * unknown names.
 */
using System.Collections.Generic;
using Common.Project;

namespace Common.Table {
	public class TableDataManager : Common.Base.Singleton<TableDataManager>
	{
		private Dictionary<string, TableData> mDatas = new Dictionary<string, TableData>();
		
		public TableDataManager()
		{
		}
		public void LoadTable(string tableName, string tablePath)
		{
			TableData tableData = new TableData(tableName, tablePath);
			this.mDatas[tableName] = tableData;
		}
		public TableData GetTable(string tableName)
		{
			return this.mDatas[tableName];
		}
		public void DeleteTable(string tableName)
		{
			if (!this.mDatas.ContainsKey(tableName))
			{
				return;
			}
			this.mDatas.Remove(tableName);
		}

		public override void OnUninitSingleton()
		{
		}
	}
}
