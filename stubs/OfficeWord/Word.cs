// Stand-in for Word's interop assembly (Word is a host program that can't run here): only the
// members the program calls. A document keeps what is written into it, in order, and SaveAs
// writes that to the named file as plain text: each paragraph, each table row with its cells
// separated by tabs, and each picture's path.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0,
        wdAlignParagraphCenter = 1,
    }

    public enum WdLineStyle
    {
        wdLineStyleNone = 0,
        wdLineStyleSingle = 1,
    }

    public class Application
    {
        public Documents Documents { get; } = new Documents();

        /// <summary>
        /// Does nothing in this stub, whereas Word's Application.Quit ends the Word process.
        /// </summary>
        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Documents
    {
        public Document Add(ref object template, ref object newTemplate, ref object documentType, ref object visible)
        {
            return new Document();
        }
    }

    public class Document
    {
        /// <summary>Paragraphs, tables and pictures in the order they were written.</summary>
        internal readonly List<object> Content = new List<object>();

        public Document()
        {
            Paragraphs = new Paragraphs(this);
            Tables = new Tables(this);
            InlineShapes = new InlineShapes(this);
        }

        public Paragraphs Paragraphs { get; }
        public Tables Tables { get; }
        public InlineShapes InlineShapes { get; }

        /// <summary>
        /// Ignores fileFormat and every other option and always writes plain text lines, whereas
        /// Word's SaveAs writes the document in the format its arguments select.
        /// </summary>
        public void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
            ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended,
            ref object embedTrueTypeFonts, ref object saveNativePictureFormat, ref object saveFormsData,
            ref object saveAsAOCELetter)
        {
            var lines = new List<string>();
            foreach (object item in Content)
            {
                if (item is Paragraph)
                    lines.Add(((Paragraph)item).Range.Text);
                else if (item is Table)
                    lines.AddRange(((Table)item).Rows.Select(row => string.Join("\t", row.Select(cell => cell.Range.Text))));
                else
                    lines.Add("[picture] " + ((InlineShape)item).FileName);
            }
            File.WriteAllLines((string)fileName, lines);
        }

        /// <summary>
        /// Does nothing here, whereas in Word Close closes the document.
        /// </summary>
        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }

    public class Range
    {
        public string Text { get; set; } = "";
    }

    public class Paragraph
    {
        public Range Range { get; } = new Range();
        public WdParagraphAlignment Alignment { get; set; }
    }

    public class Paragraphs
    {
        private readonly Document document;

        internal Paragraphs(Document document)
        {
            this.document = document;
            Add();
        }

        public Paragraph Last
        {
            get { return document.Content.OfType<Paragraph>().Last(); }
        }

        public Paragraph Add(ref object range)
        {
            return Add();
        }

        private Paragraph Add()
        {
            var paragraph = new Paragraph();
            document.Content.Add(paragraph);
            return paragraph;
        }
    }

    public class Cell
    {
        public Range Range { get; } = new Range();
    }

    public class Borders
    {
        public WdLineStyle OutsideLineStyle { get; set; }
        public WdLineStyle InsideLineStyle { get; set; }
    }

    public class Table
    {
        internal readonly Cell[][] Rows;

        internal Table(int rows, int columns)
        {
            Rows = Enumerable.Range(0, rows).Select(r => Enumerable.Range(0, columns).Select(c => new Cell()).ToArray()).ToArray();
        }

        public Borders Borders { get; } = new Borders();

        /// <summary>Rows and columns count from 1.</summary>
        public Cell Cell(int row, int column)
        {
            return Rows[row - 1][column - 1];
        }
    }

    public class Tables
    {
        private readonly Document document;

        internal Tables(Document document)
        {
            this.document = document;
        }

        public Table Add(Range range, int numRows, int numColumns, ref object defaultTableBehavior, ref object autoFitBehavior)
        {
            var table = new Table(numRows, numColumns);
            document.Content.Add(table);
            return table;
        }
    }

    public class InlineShape
    {
        internal string FileName;
    }

    public class InlineShapes
    {
        private readonly Document document;

        internal InlineShapes(Document document)
        {
            this.document = document;
        }

        public InlineShape AddPicture(string fileName, ref object linkToFile, ref object saveWithDocument, ref object range)
        {
            var shape = new InlineShape { FileName = fileName };
            document.Content.Add(shape);
            return shape;
        }
    }
}
