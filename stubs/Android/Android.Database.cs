// Stand-in for Android.Database: the cursor that a system query (DownloadManager) answers with, as rows
// of values under named columns.
using System;
using System.Collections.Generic;

namespace Android.Database
{
	/// <summary>
	/// MatrixCursor holds added rows; MoveToFirst selects the first, whose values the getters read
	/// by column index.
	/// </summary>
	public interface ICursor
	{
		bool MoveToFirst();
		int GetColumnIndex(string columnName);
		int GetInt(int columnIndex);
		string GetString(int columnIndex);
		void Close();
	}

	public class MatrixCursor : Java.Lang.Object, ICursor
	{
		readonly string[] columns;
		readonly List<object[]> rows = new List<object[]>();
		int position = -1;

		public MatrixCursor(string[] columnNames) => columns = columnNames;

		public void AddRow(object[] columnValues) => rows.Add(columnValues);

		public bool MoveToFirst()
		{
			position = 0;
			return rows.Count > 0;
		}

		public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

		public int GetInt(int columnIndex) => Convert.ToInt32(rows[position][columnIndex]);

		public string GetString(int columnIndex) => rows[position][columnIndex]?.ToString();

		public void Close() => rows.Clear();
	}
}
