/*
 * Describes a borderless, unpadded table as column widths and alignments plus rows of cells, then
 * builds a Table2 from that description. TableInfo.CreateTable adds the columns first and then
 * asks each RowInfo to add its row. When the shared PDFContentGenerator.RightToLeft flag is set,
 * both columns and cells are emitted in reverse order, and left and right alignment and indent are
 * mirrored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceHandler.DynamicPDF
{
	using ceTe.DynamicPDF;
	using ceTe.DynamicPDF.PageElements;
	using System.Data;

	internal class ColumnInfo
	{
		public ColumnInfo(float width)
		{
			Width = width;
			Align = TextAlign.Left;
		}

		public float Width { get; set; }
		public TextAlign Align { get; set; }
		public float? Indent { get; set; }
	}

	internal class RowInfo
	{
		public RowInfo()
		{
			Cells = new List<CellInfo>();
		}

		public List<CellInfo> Cells { get; private set; }

		internal Row2 CreateRow(Table2 table, TableInfo tableInfo)
		{
			var cells = Cells.AsEnumerable();

			if (PDFContentGenerator.RightToLeft)
			{
				// In right-to-left mode an empty filler cell covers any columns the row leaves
				// unspanned, so that after reversal the real cells sit against the right edge. For
				// example, 4 columns with spans 1 and 2 add a filler of span 1. The filler is
				// added to Cells itself, so the row keeps it after this call.
				int remainingColumns = tableInfo.Columns.Count - Cells.Sum(x => x.ColumnSpan);
				if (remainingColumns > 0)
				{
					Cells.Add(new CellInfo()
					{
						ColumnSpan = remainingColumns
					});
				}

				cells = Cells.Reverse<CellInfo>();
			}

			var row = table.Rows.Add();

			foreach (var cellInfo in cells)
			{
				cellInfo.CreateCell(row);
			}

			return row;
		}
	}

	public class TableInfo
	{
		public TableInfo()
		{
			Columns = new List<ColumnInfo>();
			Rows = new List<RowInfo>();
		}

		internal List<ColumnInfo> Columns { get; private set; }
		internal List<RowInfo> Rows { get; private set; }

		public ceTe.DynamicPDF.Font Font { get; set; }
		public float? FontSize { get; set; }

		public Table2 CreateTable()
		{
			// Table width is the sum of the column widths; height starts at 0 and is set from the
			// laid-out content at the end.
			var table = new Table2(0, 0, Columns.Sum(x => x.Width), 0);
			table.CellDefault.Font = Font;
			table.CellDefault.FontSize = FontSize;
			table.Border.LineStyle = ceTe.DynamicPDF.LineStyle.None;
			table.Border.Width = 0f;
			table.CellDefault.Border.LineStyle = ceTe.DynamicPDF.LineStyle.None;
			table.CellDefault.Border.Width = 0;
			table.CellDefault.Padding.Value = 0;

			var columns = Columns.AsEnumerable();

			if (PDFContentGenerator.RightToLeft)
			{
				columns = Columns.Reverse<ColumnInfo>();
			}

			foreach (var columnInfo in columns)
			{
				var column = table.Columns.Add(columnInfo.Width);
				if (PDFContentGenerator.RightToLeft)
				{
					if (columnInfo.Align == TextAlign.Left)
					{
						column.CellDefault.Align = TextAlign.Right;
					}
					else if (columnInfo.Align == TextAlign.Right)
					{
						column.CellDefault.Align = TextAlign.Left;
					}
					else
					{
						column.CellDefault.Align = columnInfo.Align;
					}

					// When mirrored, the indent becomes right padding, so it stays on the side the
					// text is aligned to.
					column.CellDefault.Padding.Right = columnInfo.Indent;
				}
				else
				{
					column.CellDefault.Align = columnInfo.Align;
					column.CellDefault.Padding.Left = columnInfo.Indent;
				}
			}

			foreach (var rowInfo in Rows)
			{
				rowInfo.CreateRow(table, this);
			}

			table.Height = table.GetRequiredHeight();

			return table;
		}
	}
}
