/*
 * Tests the two builders on their own. ListBuilder is given bulleted and numbered items at
 * different levels, and the test reads back the lists it nests. TableBuilder is given cells row by
 * row with spans and header kinds, and the test reads back the rows, the cells and their parents.
 */
using Xunit;

namespace OfficeExportWizardAddin.Tests
{
	public class BuilderTests
	{
		[Fact]
		public void ListBuilderNestsByLevelAndListType()
		{
			TextStyle listStyle = new TextStyle("hangingbullet");
			TextStyle itemStyle = new TextStyle("item");
			ListBuilder lb = new ListBuilder(null, listStyle);

			// Level-1 items go into the top list. The level-2 items after them should become a
			// nested unordered list ("b") and then a nested ordered list ("c", numbered from 3).
			// So the top list holds four entries: a, the bulleted sublist, the numbered sublist
			// and d.
			lb.AddItemBulleted(new Paragraph(null, "a"), itemStyle, 1);
			lb.AddItemBulleted(new Paragraph(null, "b"), itemStyle, 2);
			lb.AddItemNumbered(new Paragraph(null, "c"), itemStyle, 2, 3);
			lb.AddItemBulleted(new Paragraph(null, ""), itemStyle, 1); // empty: left out
			lb.AddItemBulleted(new Paragraph(null, "d"), itemStyle, 1);
			// A numbered item at level 1 after bulleted level-1 items should open a second
			// top-level list, an OrderedList, instead of joining the first. Its null item style
			// should read back as an empty string.
			lb.AddItemNumbered(new Paragraph(null, "e"), null, 1, 1);

			Assert.Equal(2, lb.TheLists.Count);
			UnOrderedList top = Assert.IsType<UnOrderedList>(lb.TheLists[0]);
			Assert.Equal("hangingbullet", top.Style);
			Assert.Equal(4, top.ListItems.Count);
			Assert.Equal("a", ((ListItem)top.ListItems[0]).Content.ToString());
			Assert.Equal("item", top.ListItems[0].Style);
			UnOrderedList inner = Assert.IsType<UnOrderedList>(top.ListItems[1]);
			Assert.Equal("b", ((ListItem)inner.ListItems[0]).Content.ToString());
			OrderedList numbered = Assert.IsType<OrderedList>(top.ListItems[2]);
			// The nested numbered list takes the builder's list style object itself as its
			// PartStyle.
			Assert.Same(listStyle, numbered.PartStyle);
			Assert.Equal(3, ((ListItem)numbered.ListItems[0]).ItemNumber);
			Assert.Equal("d", ((ListItem)top.ListItems[3]).Content.ToString());

			OrderedList second = Assert.IsType<OrderedList>(lb.TheLists[1]);
			Assert.Equal("", second.ListItems[0].Style);
		}

		[Fact]
		public void TableBuilderSpansAndHeaderCells()
		{
			TableBuilder tb = new TableBuilder(null);
			tb.StartNewRow();
			tb.AddCell(new OfficeParts(tb.TheTable), 1, 1, TableData.HeaderType.Row);
			// "A" spans two columns. With the empty OfficeParts cell before it, the header row
			// holds two TableData, and "A" is at index 1.
			tb.AddCell(new Paragraph(tb.TheTable, "A"), 1, 2, TableData.HeaderType.Row);
			tb.StartNewRow();
			// This row header spans two rows. The plain cell added next therefore sits at index 1
			// of the second row, and its header kind defaults to None.
			tb.AddCell(new Paragraph(tb.TheTable, "1"), 2, 1, TableData.HeaderType.Column);
			Paragraph body = new Paragraph(tb.TheTable, "x");
			tb.AddCell(body, 1, 2);

			Assert.Equal(2, tb.TheTable.BodyRows.Count);
			TableData head = tb.TheTable.BodyRows[0].RowData[1];
			Assert.Equal(TableData.HeaderType.Row, head.Header);
			Assert.Equal(2, head.ColSpan);
			TableData rowHead = tb.TheTable.BodyRows[1].RowData[0];
			Assert.Equal(TableData.HeaderType.Column, rowHead.Header);
			Assert.Equal(2, rowHead.RowSpan);
			TableData cell = tb.TheTable.BodyRows[1].RowData[1];
			Assert.Equal(TableData.HeaderType.None, cell.Header);
			// AddCell wraps the content: the paragraph's Parent becomes the TableData, and the
			// cell's Parent becomes the row.
			Assert.Same(cell, body.Parent);
			Assert.Same(tb.TheTable.BodyRows[1], cell.Parent);
		}
	}
}
