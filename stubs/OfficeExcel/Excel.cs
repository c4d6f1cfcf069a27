// Stand-in for Excel's interop assembly (Excel is a host program that can't run here): only the
// members the program calls. A worksheet keeps the cells written into it and its pictures, and
// SaveAs writes them to the named file as plain text: a line per row holding its cells from the
// first column on, separated by tabs, then a line per picture with its path and place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1,
        xlShared = 2,
        xlExclusive = 3,
    }

    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            return new Workbook();
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> sheets = new List<Worksheet> { new Worksheet() };

        /// <summary>Sheets count from 1.</summary>
        public object this[object index]
        {
            get { return sheets[Convert.ToInt32(index) - 1]; }
        }
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        public void SaveAs(object filename, object fileFormat, object password, object writeResPassword,
            object readOnlyRecommended, object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution,
            object addToMru, object textCodepage, object textVisualLayout, object local)
        {
            var sheet = (Worksheet)Worksheets[1];
            var lines = new List<string>();
            int lastRow = sheet.Values.Count == 0 ? 0 : sheet.Values.Keys.Max(k => k.Item1);
            for (int row = 1; row <= lastRow; row++)
            {
                int lastColumn = sheet.Values.Keys.Where(k => k.Item1 == row).Select(k => k.Item2).DefaultIfEmpty(0).Max();
                lines.Add(string.Join("\t", Enumerable.Range(1, lastColumn).Select(c => sheet.Text(row, c))));
            }
            lines.AddRange(sheet.Shapes.Pictures.Select(p => string.Format("[picture] {0} at {1},{2} size {3}x{4}", p.FileName, p.Left, p.Top, p.Width, p.Height)));
            File.WriteAllLines((string)filename, lines);
        }
    }

    public class Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, object> Values = new Dictionary<Tuple<int, int>, object>();

        public Worksheet()
        {
            Cells = new Range(this, 1, 1);
        }

        public Range Cells { get; }
        public Shapes Shapes { get; } = new Shapes();

        internal string Text(int row, int column)
        {
            object value;
            return Values.TryGetValue(Tuple.Create(row, column), out value) ? Convert.ToString(value) : "";
        }
    }

    public class Range
    {
        const float ColumnWidth = 48, RowHeight = 15;
        private readonly Worksheet sheet;
        private readonly int row, column;

        internal Range(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        /// <summary>The cell at row and column, both counted from 1; setting it writes its value.</summary>
        public object this[object rowIndex, object columnIndex]
        {
            get { return new Range(sheet, row + Convert.ToInt32(rowIndex) - 1, column + Convert.ToInt32(columnIndex) - 1); }
            set { sheet.Values[Tuple.Create(row + Convert.ToInt32(rowIndex) - 1, column + Convert.ToInt32(columnIndex) - 1)] = value; }
        }

        public object Left { get { return (column - 1) * ColumnWidth; } }
        public object Top { get { return (row - 1) * RowHeight; } }

        public object Select()
        {
            return true;
        }
    }

    public class Shape
    {
        internal string FileName;
        internal float Left, Top, Width, Height;
    }

    public class Shapes
    {
        internal readonly List<Shape> Pictures = new List<Shape>();

        public Shape AddPicture(string filename, MsoTriState linkToFile, MsoTriState saveWithDocument, float left, float top, float width, float height)
        {
            var shape = new Shape { FileName = filename, Left = left, Top = top, Width = width, Height = height };
            Pictures.Add(shape);
            return shape;
        }
    }
}
