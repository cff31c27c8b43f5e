/*
 * Lays out a grid of text cells on a PDFsharp form of fixed size. The constructor splits the width
 * by the column count and the height by the row count to get one cell size. DrawContent then
 * writes a string into the cell at row i, column j. Each call opens and disposes its own graphics
 * object on the form.
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;

public class PDFSharpTable : XForm
{
	private XForm xForm;

	private int rows = 1;

	private int column = 1;

	private XUnit _width = 100;

	private XUnit _height = 100;

	private XUnit childWidth = 0;

	private XUnit childHeight = 0;

	public int Rows
	{
		get
		{
			return rows;
		}
		set
		{
			rows = value;
		}
	}

	public int Column
	{
		get
		{
			return column;
		}
		set
		{
			column = value;
		}
	}

	public XUnit width
	{
		get
		{
			return _width;
		}
		set
		{
			_width = value;
		}
	}

	public XUnit height
	{
		get
		{
			return _height;
		}
		set
		{
			_height = value;
		}
	}

	public PDFSharpTable(int rows, int column, XUnit width, XUnit height, PdfDocument p)
	{
		this.rows = rows;
		this.column = column;
		_width = width;
		_height = height;
		xForm = new XForm(p, width, height);
		// Cell size example: width 300 and 3 columns give 100 per cell. Height 200 and 4 rows give
		// 50 per cell.
		childWidth = (double)width / column;
		childHeight = (double)height / rows;
	}

	public void DrawContent(int i, int j, string str, XFont font)
	{
		// The cell is flattened to a row-major index. Calls whose index falls below zero or past
		// rows times columns draw nothing.
		int num = i * column + j;
		if (num >= column * rows || num < 0)
		{
			return;
		}
		XGraphics xGraphics = XGraphics.FromForm(xForm);
		// j scales the x position and i the y position, so i acts as the row, as in the
		// bounds check.
		xGraphics.DrawString(str, font, XBrushes.Black, new XRect(j * (double)childWidth, i * (double)childHeight, (double)childWidth, (double)childHeight), XStringFormat.TopLeft);
		// The graphics object is disposed on every call, so each DrawContent call stands alone.
		xGraphics.Dispose();
	}
}
