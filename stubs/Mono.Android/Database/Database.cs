// Stand-in for Mono.Android's Android.Database: ICursor, and MatrixCursor, an in-memory table (what
// Activity.ManagedQuery answers for a picked image: its "_data" column holds the file path).
using System;
using System.Collections.Generic;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int GetColumnIndexOrThrow(string columnName);
        bool MoveToFirst();
        string GetString(int columnIndex);
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows = new List<object[]>();
        int _position = -1;

        public MatrixCursor(string[] columnNames) { _columns = columnNames; }

        /// <summary>
        /// Unlike Android's MatrixCursor, which throws IllegalArgumentException when a row's length
        /// differs from the column count, this stub accepts a row of any length.
        /// </summary>
        public void AddRow(object[] columnValues) { _rows.Add(columnValues); }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = Array.IndexOf(_columns, columnName);
            if (i < 0) throw new ArgumentException("column '" + columnName + "' does not exist");
            return i;
        }

        public bool MoveToFirst()
        {
            _position = 0;
            return _rows.Count > 0;
        }

        public string GetString(int columnIndex)
        {
            if (_position < 0 || _position >= _rows.Count) throw new InvalidOperationException("Index " + _position + " requested, with a size of " + _rows.Count);
            var v = _rows[_position][columnIndex];
            return v != null ? v.ToString() : null;
        }
    }
}
