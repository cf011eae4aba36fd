/*
 * Lays out an element's children into lines for the rich label, storing the resulting ElementLine
 * objects in itself. The constructor sets the starting y and width limit from the owner.
 * BreakElementsIntoLines then walks the children, and ProcessLine places each child on the current
 * line or opens a new one. Decorator children are recursed into and share the same line and y
 * position. Width and Height hold the final size once construction ends.
 */
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
	using System;
	using System.Drawing;

	internal class Paragraph : System.Collections.ArrayList
	{
		private Int32 PParagraphWidth = 0;
		private Int32 PParagraphHeight = 0;

		public Paragraph(BaseElement owner, Graphics g)
		{
			// A null owner leaves the paragraph empty, with zero width and height.
			if(owner != null)
				CreateLines(owner, g);
			
		}

		private void CreateLines(BaseElement owner, Graphics g)
		{
			Int32 yPos = owner.Padding.Top;

			Int32 maxWidth = CalculateMaximumWidth(owner);
			
			// Left padding is each line's starting x; the break limit is MaximumWidth minus right
			// padding, so 100 with padding 2 gives 98.
			maxWidth -= owner.Padding.Right;

			BreakElementsIntoLines
				(owner, 
				g,
				ref yPos,
				null,
				maxWidth,
				owner.Padding.Left);

			// Check if there's no element left
			ElementLine MyLastLine;
			// At least one line always exists here. An empty trailing line, such as one opened by
			// a final br, is dropped and the one-unit line space taken back.
			MyLastLine = (ElementLine)this[this.Count-1];
			if(MyLastLine.Elements.Count == 0)
			{
				Remove(MyLastLine);
				yPos--;
			}
			else
			{
				yPos += MyLastLine.LineHeight;
				// Rows never wrap, so every column is set to the single line's top and height,
				// giving all cells of the row one height.
				if (owner is RowElement)
				{
					foreach(ColElement col in owner.Container.Components)
					{
						col.SetBounds(col.Bounds.Left, MyLastLine.LineTop, col.Bounds.Width, MyLastLine.LineHeight);
					}
				}
			}

			if(this.Count>0)
			{
				PParagraphWidth = System.Math.Max(MyLastLine.LineWidth, PParagraphWidth);

				// The break limit acts as a floor on Width. Height is the final y position,
				// without the owner's bottom padding.
				PParagraphWidth = System.Math.Max(maxWidth, PParagraphWidth);

				PParagraphHeight = yPos;
			}
		}

		private void BreakElementsIntoLines(BaseElement element, 
							Graphics g, 
							ref Int32 yPos,
							ElementLine lastLine,
							Int32 parentWidth,
							Int32 Left)
		{
			// Calculate heights
			Int32 FontHeight = (Int32)element.Font.GetHeight(g);

			ElementLine MyLine = lastLine;
			if(MyLine == null)
			{
				// Tables and rows start their first line without the extra line space; other
				// owners get it.
				MyLine = CreateNewLine(element, ref yPos, !(element is TableElement) && !(element is RowElement), Left);
			}

			Boolean allowBreak = !(element is RowElement);

			// Re-create lines
			Boolean lastElementWasBR = false;
			if(element.HostControl.RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{
				if(element is RowElement)
				{
					// Right-to-left rows feed columns from last to first, so the last column is
					// placed leftmost.
					for(int i = element.Container.Components.Count-1; i>=0; i--)
					{
						if(i > 0 )
						{
							lastElementWasBR  = (element.Container.Components[i-1] is BrElement);
						}
						
						ProcessLine(
							(BaseElement)element.Container.Components[i], 
							g,
							allowBreak,
							ref yPos,
							ref MyLine,
							parentWidth,
							FontHeight,
							element,
							Left,
							lastElementWasBR);
					}
				}
				else
				{
					BaseElement lastBaseElement = null;
					foreach(BaseElement MyChild in element.Container.Components)
					{
						if(lastBaseElement != null)
						{
							lastElementWasBR  = (lastBaseElement is BrElement);
						}
						else
						{
							lastElementWasBR = false;
						}
						
						ProcessLine(MyChild, 
							g,
							allowBreak,
							ref yPos,
							ref MyLine,
							parentWidth,
							FontHeight,
							element,
							Left,
							lastElementWasBR);
						lastBaseElement = MyChild;
					}
				}
			}
			else
			{
				BaseElement lastBaseElement = null;
				foreach(BaseElement MyChild in element.Container.Components)
				{
					if(lastBaseElement != null)
					{
						lastElementWasBR  = (lastBaseElement is BrElement);
					}
					else
					{
						lastElementWasBR = false;
					}
					
					ProcessLine(MyChild, 
						g,
						allowBreak,
						ref yPos,
						ref MyLine,
						parentWidth,
						FontHeight,
						element,
						Left,
						lastElementWasBR);
					lastBaseElement = MyChild;
				}
			}
			
		}

		private void ProcessLine(BaseElement MyChild, 
							Graphics g, 
							Boolean allowBreak, 
							ref Int32 yPos, 
							ref ElementLine MyLine, 
							Int32 parentWidth,
							Int32 MyFontHeight,
							BaseElement element,
							Int32 Left,
							Boolean lastElementWasBR)
		{
			// Hidden children take no space and never break a line.
			if(MyChild.Visible == false)
			{
				return;
			}

			MyChild.CalculateLayout(g);

			// A br, a row, or a child that would overflow starts a new line. For example, a line
			// width of 90 plus a 15-wide child exceeds a limit of 98.
			if (allowBreak && (MyChild is BrElement || 
				MyChild is RowElement || 
				((MyLine.LineWidth + MyChild.Bounds.Width) > parentWidth)))
			{
				if (MyLine.Elements.Count > 0)
				{
					// Only a non-empty line is closed; y moves down by its height.
					yPos += MyLine.LineHeight;
					PParagraphWidth = System.Math.Max(MyLine.LineWidth, PParagraphWidth);
					if (MyChild is BrElement)
					{
						// Two br elements in a row add one font height, so the blank line keeps
						// visible height.
						if(lastElementWasBR)
						{
							// this is a hack to handle blank lines
							yPos += MyFontHeight;
						}
					}
					MyLine = CreateNewLine(element, ref yPos, !(MyChild is RowElement), Left);
				}
				else
				{
					// On an empty line a br only opens a new line and is not placed itself.
					if(MyChild is BrElement)
					{
						if(lastElementWasBR)
						{
							yPos += MyFontHeight;
						}
						MyLine = CreateNewLine(element, ref yPos, true, Left);
						return;
					}

					// A child wider than the limit on an empty line is still placed there,
					// overflowing.
					PParagraphWidth = System.Math.Max(MyLine.LineWidth, PParagraphWidth);
				}
			}

			if (MyChild is DecoratorElement)
			{
				// Decorators take no slot of their own. Their children flow into the current line,
				// and the last line they produced becomes current.
				BreakElementsIntoLines(MyChild, g, ref yPos, MyLine, parentWidth, Left);
				MyLine = (ElementLine)this[this.Count-1];
				return;
				// The element writes itself!
			}
			else
			{
				// Children go left to right at the current line width, which starts at Left.
				MyChild.SetBounds(MyLine.LineWidth, MyLine.LineTop, MyChild.Bounds.Width, MyChild.Bounds.Height);
				// List element in line
				MyLine.Elements.Add(MyChild);

				// Set line and elementlisting new
				MyLine.LineWidth += MyChild.Bounds.Width;
			
				// Height of line is max of all elements
				MyLine.LineHeight = System.Math.Max(MyLine.LineHeight, MyChild.Bounds.Height);
			}
		}

		public Int32 Width
		{
			get{ return PParagraphWidth; }
		}

		public Int32 Height
		{
			get{ return PParagraphHeight; }
		}

		private ElementLine CreateNewLine(BaseElement element, ref Int32 yPos, Boolean useLineSpace, Int32 Left)
		{
			if(useLineSpace)
				yPos += Constants.LINE_SPACE;
			
				ElementLine MyLine = new ElementLine();
				MyLine.LineWidth = Left;
				MyLine.LineTop = yPos;
				// base.Add keeps the list holding only ElementLine objects, top to bottom.
				base.Add(MyLine);
			
			return MyLine;
		}

		private Int32 CalculateMaximumWidth(BaseElement element)
		{
			Int32 maximumWidth = element.MaximumWidth;
			

			// For a row's last column, the width becomes what the row leaves after its padding and
			// the other columns. For example, 200 minus 2+2 minus 60 and 50 leaves 86.
			if(element is ColElement)
			{
				try
				{
					RowElement row = ((ColElement)element).GetParentRow();
					Int32 lastColumn = row.GetColumnCount()-1;
					if(row.Container.Components[lastColumn] == element)
					{ 
						maximumWidth = row.MaximumWidth - row.Padding.Left - row.Padding.Right;
						for(Int32 a = 0; a<lastColumn; a++)
						{
							// A non-column component here throws InvalidCastException, which is
							// swallowed, so the column keeps its own maximum width.
							ColElement cols = (ColElement)row.Container.Components[a];
							maximumWidth -= cols.MaximumWidth;
						}
						if(maximumWidth != element.Bounds.Width)
						{
							// Bounds and MaximumWidth are both updated, so later layout of this
							// column uses the new width.
							element.SetBounds(0,0,maximumWidth, element.Bounds.Height);
							element.MaximumWidth = maximumWidth;
						}
					}
				}
				catch(System.InvalidCastException)
				{}
				catch(System.Exception e)
				{
					throw e;
				}
			}

			return maximumWidth;
		}

	}
}
